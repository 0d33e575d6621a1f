// Helpers that drive MainActivity on the stand-in phone. The app keeps static state, so the tests
// run one at a time, each on a phone of its own.
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GCamator;
using GCamator.Classes.Abstract;
using GCamator.Classes.Adapter;
using GCamator.Classes.Interface;
using GCamator.Classes.Local;
using Npgsql;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    static class Phone
    {
        public static Device Start(Action<Device> setup = null)
        {
            var device = new Device();
            setup?.Invoke(device);
            device.Launch();
            return device;
        }

        public static bool Sees(this Device device, string text, int timeoutMs = 10000) =>
            device.RunUntil(() => device.Screen().Contains(text), timeoutMs);

        public static T Find<T>(this Device device, int id) where T : View =>
            device.Loop.Call(() => ((SuperActivity)device.Activity).RootLayout.FindViewById<T>(id));

        public static void OpenList(this Device device)
        {
            Assert.True(device.RunUntil(() => device.Find<View>(Resource.Id.searchBar).Enabled));
            device.Tap("pageButFrame");
        }

        public static IList<IGcamListItem> Items(this Device device) => device.Loop.Call(() =>
            ((GcamsRecyclerViewAdapter)device.Find<RecyclerView>(Resource.Id.gcamsRecyclerView).GetAdapter()).gcamHeaderComboList);

        public static void OpenSheet(this Device device, string card)
        {
            device.Tap("hamburgerFrame");
            device.Tap(card);
        }

        /// <summary>The cover right under the open sheet: the screen line before it.</summary>
        public static void TapSheetCover(this Device device)
        {
            var sheet = Array.FindIndex(device.Screen().Split('\n'), l => l.Contains("#popup_sheet"));
            device.Tap("@" + sheet);
        }

        /// <summary>Waits out the sheet's close: until then its cover takes every touch.</summary>
        public static void WaitSheetClosed(this Device device) =>
            Assert.True(device.RunUntil(() => device.Find<View>(Resource.Id.popup_sheet).Visibility == ViewStates.Gone));

        /// <summary>The cover right under the open popup: the screen line before the popup's card.</summary>
        public static void TapPopupCover(this Device device)
        {
            var title = Array.FindIndex(device.Screen().Split('\n'), l => l.Contains("#popup_title"));
            device.Tap("@" + (title - 2));
        }

        public static List<string> Requests(string model)
        {
            using var connection = new NpgsqlConnection(Const.ConnectionString);
            connection.Open();
            using var command = new NpgsqlCommand("SELECT manufacturer || '|' || android_version || '|' || guid FROM requests WHERE model = @model", connection);
            command.Parameters.AddWithValue("model", model);
            using var reader = command.ExecuteReader();
            var rows = new List<string>();
            while (reader.Read())
                rows.Add(reader.GetString(0));
            return rows;
        }
    }
}
