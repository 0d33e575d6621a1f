/*
 * Checks what a fresh start shows: the Camera2 status and the phone's own model card, the banner
 * and interstitial ads loaded according to the log, and, once the list is opened, the gcams
 * grouped under four maker headers with no crash logged.
 */
using StandIn;
using Xunit;

namespace App.Tests
{
    [Collection("app")]
    public class StartTests
    {
        [Fact]
        public void Start_ShowsCamera2StatusOwnCardAds_AndTheListUnderItsMakers()
        {
            using var phone = Phone.Start();

            Assert.True(phone.Sees("#c2aStatusTextView \"Camera2 API on your phone: Yes"));
            Assert.True(phone.Sees("#ModelName \"Samsung Galaxy S10\""));
            Assert.Contains("[samsung]", phone.Screen());
            Assert.Contains("banner loaded", phone.Log);
            Assert.Contains("interstitial loaded: ca-app-pub-0000000000000000/0000000000", phone.Log);
            Assert.DoesNotContain("#drawer", phone.Screen());

            phone.OpenList();
            var screen = phone.Screen();
            foreach (var header in new[] { "SAMSUNG", "XIAOMI", "GOOGLE", "ONEPLUS" })
                Assert.Contains($"#header_title \"{header}\"", screen);
            // Splitting on #gcam_name gives one more piece than there are entries, so the piece
            // count minus one must be ten.
            Assert.Equal(10, screen.Split("#gcam_name").Length - 1);
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("crash"));
        }
    }
}
