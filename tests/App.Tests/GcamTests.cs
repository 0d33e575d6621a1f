/*
 * Checks how gcam builds are shown and found against the seeded data. It covers the own phone's
 * card, the not-found view and the request that writes a row to the requests table, and the
 * maker-grouped list with its strip, search and row expansion. Tool's queries are also called
 * directly. Assertions match Device.Screen lines of the form #id "text" or #id [image].
 */
using Android.Views;
using Android.Widget;
using GCamator;
using GCamator.Classes.DbConnect.DbTool;
using GCamator.Classes.Models;
using System.Text.RegularExpressions;
using Xunit;

namespace App.Tests
{
    [Collection("app")]
    public class GcamTests
    {
        /// <summary>
        /// Gives each match's first group in screen order, for example the maker names from every
        /// #header_title line, top to bottom.
        /// </summary>
        static string[] Matches(string screen, string pattern) =>
            Regex.Matches(screen, pattern).Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void OwnGcam_CardShowsTheNewestBuildAndExpands()
        {
            using var phone = Phone.Start();
            Assert.True(phone.Sees("#ModelName \"Samsung Galaxy S10\""));
            var screen = phone.Screen();
            Assert.Contains("#ManufacturerLogo [samsung]", screen);
            Assert.Contains("#AppVersion \"App version: 8.2\"", screen);
            Assert.Contains("#AVersionTextView \"Android version: 11\"", screen);
            Assert.DoesNotContain("#ExpandedView", screen);

            phone.Tap("GcamViewExpandFrame");
            Assert.Contains("#ExpandedView", phone.Screen());
            phone.Tap("GcamViewExpandFrame");
            Assert.DoesNotContain("#ExpandedView", phone.Screen());
        }

        [Fact]
        public void NotFound_ViewTextAndCardAppearInTurn_AndEachPhoneRequestsWithItsOwnGuid()
        {
            var guids = new List<string>();
            // Each run uses two new model names, so no seeded build matches and the requests rows
            // queried are only this run's.
            foreach (var model in new[] { "Unseeded " + Guid.NewGuid(), "Unseeded " + Guid.NewGuid() })
            {
                using var phone = Phone.Start(d => d.Model = model);
                Assert.True(phone.Sees("#gcamNotFoundTextView"));
                Assert.DoesNotContain("#requestGcam", phone.Screen());
                Assert.DoesNotContain("#mainGcamView", phone.Screen());
                Assert.True(phone.Sees("#requestGcam \"Request a gcam\""));

                phone.Tap("requestGcam");
                Assert.True(phone.Sees("#requestedGcamSuccess"));
                // The trailing space matches the button's own id only, not longer ids that start
                // with it.
                Assert.True(phone.RunUntil(() => !phone.Screen().Contains("#requestGcam ")));
                Assert.Contains("interstitial shown", phone.Log);

                List<string> rows = null;
                // Polls the database for up to five seconds until exactly one row for the model
                // exists.
                Assert.True(SpinWait.SpinUntil(() => (rows = Phone.Requests(model)).Count == 1, 5000));
                // Phone.Requests joins manufacturer, Android version and guid with bars.
                var row = rows[0].Split('|');
                Assert.Equal(new[] { "samsung", "11" }, row[..2]);
                Assert.True(Guid.TryParse(row[2], out _));
                guids.Add(row[2]);
            }
            Assert.NotEqual(guids[0], guids[1]);
        }

        [Fact]
        public void List_MakersWithMostGcamsFirst_ModelsInOrder_StripAlike()
        {
            using var phone = Phone.Start();
            phone.OpenList();
            var screen = phone.Screen();

            // Makers come by count of builds: four Samsung, three Xiaomi, two Google and one
            // OnePlus, per the names below.
            Assert.Equal(new[] { "SAMSUNG", "XIAOMI", "GOOGLE", "ONEPLUS" }, Matches(screen, "#header_title \"(.*)\""));
            // The strip's entries are TextViews without an id, holding the maker name in title
            // case.
            Assert.Equal(new[] { "Samsung", "Xiaomi", "Google", "Oneplus" }, Matches(screen, "\n *\\d+ +TextView \"(.*)\""));
            Assert.Equal(new[]
            {
                "Samsung Galaxy A52", "Samsung Galaxy Note 10", "Samsung Galaxy S10", "Samsung Galaxy S10",
                "Xiaomi Mi 9T", "Xiaomi Poco F1", "Xiaomi Redmi Note 8", "Google Pixel 2", "Google Pixel 3a", "OnePlus 7T",
            }, Matches(screen, "#gcam_name \"(.*)\""));
            Assert.Contains("#header_logo [oneplus]", screen);
        }

