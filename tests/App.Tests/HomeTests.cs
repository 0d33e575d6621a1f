using Android.Graphics;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using GCamator;
using GCamator.Classes.Abstract;
using GCamator.Classes.Controllers;
using YouTube.Player;
using Xunit;

namespace App.Tests
{
    [Collection("app")]
    public class HomeTests
    {
        [Fact]
        public void Camera2Status_LevelsOneAndThreeSayYesInLime_OthersNoInRedWithTheActivateButton()
        {
            foreach (var level in new[] { 0, 1, 2, 3, 4 })
            {
                using var phone = Phone.Start(d => d.CameraLevel = level);
                // Of the five levels tried, only 1 and 3 count as yes.
                var yes = level == 1 || level == 3;
                var part = yes ? "Yes, that’s great!" : "No, sadly not.";
                // The text, the single span and the button's visibility are read in one call on
                // the app's loop.
                var (text, span, activate) = phone.Loop.Call(() =>
                {
                    var status = phone.Find<TextView>(Resource.Id.c2aStatusTextView);
                    return (status.Text, status.TextFormatted.Spans.Single(), phone.Find<View>(Resource.Id.activateButton).Visibility);
                });

                Assert.Equal(yes ? Color.Lime.Argb : Color.Red.Argb, ((ForegroundColorSpan)span.What).ForegroundColor);
                // The span covers just the yes or no words, coloured lime or red.
                Assert.Equal(part, text[span.Start..span.End]);
                Assert.Equal(yes ? ViewStates.Gone : ViewStates.Visible, activate);
            }
        }

        [Fact]
        public void ActivateButton_AddsTheVideoPanelOnce_CuesTheTutorial_AndTogglesPlayerAndPanel()
        {
            // Level 2 is a no, so the activate button is shown.
            using var phone = Phone.Start(d => d.CameraLevel = 2);
            phone.Tap("activateButton");
            Assert.Contains("video cued: c2aTutorial", phone.Log);
            Assert.Contains("#youtubeView_Study", phone.Screen());

            phone.Tap("toc2aFrameToggleButton");
            Assert.DoesNotContain("#youtubeView_Study", phone.Screen());
            phone.Tap("toc2aFrameToggleButton");
            Assert.Contains("#youtubeView_Study", phone.Screen());

            // A second activate tap removes the panel, and a third adds it back with exactly one
            // toggle button, while the tutorial is cued only once over the whole test.
            phone.Tap("activateButton");
            Assert.DoesNotContain("#toc2aFrameToggleButton", phone.Screen());
            phone.Tap("activateButton");
            Assert.Single(phone.Screen().Split('\n'), l => l.Contains("#toc2aFrameToggleButton"));
            Assert.Single(phone.Log, l => l.StartsWith("video cued"));

            // The failure callback is called directly with a null provider; the toast names the
            // reason.
            phone.Loop.Send(() => new YoutubeInitializationListener((YoutubeActivity)phone.Activity)
                .OnInitializationFailure(null, YouTubeInitializationResult.ServiceMissing));
            Assert.Contains("toast: ServiceMissing", phone.Log);
        }

        [Fact]
        public void Tabs_SlidePagesAndSwapIcons_TheShownTabDoesNothing()
        {
            using var phone = Phone.Start();
            // Home is already shown, so its tap keeps the home icon.
            phone.Tap("homeButFrame");
            Assert.Contains("#homeBut [action_home]", phone.Screen());

            phone.Tap("pageButFrame");
            var screen = phone.Screen();
            Assert.Contains("#homeBut [ic_round_homeContentOff]", screen);
            Assert.Contains("#pageBut [ic_round_2acontent]", screen);
            Assert.Contains("#gcambaseWebView", screen);
            Assert.DoesNotContain("#homeContent", screen);

            phone.Tap("pageButFrame");
            // Tapping the tab already shown leaves the screen exactly as it was.
            Assert.Equal(screen, phone.Screen());

            phone.Tap("homeButFrame");
            screen = phone.Screen();
            Assert.Contains("#homeBut [action_home]", screen);
            Assert.Contains("#pageBut [ic_round_2aContentOff]", screen);
            Assert.Contains("#homeContent", screen);
            Assert.DoesNotContain("#gcambaseWebView", screen);
        }

        [Fact]
        public void Drawer_OpensOverScaledContentWithACover_ACoverTapClosesIt()
        {
            using var phone = Phone.Start();
            phone.Tap("hamburgerFrame");
            Assert.Contains("#faq_card", phone.Screen());
            // The open drawer halves the content's width scale and adds a cover view found by its
            // tag; tapping the cover by that tag closes the drawer, resets the scale to 1 and
            // removes the cover.
            Assert.Equal(0.5f, phone.Find<View>(Resource.Id.nav_main_content).ScaleX);
            Assert.NotNull(phone.Loop.Call(() => phone.Find<ViewGroup>(Resource.Id.nav_content_main).FindViewWithTag("COVER_CONTENT_TAG")));

            phone.Tap("COVER_CONTENT_TAG");
            Assert.DoesNotContain("#faq_card", phone.Screen());
            Assert.Equal(1f, phone.Find<View>(Resource.Id.nav_main_content).ScaleX);
            Assert.Null(phone.Loop.Call(() => phone.Find<ViewGroup>(Resource.Id.nav_content_main).FindViewWithTag("COVER_CONTENT_TAG")));
        }

        [Fact]
        public void Languages_Lang3ShowsAndHidesTheOtherFour()
        {
            using var phone = Phone.Start();
            phone.Tap("hamburgerFrame");
            Assert.DoesNotContain("#lang1", phone.Screen());

            // lang3 opens the list of all five languages; a second tap hides the others and leaves
            // lang3.
            phone.Tap("lang3");
            foreach (var lang in new[] { "#lang1", "#lang2", "#lang3", "#lang4", "#lang5" })
                Assert.Contains(lang, phone.Screen());

            phone.Tap("lang3");
            Assert.DoesNotContain("#lang5", phone.Screen());
            Assert.Contains("#lang3", phone.Screen());
        }

        [Fact]
        public void MakersPage_StartsAViewIntent()
        {
            using var phone = Phone.Start();
            phone.Tap("hamburgerFrame");
            phone.Tap("fb_page_card");
            // The card's tap is expected to log a VIEW intent for the makers' page address.
            Assert.Contains("intent: android.intent.action.VIEW https://www.facebook.com/ExampleAppPage", phone.Log);
        }
    }
}
