/*
 * Drives one list item that shows a camera app build: it fills the item's views from a Gcam model,
 * expands or collapses a detail panel with a rotating arrow, and downloads the build through the
 * system DownloadManager. InitializeView must run first, since it binds the views, wires both
 * click handlers and creates the DownloadManager that every instance shares through a static
 * field. A download click goes through ToggleDownload to StartDownload, which asks for storage
 * permission, enqueues the request and hands off to a once-per-second polling loop that moves the
 * progress bar until the download succeeds, fails or is stopped. Download and expansion state live
 * both on the Gcam model and in this controller, and ChangeDownloadProgressState changes the UI
 * only when the two download flags differ.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using GCamator.Classes.Abstract;
using GCamator.Classes.Inheritance;
using GCamator.Classes.Local;
using GCamator.Classes.Models;
using MarcTron.Plugin;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Button = Android.Widget.Button;
using File = Java.IO.File;
using Task = System.Threading.Tasks.Task;
using Uri = Android.Net.Uri;

namespace GCamator.Classes.Controllers
{
    class GcamViewController
    {
        public Context Context;
        /// <summary>
        /// Shared by all controllers and set lazily in InitializeView; StopDownload and the polling
        /// loop call it, so InitializeView must have run on some instance before either is reached.
        /// </summary>
        static DownloadManager dManager;
        /// <summary>
        /// Id returned by Enqueue; it is also copied onto the model, where polling and StopDownload
        /// read it.
        /// </summary>
        public long DownloadId { get; private set; }
        public bool IsDownloadStarted
        {
            get => _isDownloadStarted;
            set => _isDownloadStarted = value;
        }
        
        public TextView ModelName { get; private set; }
        public RelativeLayout ExpandedView { get; private set; }
        public TextView AVersion { get; private set; }
        public TextView AppVersion { get; private set; }
        public TextView DownloadButton { get; private set; }
        public ImageView ManufacturerLogo { get; private set; }
        public ImageView ExpandButton { get; private set; }
        public FrameLayout ExpandButtonFrame { get; private set; }
        public ProgressBar DownloadProgress { get; set; }

        private AndroidX.RecyclerView.Widget.RecyclerView targetRecyclerView;

        private PermissionManager PermissionManager;
        private Gcam gcam;
        private bool _isDownloadStarted;

        /// <summary>
        /// Setting this property also runs the expand or collapse animation, always without locking
        /// scrolling; ToggleGcamView instead animates and then writes the backing field directly.
        /// </summary>
        public bool IsGcamViewExpanded
        {
            get => isGcamViewExpanded;
            private set
            {
                isGcamViewExpanded = value;
                if (IsGcamViewExpanded)
                    ExpandGcamView(ExpandButton, ExpandedView);
                else
                    CollapseGcamView(ExpandButton, ExpandedView);
            }
        }

        /// <summary>
        /// Milliseconds for the arrow rotation; expand and collapse wait 100 ms longer before
        /// unlocking scrolling.
        /// </summary>
        private int defaultAnimationDuration = 300;
        private bool isGcamViewExpanded;

        /// <summary>
        /// gcam may be null here; the click handlers read it, so it must be supplied through this
        /// constructor or SetValues before they fire.
        /// </summary>
        public GcamViewController(Context context, Gcam gcam = null)
        {
            Context = context;
            this.gcam = gcam;
            PermissionManager = new PermissionManager(context);
            
        }

        

        public void InitializeView(View view)
        {
            if (dManager is null)
            {
                dManager = (DownloadManager)Context.GetSystemService(Context.DownloadService);
            }

            ManufacturerLogo = view.FindViewById<ImageView>(Resource.Id.ManufacturerLogo);
            ModelName = view.FindViewById<TextView>(Resource.Id.ModelName);
            AVersion = view.FindViewById<TextView>(Resource.Id.AVersionTextView);
            AppVersion = view.FindViewById<TextView>(Resource.Id.AppVersion);
            DownloadProgress = view.FindViewById<ProgressBar>(Resource.Id.downloadProgress);
            DownloadButton = view.FindViewById<TextView>(Resource.Id.DownloadButton);
            ExpandButton = view.FindViewById<ImageView>(Resource.Id.GcamViewExpandButton);
            ExpandButtonFrame = view.FindViewById<FrameLayout>(Resource.Id.GcamViewExpandFrame);
            ExpandedView = view.FindViewById<RelativeLayout>(Resource.Id.ExpandedView);

            // Uses the model given to the constructor; when that is null the views keep their
            // layout defaults.
            SetValues(ManufacturerLogo, ModelName, AppVersion, AVersion, this.gcam);

            InitClickEvent(ExpandButtonFrame, GcamExpandButton_Click);
            InitClickEvent(DownloadButton, DownloadButton_Click);
        }

        void InitClickEvent(View view, EventHandler handler)
        {
            view.Click += handler;
        }

        /// <summary>
        /// Does nothing for a null model, keeping the previous one; otherwise it stores the model
        /// so later clicks act on it and picks the logo by ManufacturerLowerString. For example
        /// Manufacturer "Google" and Model "Pixel 5" show as "Google Pixel 5".
        /// </summary>
        public void SetValues(ImageView manufacturerLogo, TextView modelName, TextView appVersion, TextView aVersion, Gcam cam)
        {
            if (cam is null)
                return;
            gcam = cam;

            manufacturerLogo.SetImageResource(Const.LogoPath[gcam.ManufacturerLowerString]);
            modelName.Text = gcam.Manufacturer + " " + gcam.Model;
            appVersion.Text = Const.AppVersionString + " " + gcam.AppVersion;
            aVersion.Text = Const.AVersionPreString + " " + gcam.AndroidVersion;
        }

        public void SetValues(Gcam cam)
           => SetValues(ManufacturerLogo, ModelName, AppVersion, AVersion, cam);

        /// <summary>
        /// Flips the state through the property setter, which animates, and copies it onto the
        /// model so the state travels with the data.
        /// </summary>
        void GcamExpandButton_Click(object sender, EventArgs e)
        {
            IsGcamViewExpanded = !IsGcamViewExpanded;
            gcam.IsExpanded = IsGcamViewExpanded;
        }

        /// <summary>
        /// Must be called before any toggle with stopScroll true, and that view's layout manager
        /// must be a SuperLinearLayoutManager, since both animations cast it to set IsScrollable.
        /// </summary>
        public void SetStopScrollingOnThis(AndroidX.RecyclerView.Widget.RecyclerView v)
        {
            targetRecyclerView = v;
        }

        public void ToggleGcamView(ImageView eb, RelativeLayout ev, bool expanded)
        {
            ToggleGcamView(eb, ev, expanded, false);
        }
        /// <summary>
        /// Comparing with the current state means a repeated call with the same value starts no
        /// animation.
        /// </summary>
        public void ToggleGcamView(ImageView eb, RelativeLayout ev, bool expanded, bool stopScroll)
        {
            //if view state is not changed then no need to animate again
            if (expanded == IsGcamViewExpanded)
                return;

            //if visibility variable changed it will toggle visibility
            if (expanded)
                ExpandGcamView(eb, ev, stopScroll);
            else
                CollapseGcamView(eb, ev, stopScroll);

            isGcamViewExpanded = expanded;
        }
        public void ToggleGcamView(bool expanded)
        {
            ToggleGcamView(ExpandButton, ExpandedView, expanded);
        }

        /// <summary>
        /// With stopScroll, scrolling is locked for the 300 ms rotation plus 100 ms, 400 ms in all,
        /// then unlocked; the panel itself is hidden at once, not after the animation.
        /// </summary>
        async void CollapseGcamView(ImageView eb, RelativeLayout ev, bool stopScroll)
        {
            if (stopScroll)
                (targetRecyclerView.GetLayoutManager() as SuperLinearLayoutManager).IsScrollable = false;
            // Rotation is an absolute angle, so 360 brings the arrow back to its upright look from
            // the 180 set on expand.
            eb.Animate().Rotation(360).SetDuration(defaultAnimationDuration).Start();
            ev.Visibility = ViewStates.Gone;
            await Task.Delay(defaultAnimationDuration+100);
            if(stopScroll)
                (targetRecyclerView.GetLayoutManager() as SuperLinearLayoutManager).IsScrollable = true;
        }

        private void ExpandGcamView(ImageView eb, RelativeLayout ev)
        {
            ExpandGcamView(eb, ev, false);
        }
        private void CollapseGcamView(ImageView eb, RelativeLayout ev)
        {
            CollapseGcamView(eb, ev, false);
        }

        /// <summary>
        /// Mirrors CollapseGcamView: turns the arrow to 180 degrees and shows the panel, with the
        /// same scroll lock timing.
        /// </summary>
        async void ExpandGcamView(ImageView eb, RelativeLayout ev, bool stopScroll)
        {
            if (stopScroll)
                (targetRecyclerView.GetLayoutManager() as SuperLinearLayoutManager).IsScrollable = false;
            eb.Animate().Rotation(180).SetDuration(defaultAnimationDuration).Start();
            ev.Visibility = ViewStates.Visible;
            await Task.Delay(defaultAnimationDuration+100);
            if (stopScroll)
                (targetRecyclerView.GetLayoutManager() as SuperLinearLayoutManager).IsScrollable = true;
        }

        void DownloadButton_Click(object sender, EventArgs e)
            => ToggleDownload();

        /// <summary>
        /// The model's flag, not the controller's, decides whether this click stops or starts the
        /// download.
        /// </summary>
        public void ToggleDownload(ProgressBar pb, TextView db, bool ids, Gcam cam)
        {
            if (cam.IsDownloadStarted)
                StopDownload(pb, db, cam);
            else
                StartDownload(pb, db, ids, cam);
        }

        void ToggleDownload()
            => ToggleDownload(DownloadProgress, DownloadButton, IsDownloadStarted, gcam);

        /// <summary>
        /// Shows an interstitial ad and switches the UI to its stop state before asking for
        /// permission, so the user can stop during the one second pause or the permission prompt;
        /// the check after the prompt catches that.
        /// </summary>
        async void StartDownload(ProgressBar pd, TextView db, bool ids, Gcam cam)
        {
            CrossMTAdmob.Current.ShowInterstitial();
            cam.IsDownloadStarted = true;
            ChangeDownloadProgressState(pd, db, cam);
            await Task.Delay(1000);
            

            bool isPermissionGranted = await PermissionManager.RequestPermissionAsync(Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage);

            // On refusal, or when the user stopped during the wait, the model, the UI and the
            // controller flag are all rolled back so the button returns to its start state.
            if (!isPermissionGranted || !cam.IsDownloadStarted)
            {
                cam.IsDownloadStarted = false;
                ChangeDownloadProgressState(pd, db, cam);
                IsDownloadStarted = false;
                return;
            }

            File downloadFileDestination = Const.GetDownloadFileDestinationPath(out string destination);
            string url = Const.GetDownloadUrl(cam.Id);
            // Allows Wi-Fi and mobile, metered networks included, and saves into the destination
            // subfolder of the app's external files directory under the name taken from the
            // destination File.
            var request = new DownloadManager.Request(Uri.Parse(url))
                                .SetAllowedNetworkTypes
                                (
                                    DownloadNetwork.Wifi |
                                    DownloadNetwork.Mobile
                                )
                                .SetAllowedOverMetered(true)
                                .SetDestinationInExternalFilesDir
                                (
                                    Context,
                                    destination,
                                    downloadFileDestination.Name
                                );
            DownloadId = dManager.Enqueue(request);
            cam.DownloadId = DownloadId;
            StartDownloadListening(Path.Combine(destination, downloadFileDestination.Name), pd, cam, db);
        }

        /// <summary>
        /// A false result from polling covers both a failed status and the model flag being cleared
        /// by StopDownload, so a stop by the user also ends in the failure popup.
        /// </summary>
        private async void StartDownloadListening(string fullPath, ProgressBar pd, Gcam cam, TextView db)
        {
            if (await StartUpdatingProgress(pd, cam))
            {
                OnDownloadSuccess(fullPath, pd, cam, db);
            }
            else
            {
                cam.IsDownloadStarted = false;
                ChangeDownloadProgressState(pd, db, cam);
                OnDownloadFailed();
            }
        }

        private void OnDownloadFailed()
        {
            // Context must be a SuperActivity; Reset clears the shared popup before new text is
            // set.
            var p = (Context as SuperActivity).PopupViewController;
            p.Reset();
            p.Text = Const.DownloadFailedString;
            p.Title = Context.GetString(Resource.String.message);
            p.PopUp();
        }

        private void OnDownloadSuccess(string path)
        {
            OnDownloadSuccess(path, DownloadProgress, gcam, DownloadButton);
        }

        private void OnDownloadSuccess(string fullPath, ProgressBar pd, Gcam cam, TextView db)
        {
            cam.IsDownloadStarted = false;
            ChangeDownloadProgressState(pd, db, cam);
            IsDownloadStarted = false;
            // The button is reset before the popup appears, which offers Cancel on the left and
            // Install on the right.
            var p = (Context as SuperActivity).PopupViewController;
            p.Reset();
            p.Text = Const.DownloadSuccessString;
            p.Title = Context.GetString(Resource.String.success);
            CreateCancelButton(p);
            CreateInstallButton(fullPath, p);
            p.PopUp();
        }

        private void CreateInstallButton(string fullPath, PopupViewController pvc)
        {
            pvc.AddRightSideButton(Context.GetString(Resource.String.install), async (sender, e) =>
            {
                // The popup is closed first and only then is the installer started.
                await pvc.ClosePopup();
                OpenDownloadedApk(fullPath);
            }
            );
        }

        private void CreateCancelButton(PopupViewController pvc)
        {
            pvc.AddLeftSideButton(Context.GetString(Resource.String.cancel), async (sender, e) =>
            {
                await pvc.ClosePopup();
            }
            );
        }

        /// <summary>
        /// Only the last '/' segment of fullPath, the file name, survives; it is looked up in the
        /// GCamator folder of the external files directory, so "Downloads/cam.apk" becomes cam.apk
        /// inside that folder.
        /// </summary>
        private void OpenDownloadedApk(string fullPath)
        {
            try
            {
                string filesDir = Context.FilesDir.AbsolutePath;
                fullPath = Path.Combine(filesDir, fullPath);
                string externalFilesDir = Context.GetExternalFilesDir("GCamator").AbsolutePath;
                string apkFileName = Path.Combine(externalFilesDir, fullPath.Split('/', StringSplitOptions.None).Last());
                File file = new File(apkFileName);
                string appPackageName = Xamarin.Essentials.AppInfo.PackageName;
                Uri apkUri;
                // From API 24 the file is shared through a FileProvider content URI, since a file
                // URI in an intent throws there; file URIs are used only on older versions.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    // The authority must match a FileProvider declared for the package name with
                    // this suffix, otherwise GetUriForFile throws and the catch shows the message.
                    apkUri = FileProvider.GetUriForFile(Context, appPackageName + ".fileprovider", file);
                }
                else
                {
                    apkUri = Uri.FromFile(file);
                }
                Intent intent = new Intent(Intent.ActionInstallPackage);
                intent.SetDataAndType(apkUri, "application/vnd.android.package-archive");
                // NewTask lets the installer start from a Context that is not an activity, and the
                // read grant lets it open the content URI.
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                Context.StartActivity(intent);

            }
            catch (Exception ex)
            {
                // Any failure here, such as a missing file or provider, ends as a short toast.
                Toast.MakeText(Context, ex.Message, ToastLength.Short).Show();
            }
        }

        Task<bool> StartUpdatingProgress()
        {
            return StartUpdatingProgress(DownloadProgress, gcam);
        }

        /// <summary>
        /// Polls the DownloadManager row for cam.DownloadId once a second. It returns false as soon
        /// as the model flag is cleared or the status is Failed, true on Successful, and otherwise
        /// updates the model's byte counts and percentage and the bar.
        /// </summary>
        public async Task<bool> StartUpdatingProgress(ProgressBar pd, Gcam cam)
        {
            //for some reason when using query it doesn't wants to use measured max value confs.
            //this is a temporary fix
            pd.Indeterminate = false;
            while (true)
            {
                if (!cam.IsDownloadStarted)
                    return false;
                var query = new DownloadManager.Query();
                query.SetFilterById(new[] { cam.DownloadId });
                var cursor = dManager.InvokeQuery(query);
                cursor.MoveToFirst();
                // DownloadManager's column names for bytes downloaded so far, total bytes and
                // status.
                var downloadedBytesIndex = cursor.GetColumnIndex("bytes_so_far");
                var totalSizeBytesIndex = cursor.GetColumnIndex("total_size");
                cam.SizeBytes = cursor.GetInt(totalSizeBytesIndex);
                var statusIndex = cursor.GetColumnIndex("status");
                var status = cursor.GetInt(statusIndex);
                // DownloadManager reports a total size below 1 until the server answers, so the
                // loop waits and polls again instead of dividing by zero below; a download that
                // fails before its size is known ends in the switch.
                if (cam.SizeBytes < 1 && status != (int)DownloadStatus.Failed)
                {
                    cursor.Close();
                    await Task.Delay(1000);
                    continue;
                }


                switch (status)
                {
                    case (int)DownloadStatus.Failed:
                        cursor.Close();
                        return false;
                    case (int)DownloadStatus.Successful:
                        cursor.Close();
                        SetProgress(pd, 100);
                        return true;
                    default:
                        cam.DownloadedBytes = cursor.GetInt(downloadedBytesIndex);
                        cursor.Close();
                        // Widened to long before multiplying so large files can't overflow int:
                        // 30,000,000 bytes times 100 is 3,000,000,000, past int's limit. For
                        // 15,000,000 of 60,000,000 bytes the result is 25.
                        cam.DownloadProgressPercentage = (int)((long)cam.DownloadedBytes * 100 / cam.SizeBytes);
                        // The bar's maximum is the byte total, so its progress is set in bytes,
                        // not percent.
                        pd.Max = cam.SizeBytes;
                        SetProgress(pd, cam.DownloadedBytes);
                        break;
                }

                await Task.Delay(1000);
            }
        }

        /// <summary>
        /// Posts the change to the activity's UI thread, so Context must be an Activity.
        /// </summary>
        private void SetProgress(ProgressBar downloadProgress, int progress)
        {
            (Context as Activity).RunOnUiThread(() =>
            {
                downloadProgress.Progress = progress;
            });
        }


        /// <summary>
        /// Removes the download from DownloadManager and clears the model flag, which also ends the
        /// polling loop on its next pass.
        /// </summary>
        void StopDownload(ProgressBar pb, TextView db, Gcam cam)
        {
            dManager.Remove(new[] { cam.DownloadId });
            cam.IsDownloadStarted = false;
            ChangeDownloadProgressState(pb, db, cam);
        }

        public void ChangeDownloadProgressState(Gcam cam)
            => ChangeDownloadProgressState(DownloadProgress, DownloadButton, cam);

        /// <summary>
        /// Acts only when the model flag differs from the controller flag, then makes them equal;
        /// starting shows the bar and the stop label, stopping hides the bar, zeroes it and
        /// restores the start label.
        /// </summary>
        public void ChangeDownloadProgressState(ProgressBar downloadProgress, TextView downloadButton, Gcam cam)
        {
            //if state is the same do nothing
            if (cam.IsDownloadStarted == IsDownloadStarted)
                return;

            if (cam.IsDownloadStarted)
            {
                _isDownloadStarted = true;
                downloadProgress.Visibility = ViewStates.Visible;
                downloadButton.Text = Const.StopDownloadString;
            }
            else
            {
                _isDownloadStarted = false;
                downloadProgress.Visibility = ViewStates.Gone;
                SetProgress(downloadProgress, 0);
                downloadButton.Text = Const.StartDownloadString;
            }
        }

    }
}
