/*
 * Drives the app through the StandIn device to check its bottom sheets and popups: which sheet
 * content is shown, how a drag on the sheet's dragger decides between closing and snapping back,
 * how the cover behind the sheet fades, and in what order Back, cover taps and a lost network
 * close the sheet, the no-internet popup and the app. Each test starts its own phone and disposes
 * of it at the end.
 */
using Android.Views;
using GCamator;
using StandIn;
using Xunit;

namespace App.Tests
{
    [Collection("app")]
    public class SheetTests
    {
        /// <summary>
        /// Reads the number of each FAQ question from the screen dump: a line such as #faq_question
        /// "1. My gcam does not work" yields the first character inside the quotes, 1, and the
        /// numbers are joined with commas.
        /// </summary>
        static string Questions(Device phone) =>
            string.Join(",", phone.Screen().Split('\n').Where(l => l.Contains("#faq_question")).Select(l => l.Split('"')[1][..1]));

        [Fact]
        public void Faq_ShowsTheSixQuestionsNumbered_AndNumbersThemAgainAfterAClose()
        {
            using var phone = Phone.Start();
            phone.OpenSheet("faq_card");
            Assert.Contains("#sheet_title \"F.A.Q.\"", phone.Screen());
            Assert.Contains("#faq_question \"1. My gcam does not work\"", phone.Screen());
            Assert.Contains("#faq_answer \"Just request it, and in a few hours a gcam for your phone will be added.\"", phone.Screen());
            Assert.Equal("1,2,3,4,5,6", Questions(phone));

            // After closing through the cover and tapping the card again, the numbers must start
            // over at 1 and the list must still hold six entries.
            phone.TapSheetCover();
            phone.WaitSheetClosed();
            phone.Tap("faq_card");
            Assert.Equal("1,2,3,4,5,6", Questions(phone));
            phone.Back();
        }

        [Fact]
        public void About_ShowsAboutMe_AndOnlyTheSheetLastOpened()
        {
            using var phone = Phone.Start();
            phone.OpenSheet("faq_card");
            phone.TapSheetCover();
            phone.WaitSheetClosed();
            phone.Tap("about_card");
            var screen = phone.Screen();
            Assert.Contains("#sheet_title \"About\"", screen);
            Assert.Contains("GCamator finds the gcam made for your phone", screen);
            // The About sheet must replace the FAQ content rather than add to it, so no FAQ
            // question may remain on screen.
            Assert.DoesNotContain("#faq_question", screen);

            phone.TapSheetCover();
            phone.WaitSheetClosed();
            phone.Tap("faq_card");
            // After reopening the FAQ, none of the About text may be left.
            Assert.DoesNotContain("GCamator finds the gcam", phone.Screen());
            phone.Back();
        }

        /// <summary>
        /// On a 2160 px screen the open sheet stands at 540 and a release past 1350, half its travel,
        /// closes it; the cover fades from 0.85 along the way down.
        /// </summary>
        [Fact]
        public void Sheet_DragPastHalfItsTravelCloses_AShortOneSnapsBack_TheCoverFadesAlong_BackAndCoverClose()
        {
            using var phone = Phone.Start();
            phone.OpenSheet("faq_card");
            var sheet = phone.Find<View>(Resource.Id.popup_sheet);
            Assert.Equal(540, sheet.TranslationY);

            // The touch is sent as raw events on the app's loop, without an Up, so the sheet can
            // be measured mid-drag: moving the finger from 1000 to 1405 drags it 405 px, from 540
            // to 945.
            phone.Loop.Send(() =>
            {
                var dragger = phone.Find<View>(Resource.Id.sheet_dragger);
                dragger.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, 1000, 0));
                dragger.DispatchTouchEvent(MotionEvent.Obtain(0, 1, MotionEventActions.Move, 0, 1405, 0));
            });
            Assert.Equal(945, sheet.TranslationY);
            // The travel from 540 to 2160 is 1620 px, so 405 px is a quarter of it and the cover
            // keeps three quarters of its 0.85 alpha.
            Assert.Equal(0.85f * 0.75f, phone.Loop.Call(() => CoverAlpha(phone)), 0.0001f);
            // Releasing at 945 is short of 1350, so the sheet returns to 540.
            phone.Loop.Send(() => phone.Find<View>(Resource.Id.sheet_dragger).DispatchTouchEvent(MotionEvent.Obtain(0, 2, MotionEventActions.Up, 0, 1405, 0)));
            Assert.Equal(540, sheet.TranslationY);