        [Fact]
        public void MakerTap_JumpsToItsHeader_ClearingASearchThatHidIt()
        {
            using var phone = Phone.Start();
            phone.OpenList();

            phone.Tap("Google");
            Assert.Matches("#gcamsRecyclerView\\s+\\d+ +LinearLayout\\s+.*\\s+.*\"GOOGLE\"", phone.Screen());

            phone.Type("searchBar", "xiaomi");
            Assert.DoesNotContain("ONEPLUS", phone.Screen());
            phone.Tap("Oneplus");
            Assert.Equal("", phone.Find<EditText>(Resource.Id.searchBar).Text);
            // 10 builds plus 4 maker headers make 14 items; tapping Oneplus cleared the search, so
            // all of them are back.
            Assert.Equal(14, phone.Items().Count);
            Assert.Matches("#gcamsRecyclerView\\s+\\d+ +LinearLayout\\s+.*\\s+.*\"ONEPLUS\"", phone.Screen());
        }

        [Fact]
        public void Search_MatchesMakerOrModelInAnyCase_NothingLeavesItEmpty_ClearingBringsAllBack()
        {
            using var phone = Phone.Start();
            phone.Tap("pageButFrame");
            // Right after the page switch, typing throws from the device; OpenList first waits for
            // the search bar to be enabled.
            Assert.Throws<InvalidOperationException>(() => phone.Type("searchBar", "pixel"));
            phone.OpenList();

            phone.Type("searchBar", "PIXEL");
            // Upper case PIXEL still matches model names, and only the header of a maker with a
            // match remains.
            Assert.Equal(new[] { "Google Pixel 2", "Google Pixel 3a" }, Matches(phone.Screen(), "#gcam_name \"(.*)\""));
            Assert.Equal(new[] { "GOOGLE" }, Matches(phone.Screen(), "#header_title \"(.*)\""));

            phone.Type("searchBar", "xIaOmI");
            Assert.Equal(3, Matches(phone.Screen(), "#gcam_name \"(.*)\"").Length);

            phone.Type("searchBar", "nothing like it");
            // No match leaves the list empty, headers included.
            Assert.Empty(phone.Items());

            phone.Type("searchBar", "");
            Assert.Equal(14, phone.Items().Count);
        }

        [Fact]
        public void RowExpand_ShowsAndHidesItsSpace_AndKeepsItThroughASearch()
        {
            using var phone = Phone.Start();
            phone.OpenList();

            // Index 4 is the fifth expand section on screen, the row whose version is 7.4. The
            // search below keeps that row open, so expansion survives filtering, and the next tap
            // on the first remaining row collapses it.
            phone.Tap("expand_item_section", 4);
            Assert.Contains("#apk_version \"App version: 7.4\"", phone.Screen());

            phone.Type("searchBar", "mi 9");
            Assert.Contains("#apk_version \"App version: 7.4\"", phone.Screen());

            phone.Tap("expand_item_section");
            Assert.DoesNotContain("#expanded_space", phone.Screen());
        }

        [Fact]
        public async Task Tool_GetGcam_MatchesMakerInAnyCaseThenModelAndVersion_NewestFirst()
        {
            // The maker matches in any case; two Galaxy S10 builds exist, and version 8.2 is
            // expected.
            var gcam = await Tool.GetGcam("SAMSUNG", "Galaxy S10", "11");
            Assert.Equal(("8.2", "samsung"), (gcam.AppVersion, gcam.ManufacturerLowerString));
            Assert.Equal("Mi 9T", (await Tool.GetGcam("xiaomi", "Mi 9T", "10")).Model);
            // A different Android version, or a model that only begins the stored one, gives null.
            Assert.Null(await Tool.GetGcam("samsung", "Galaxy S10", "10"));
            Assert.Null(await Tool.GetGcam("samsung", "Galaxy S1", "11"));

            var all = await Tool.GetGcamsAsync();
            // The same ten builds as the list rows, each with ManufacturerLowerString equal to its
            // maker in lower case.
            Assert.Equal(10, all.Count);
            Assert.All(all, g => Assert.Equal(g.Manufacturer.ToLower(), g.ManufacturerLowerString));
        }
    }
}
