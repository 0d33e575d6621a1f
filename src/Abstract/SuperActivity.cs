/*
 * Base activity that puts every screen's content inside a shared root RelativeLayout. It owns the
 * popup dialog and bottom sheet controllers that draw into that layout, and it sends the back
 * button to them first. It also turns the runtime permission callback into an awaitable result.
 * OnCreate must run before SetSuperContentView, because it creates RootLayout.
 * GetPermissionRequestAwaiter stores one pending request, and OnRequestPermissionsResult completes
 * it when the request code matches.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GCamator.Classes.Controllers;
using GCamator.Classes.Interface;
using GCamator.Classes.Local;
using System;
using System.Linq;
using System.Threading.Tasks;
using YouTube.Player;

namespace GCamator.Classes.Abstract
{
    public class SuperActivity : YoutubeActivity
    {
        public RelativeLayout RootLayout {private set; get; }
        public PopupViewController PopupViewController { private set; get; }
        public PopupSheetController PopupSheetController { private set; get; }
        /// <summary>
        /// Only the latest request is tracked, and each call to GetPermissionRequestAwaiter
        /// replaces it.
        /// </summary>
        protected PermissionRequestComponents PermissionRequestComponents;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Inflated with no parent, so it is attached only when SetSuperContentView passes it
            // to SetContentView. It must exist before PopupViewController is built, because that
            // constructor reads RootLayout.
            RootLayout = (RelativeLayout)LayoutInflater.Inflate(Resource.Layout.custom_root_layout, null, false);

            PopupViewController = new PopupViewController(this);
            PopupSheetController = new PopupSheetController(this);
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// One press closes one layer: the sheet first, then the popup. Only when neither is shown
        /// does the default back behavior run.
        /// </summary>
        public override void OnBackPressed()
        {
            if(PopupSheetController != null && PopupSheetController.IsShown)
            {
                PopupSheetController.Close();
            }
            else if (PopupViewController != null && PopupViewController.IsPopupShown)
            {
                PopupViewController.ClosePopup();
            }
            else
                base.OnBackPressed();
        }

        /// <summary>
        /// Both overloads add the page view to RootLayout before making RootLayout the content
        /// view, so popups added to RootLayout later stack over the page. Calling either overload
        /// again adds another child.
        /// </summary>
        protected void SetSuperContentView(View view)
        {
            RootLayout.AddView(view);
            SetContentView(RootLayout);
        }
        protected void SetSuperContentView(int res)
        {
            var view = LayoutInflater.Inflate(res, null, false);
            RootLayout.AddView(view);
            SetContentView(RootLayout);
        }
        public TaskCompletionSource<bool> GetPermissionRequestAwaiter(string[] permissions)
        {
            // The request code is a random number from 0 to 999 and is used to match the callback
            // to this request.
            var request = new Random().Next(0, 1000);
            RequestPermissions(permissions, request);
            PermissionRequestComponents = new PermissionRequestComponents()
            {
                RequestCode = request,
                RequestPermissionAwaiter = new TaskCompletionSource<bool>()
            };
            // Callers await its Task, which OnRequestPermissionsResult completes.
            return PermissionRequestComponents.RequestPermissionAwaiter;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Result is true only when every permission is granted; an empty result, from an
            // interrupted request, counts as refused. A result with no stored request is ignored.
            if (requestCode == PermissionRequestComponents?.RequestCode)
            {
                PermissionRequestComponents.RequestPermissionAwaiter.TrySetResult(grantResults.Length > 0 && grantResults.All(o => o == Android.Content.PM.Permission.Granted));
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
