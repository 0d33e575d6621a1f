/*
 * Watches network changes and, when there is no network access, shows a one-button popup whose
 * closing ends the app process. Init must be called to hook the connectivity event. Every change,
 * including getting a connection back, runs the check.
 */
using GCamator.Classes.Abstract;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GCamator.Classes.Controllers
{
    class ConnectionController
    {
        public static bool DoHang;
        public static TaskCompletionSource<bool> TCS;

        public static void CheckInternetConnection(SuperActivity superActivity)
        {
            PopupViewController popupController = superActivity.PopupViewController;
            if (Connectivity.NetworkAccess == NetworkAccess.None)
            {
                DoHang = true;
                popupController.Reset();
                var title = superActivity.GetString(Resource.String.popup_internet_title);
                var text = superActivity.GetString(Resource.String.popup_internet_text);
                var btnTxt = superActivity.GetString(Resource.String.popup_internet_button_text);
                // Runs on every close of the popup, by button or by cover tap, and kills the app's
                // own process.
                popupController.OnClosePopup += () =>
                {
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                    TCS.TrySetResult(true);
                };
                popupController.AddRightSideButton(btnTxt, async (s, e) =>
                {
                    await popupController.ClosePopup();
                });
                popupController.Title = title;
                popupController.Text = text;
                popupController.PopUp();
            }
            // A new TaskCompletionSource is created on every check, whether or not the network is
            // available.
            TCS = new TaskCompletionSource<bool>();
        }
        public static void Init(SuperActivity s)
        {
            Connectivity.ConnectivityChanged += (sender, e) =>
            {
                CheckInternetConnection(s);
            };
        }
    }
}