            // 540 + 800 = 1340 stays under the halfway mark and snaps back, while 540 + 820 = 1360
            // passes it and closes the sheet.
            phone.Drag("sheet_dragger", 800);
            Assert.Equal(540, sheet.TranslationY);
            Assert.Contains("#popup_sheet", phone.Screen());
            phone.Drag("sheet_dragger", 820);
            Assert.DoesNotContain("#popup_sheet", phone.Screen());
            phone.WaitSheetClosed();

            phone.Tap("faq_card");
            // Back with a sheet open closes only the sheet, and the app must keep running.
            phone.Back();
            Assert.DoesNotContain("#popup_sheet", phone.Screen());
            Assert.False(phone.Ended);
            phone.WaitSheetClosed();

            phone.Tap("faq_card");
            phone.TapSheetCover();
            Assert.DoesNotContain("#popup_sheet", phone.Screen());
        }

        /// <summary>
        /// Reads the alpha of the cover, taken as the view placed just before the sheet among its
        /// parent's children; it walks the view tree, so the caller runs it on the app's loop.
        /// </summary>
        static float CoverAlpha(Device phone)
        {
            var sheet = phone.Find<View>(Resource.Id.popup_sheet);
            var parent = (ViewGroup)sheet.Parent;
            return parent.Children[parent.Children.ToList().IndexOf(sheet) - 1].Alpha;
        }

        [Fact]
        public void Internet_OffAtStartOrLater_ThePopupsButtonOrCoverEndsTheApp()
        {
            // With the network off from the start, the no-internet popup appears at once and its
            // Close button kills the process.
            using (var phone = Phone.Start(d => d.NetworkOn = false))
            {
                Assert.True(phone.Sees("#popup_title \"No internet\""));
                Assert.Contains("#popup_text \"GCamator needs an internet connection", phone.Screen());
                phone.Tap("Close");
                Assert.True(phone.RunUntil(() => phone.Ended));
                Assert.Contains("process killed", phone.Log);
            }
            // Starting online shows no popup; cutting the network later brings it up, and a tap on
            // its cover also ends the app.
            using (var phone = Phone.Start())
            {
                Assert.DoesNotContain("#popup_title", phone.Screen());
                phone.SetNetwork(false);
                Assert.True(phone.Sees("#popup_title \"No internet\""));
                phone.TapPopupCover();
                Assert.True(phone.RunUntil(() => phone.Ended));
            }
        }

        [Fact]
        public void Back_ClosesTheSheetFirst_ThenThePopup_ThenLeaves()
        {
            using (var phone = Phone.Start())
            {
                phone.OpenSheet("faq_card");
                phone.SetNetwork(false);
                Assert.True(phone.Sees("#popup_title"));

                // With both a sheet and the popup up, the first Back closes the sheet and leaves
                // the popup; the second removes the popup, which is polled with RunUntil.
                phone.Back();
                Assert.DoesNotContain("#popup_sheet", phone.Screen());
                Assert.Contains("#popup_title", phone.Screen());
                phone.Back();
                Assert.True(phone.RunUntil(() => !phone.Screen().Contains("#popup_title")));
            }
            using (var phone = Phone.Start())
            {
                // With nothing open, Back finishes the activity and the phone ends.
                phone.Back();
                Assert.True(phone.Ended);
                Assert.Contains("activity finished", phone.Log);
            }
        }
    }
}
