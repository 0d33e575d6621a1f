/*
 * Drives the app's main screen: it finds the views, sets their start positions off screen, wires
 * their click handlers and then fills them from data that is loaded asynchronously.
 * EventInitializing is the single entry point. It stores the context, loads shared display and
 * string values into Const, and then runs InitViews, which ends by starting PostReady. PostReady
 * first looks up the build that matches this device and plays the matching intro animation, and
 * only then loads the full list, groups it by manufacturer and binds the two recycler views. The
 * later handlers share the view fields, the loaded list and the IsHomeShown and langsExpanded
 * flags.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Net;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.RecyclerView.Widget;
using GCamator.Classes.Abstract;
using GCamator.Classes.Adapter;
using GCamator.Classes.DbConnect.DbTool;
using GCamator.Classes.Inheritance;
using GCamator.Classes.Interface;
using GCamator.Classes.Local;
using GCamator.Classes.Models;
using Java.Lang;
using MarcTron.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using YouTube.Player;

namespace GCamator.Classes.Controllers
{
    public class MainEventController
    {
        /// <summary>
        /// Only the search handler sets this field, with an adapter built from the filtered list,
        /// so it stays null until the search text first changes.
        /// </summary>
        public GcamsRecyclerViewAdapter currentAdapter;

        public Context Context { get; private set; }

        /// <summary>
        /// These device values are the lookup key for the matching build and are also the values
        /// sent with a build request.
        /// </summary>
        string manufacturer = DeviceInfo.Manufacturer;
        string model = DeviceInfo.Model;
        string androidVersion = DeviceInfo.VersionString;

        View view;
        View aboutView;
        View c2aView;

        Button requestGcamButton;
        Button requestedGcamSuccessButton;

        RecyclerView pscContent;

        RecyclerView manufacturers;
        RecyclerView gcams;

        ImageView hamburger;
        ImageView gcamExpandButton;
        ImageView homeBut;
        ImageView pageBut;
        ImageView manufacturerLogo;

        RelativeLayout contentView;
        RelativeLayout expandView;
        RelativeLayout contentParent;
        RelativeLayout gcamLoadingView;
        RelativeLayout mainGcamView;
        RelativeLayout gcamNotFoundView;

        FrameLayout drawer;
        FrameLayout coverFrame;
        FrameLayout homeButFrame;
        FrameLayout pageButFrame;
        FrameLayout expandButtonFrame;
        FrameLayout hamburgerFrame;

        TextView c2aStatus;
        TextView lang1;
        TextView lang2;
        TextView lang3;
        TextView lang4;
        TextView lang5;
        TextView modelName;
        TextView aVersion;
        TextView AppVersion;
        TextView downloadButton;
        TextView activateButton;
        TextView gcamNotFoundTextView;

        CardView about;
        CardView faq;
        CardView fb_page;
        CardView popup_sheet;
        CardView requestGcamCardview;

        LinearLayout homeContent;
        LinearLayout mainContentFrame;
        CoordinatorLayout gcambaseContent;

        ProgressBar downloadProgress;
        EditText searchBar;

        /// <summary>
        /// Length in milliseconds of the home/page slide animations.
        /// </summary>
        int duration = 300;
        bool _isHomeShown = true;
        /// <summary>
        /// Setting this property also swaps the two navigation icons, so assigning it is enough to
        /// keep them in step with the visible page.
        /// </summary>
        bool IsHomeShown
        {
            get => _isHomeShown;
            set
            {
                _isHomeShown = value;
                RefreshNavButtons();
            }
        }

        bool _isDownloadStarted;
        bool IsDownloadStarted
        {
            get => _isDownloadStarted;
            set
            {
                _isDownloadStarted = value;
            }
        }

        GcamViewController gvc;
        PopupViewController pvc;
        PopupSheetController psc;
        YouTubePlayerView ytPlayer;
        AdView bottomBanner;
        InterstitialAd iAd;

        bool gcamViewExpanded;

        bool langsExpanded;
        bool isDrawerExpanded;

        /// <summary>
        /// Filled in EventInitializing as the difference of two dimension resources, and used as
        /// the final upward offset of the request card. For example, 40px minus 30px gives 10, so
        /// the card ends at TranslationY -10.
        /// </summary>
        float dimOff;

        /// <summary>
        /// Groups of builds keyed by the title-cased manufacturer, with the largest groups first;
        /// the manufacturer adapter is built from it.
        /// </summary>
        IOrderedEnumerable<IGrouping<string, Gcam>> sortedGcams;

        /// <summary>
        /// The unfiltered list as fetched. The search handler filters this field again on each
        /// keystroke.
        /// </summary>
        IList<Gcam> gcamsFromDb;
        IList<IGcamListItem> items;

        /// <summary>
        /// The order of calls matters. Context and view must be stored first, and
        /// InitHelperComponents must fill the Const display metrics before InitViews, which reads
        /// them to place views off screen. InitHamburger needs the hamburgerFrame that InitViews
        /// finds.
        /// </summary>
        public void EventInitializing(View view, Context context)
        {
            Context = context;

            dimOff = Context.Resources.GetDimension(Resource.Dimension.study50_fab_margin) -
                Context.Resources.GetDimension(Resource.Dimension.study48_tab_min_height);

            this.view = view;

            InitHelperComponents();
            InitViews();
            InitHamburger();
        }

        private void InitHelperComponents()
        {
            // The context is cast here to SuperActivity and to YoutubeActivity, so the controller
            // needs an activity that matches both casts.
            ConnectionController.Init(Context as SuperActivity);
            ConnectionController.CheckInternetConnection(Context as SuperActivity);

            Android.Util.DisplayMetrics displayMetrics = new Android.Util.DisplayMetrics();
            (Context as YoutubeActivity).WindowManager.DefaultDisplay.GetMetrics(displayMetrics);

            Const.AppVersionString = Context.GetString(Resource.String.studyApp_Version);
            Const.AVersionPreString = Context.GetString(Resource.String.studyA_version_);
            Const.DownloadFailedString = Context.GetString(Resource.String.studyDownload_failed);
            Const.DownloadSuccessString = Context.GetString(Resource.String.studyDownload_success);
            Const.StartDownloadString = Context.GetString(Resource.String.studystart_download);
            Const.StopDownloadString = Context.GetString(Resource.String.studystop_download);

            // Later code reads these pixel sizes through Const to push views just past the screen
            // edges.
            Const.DisplayHeightPixels = displayMetrics.HeightPixels;
            Const.DisplayWidthPixels = displayMetrics.WidthPixels;
            Const.DisplayDensity = displayMetrics.Density;

            // Built before InitViews so that InitRelevantGcam can hand it the root view.
            gvc = new GcamViewController(Context, null);
        }

        private void InitViews()
        {
            // The tag lets CoverContent find and remove an earlier cover before it adds the frame
            // again. Alpha 0 makes the cover invisible while it still takes taps.
            coverFrame = new FrameLayout(Context) { Alpha = 0, Tag = "COVER_CONTENT_TAG" };

            hamburger = view.FindViewById<ImageView>(Resource.Id.ic_headGDButtonStudy);
            contentView = view.FindViewById<RelativeLayout>(Resource.Id.nav_content_main);
            drawer = view.FindViewById<FrameLayout>(Resource.Id.drawer);
            c2aStatus = view.FindViewById<TextView>(Resource.Id.c2aStatusTextView);
            manufacturers = view.FindViewById<RecyclerView>(Resource.Id.manufacturersRecyclerView);
            mainContentFrame = view.FindViewById<LinearLayout>(Resource.Id.nav_main_content);
            bottomBanner = view.FindViewById<AdView>(Resource.Id.bottomBanner);
            hamburgerFrame = view.FindViewById<FrameLayout>(Resource.Id.hamburgerFrame);
            searchBar = view.FindViewById<EditText>(Resource.Id.searchBar);
            gcams = view.FindViewById<RecyclerView>(Resource.Id.gcamsRecyclerView);

            requestedGcamSuccessButton = view.FindViewById<Button>(Resource.Id.requestedGcamSuccess);

            gcamNotFoundView = view.FindViewById<RelativeLayout>(Resource.Id.gcamNotFoundView);

            requestGcamCardview = view.FindViewById<CardView>(Resource.Id.requestGcamCardview);

            gcamNotFoundTextView = view.FindViewById<TextView>(Resource.Id.gcamNotFoundTextView);
            requestGcamButton = view.FindViewById<Button>(Resource.Id.requestGcam);

            gcamExpandButton = view.FindViewById<ImageView>(Resource.Id.expandButton);
            expandButtonFrame = view.FindViewById<FrameLayout>(Resource.Id.expandButtonFrame);
            activateButton = view.FindViewById<TextView>(Resource.Id.activateButton);
            expandView = view.FindViewById<RelativeLayout>(Resource.Id.expandView);
            contentParent = view.FindViewById<RelativeLayout>(Resource.Id.contentParent);
            homeBut = view.FindViewById<ImageView>(Resource.Id.homeBut);
            homeButFrame = view.FindViewById<FrameLayout>(Resource.Id.homeButFrame);
            pageBut = view.FindViewById<ImageView>(Resource.Id.pageBut);
            pageButFrame = view.FindViewById<FrameLayout>(Resource.Id.pageButFrame);
            gcambaseContent = view.FindViewById<CoordinatorLayout>(Resource.Id.gcambaseWebView);
            homeContent = view.FindViewById<LinearLayout>(Resource.Id.homeContent);
            gcamLoadingView = view.FindViewById<RelativeLayout>(Resource.Id.gcamLoadingView);
            mainGcamView = view.FindViewById<RelativeLayout>(Resource.Id.mainGcamView);

            faq = view.FindViewById<CardView>(Resource.Id.faq_card);
            about = view.FindViewById<CardView>(Resource.Id.about_card);
            fb_page = view.FindViewById<CardView>(Resource.Id.fb_page_card);

            lang1 = view.FindViewById<TextView>(Resource.Id.lang1);
            lang2 = view.FindViewById<TextView>(Resource.Id.lang2);
            lang3 = view.FindViewById<TextView>(Resource.Id.lang3);
            lang4 = view.FindViewById<TextView>(Resource.Id.lang4);
            lang5 = view.FindViewById<TextView>(Resource.Id.lang5);

            // The popup controllers belong to the activity. This class only borrows them, and the
            // About and FAQ sheets share psc.
            pvc = (Context as SuperActivity).PopupViewController;
            psc = (Context as SuperActivity).PopupSheetController;

            // InitViewPars has to run before PostReady so the views already sit at their hidden
            // offsets when the intro animations move them to zero.
            InitViewPars();
            InitEvents();
            InitAds();
            InitDrawer(drawer);
            InitC2aStatus();
            PostReady();
        }

        // Ads

        private void InitAds()
        {
            AdRequest adRequest = new AdRequest.Builder().Build();
            bottomBanner.LoadAd(adRequest);

            // The interstitial is loaded once here and is shown only after a build request, and
            // only if loading has finished by then.
            CrossMTAdmob.Current.LoadInterstitial(Context.GetString(Resource.String.studyinterstitial_ad_unit_id));
        }

        // Init Gcam Lists

        async void PostReady()
        {
            await InitRelevantGcam();
            await InitGcamList();
        }

        /// <summary>
        /// Runs on a worker thread through Task.Run. Builds are ordered by Model, grouped by the
        /// title-cased manufacturer, and the groups are ordered by size with the largest first. For
        /// example, manufacturer A with 3 builds comes before B with 1, and each group lists its
        /// models alphabetically.
        /// </summary>
        private async Task GcamListProcessor()
        {
            gcamsFromDb = await Tool.GetGcamsAsync();

            sortedGcams = from o in gcamsFromDb orderby o.Model group o by GetTitledString(o.ManufacturerLowerString) into manufacturers orderby manufacturers.Count() descending select manufacturers;

            items = GetIGCamListItemsFromGroupedList(sortedGcams);
        }

        /// <summary>
        /// Upper-cases only the first character and leaves the rest as they are, so "abc def"
        /// becomes "Abc def". The input must not be empty, because the code indexes its first
        /// character.
        /// </summary>
        private string GetTitledString(string t)
        {
            var characters = t.ToCharArray();

            characters[0] = char.ToUpper(characters[0]);

            return new string(characters);
        }

        private async Task InitGcamList()
        {
            // Grouping runs off the UI thread. The continuation after the await sets the adapters
            // and starts the animation, so those calls are expected back on the calling UI
            // context.
            await Task.Run(GcamListProcessor);


            manufacturers.SetAdapter(new ManufacturerRecyclerViewAdapter(Context, sortedGcams, gcams));
            // The row starts 150 dp above its place (see InitViewPars) and slides down into view
            // once there is data.
            manufacturers.Animate().TranslationY(0).SetDuration(1200).Start();

            gcams.SetAdapter(new GcamsRecyclerViewAdapter(Context, items, gcams));

            // The search box is enabled only here, after gcamsFromDb has been loaded, because the
            // search handler queries that list.
            searchBar.Enabled = true;
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which rebuilds currentAdapter with an empty filter
        /// that every build matches. The adapter returned is therefore the full list.
        /// </summary>
        public GcamsRecyclerViewAdapter ResetSearchBar()
        {
            searchBar.Text = string.Empty;
            return currentAdapter;
        }

        /// <summary>
        /// Flattens the groups into one list for the adapter: a GcamsHeader for each group,
        /// followed by that group's builds. The initial list and the search results both go through
        /// this method.
        /// </summary>
        private IList<IGcamListItem> GetIGCamListItemsFromGroupedList(IEnumerable<IGrouping<string, Gcam>> sortedGcams)
        {
            IList<IGcamListItem> items = new List<IGcamListItem>();

            foreach (var o in sortedGcams)
            {
                // The drawable name is the group key lower-cased with spaces changed to
                // underscores, so "Some Brand" looks up "some_brand". If no drawable has that
                // name, GetIdentifier returns 0.
                int manufacturerLogo = Context.Resources.GetIdentifier(o.Key.ToLower().Replace(' ', '_'), "drawable", Context.PackageName);

                items.Add(new GcamsHeader() { LogoId = manufacturerLogo, Name = GetTitledString(o.Key.ToLower()) });

                foreach (var o1 in o)
                {
                    // Each build's ManufacturerLowerString is set again here from Manufacturer as
                    // the build is added.
                    o1.ManufacturerLowerString = o1.Manufacturer.ToLower();
                    items.Add(o1);
                }
            }

            return items;
        }

        // Init gcam view with specific controller

        private async Task InitRelevantGcam()
        {
            // Returns null when no build matches this manufacturer, model and Android version, and
            // that selects the not-found branch below.
            Gcam relevantGcam = await Tool.GetGcam(manufacturer, model, androidVersion);

            // The build view is set up in both branches, before the code knows whether a match
            // exists.
            gvc.InitializeView(view);

            if (relevantGcam != null)
            {
                gvc.SetValues(relevantGcam);

                await ShowRelevantGcam();
            }
            else
            {
                await ShowNotFoundView();
            }
        }

        /// <summary>
        /// A staged timeline of 600 + 2200 + 1200 ms. The panel drops in, then the text grows from
        /// half scale, then the request card rises to -dimOff. The delays keep each stage from
        /// starting before the one before it is on screen.
        /// </summary>
        private async Task ShowNotFoundView()
        {
            gcamNotFoundView.Visibility = ViewStates.Visible;
            gcamNotFoundView.Animate().TranslationY(0).Alpha(1).SetDuration(600).Start();

            await Task.Delay(600);

            gcamNotFoundTextView.Animate().TranslationY(0).Alpha(1).ScaleX(1).ScaleY(1).SetDuration(1200).Start();

            await Task.Delay(2200);

            requestGcamCardview.Animate().ScaleX(1).ScaleY(1).TranslationY(-dimOff).SetDuration(1200).Start();

            await Task.Delay(1200);
        }

        /// <summary>
        /// Both views move 1200 ms at the same time: the loading view slides down by the screen
        /// height while the build view comes down from above. The loading view is hidden only after
        /// the slide ends.
        /// </summary>
        private async Task ShowRelevantGcam()
        {
            gcamLoadingView.Animate().TranslationY(Const.DisplayHeightPixels).SetDuration(1200).Start();

            mainGcamView.Visibility = ViewStates.Visible;
            mainGcamView.Animate().TranslationY(0).SetDuration(1200).Start();

            await Task.Delay(1200);

            gcamLoadingView.Visibility = ViewStates.Gone;
        }

        // Init toggle default anims

        private void InitViewPars()
        {
            manufacturers.SetLayoutManager(new SuperLinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            // For example, a density of 2.75 gives -412.5, which the cast truncates to -412
            // pixels.
            manufacturers.TranslationY = (int)(-(150 * Const.DisplayDensity));

            gcams.SetLayoutManager(new SuperLinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            gcamNotFoundView.Alpha = 0;

            gcamNotFoundTextView.Alpha = 0;
            gcamNotFoundTextView.ScaleX = 0.5f;
            gcamNotFoundTextView.ScaleY = 0.5f;

            // These offsets build on each other. With a screen 2000 px high, the panel moves up
            // 400, the text starts at twice that (-800) and the card starts at the same -800.
            gcamNotFoundView.TranslationY = gcamNotFoundView.TranslationY - Const.DisplayHeightPixels / 5;
            gcamNotFoundTextView.TranslationY = gcamNotFoundView.TranslationY * 2;
            requestGcamCardview.TranslationY = gcamNotFoundTextView.TranslationY;

            // The build view waits one full screen height above its place, and ShowRelevantGcam
            // slides it down.
            mainGcamView.TranslationY = -Const.DisplayHeightPixels;
            mainGcamView.Visibility = ViewStates.Gone;

            // The second page starts one screen width to the right; it is marked visible here, but
            // it stays out of view until NavigateToGd moves it.
            gcambaseContent.TranslationX = Const.DisplayWidthPixels;
            gcambaseContent.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// One icon of each pair is the "on" image, so exactly one of the two buttons looks active.
        /// </summary>
        private void RefreshNavButtons()
        {
            if (IsHomeShown)
            {
                homeBut.SetImageResource(Resource.Drawable.action_home);
                pageBut.SetImageResource(Resource.Drawable.ic_round_2aContentOff);
                return;
            }

            homeBut.SetImageResource(Resource.Drawable.ic_round_homeContentOff);
            pageBut.SetImageResource(Resource.Drawable.ic_round_2acontent);
        }

        private void InitC2aStatus()
        {
            CameraManager manager = Context.GetSystemService(Context.CameraService) as CameraManager;

            // Only the first camera id is checked. If the device lists no cameras, this index is
            // out of range.
            string id = manager.GetCameraIdList()[0];
            CameraCharacteristics characteristics = manager.GetCameraCharacteristics(id);

            int hardwareLevel = (int)characteristics.Get(CameraCharacteristics.InfoSupportedHardwareLevel);

            // Support counts only for the LEVEL_3 and FULL hardware levels. LIMITED, LEGACY and
            // EXTERNAL all give the "not supported" text.
            bool isCamera2Supported = hardwareLevel == (int)InfoSupportedHardwareLevel.Level3 || hardwareLevel == (int)InfoSupportedHardwareLevel.Full;

            string fullText = Context.GetString(isCamera2Supported ? Resource.String.studyyes_thats_great : Resource.String.studyno_sadly_not);
            string part = Context.GetString(isCamera2Supported ? Resource.String.studyyes_thats_great_part : Resource.String.studyno_sadly_not_part);

            SpannableString cameraStatus = new SpannableString(fullText);

            int startIndex = fullText.IndexOf(part);

            // The activate button is set up before the index check, so it still appears when the
            // highlighted part cannot be found.
            if (!isCamera2Supported)
            {
                activateButton.Visibility = ViewStates.Visible;
                activateButton.Click += ActivateButton_Click;
            }

            // If the part is not a substring of the full text, the method returns before any text
            // is set, so the status view keeps the text it had.
            if (startIndex < 0)
                return;

            int endIndex = startIndex + part.Length;

            cameraStatus.SetSpan(new ForegroundColorSpan(isCamera2Supported ? Color.Lime : Color.Red), startIndex, endIndex, SpanTypes.Intermediate);

            c2aStatus.SetText(cameraStatus, TextView.BufferType.Spannable);
        }

        private void ActivateButton_Click(object sender, EventArgs e)
        {
            // The first click inflates the video panel, starts the player and adds the panel to
            // the home page. Each later click only toggles the panel's visibility.
            if (ytPlayer == null)
            {
                c2aView = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.youtubeToc2a, homeContent, false);
                c2aView.FindViewById<ImageView>(Resource.Id.toc2aFrameToggleButton).Click += ToggleButton_Click;

                ytPlayer = c2aView.FindViewById<YouTubePlayerView>(Resource.Id.youtubeView_Study);
                (Context as SuperActivity).InitializeYouTubePlayerView(ytPlayer);

                homeContent.AddView(c2aView);
            }
            else
            {
                if (c2aView == null)
                    return;

                c2aView.Visibility = c2aView.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Rotation takes an absolute angle. When the player is shown the button turns to 180°, and
        /// when it is hidden it turns on to 360°, a full turn that looks the same as its starting
        /// angle.
        /// </summary>
        private void ToggleButton_Click(object sender, EventArgs e)
        {
            ImageView toggleButton = sender as ImageView;

            if (ytPlayer.Visibility == ViewStates.Visible)
            {
                ytPlayer.Visibility = ViewStates.Gone;
                toggleButton.Animate().Rotation(360).SetDuration(300).Start();
            }
            else
            {
                ytPlayer.Visibility = ViewStates.Visible;
                toggleButton.Animate().Rotation(180).SetDuration(300).Start();
            }
        }

        // Init click event listeners

        private void InitEvents()
        {
            faq.Click += Faq_Click;
            about.Click += About_Click;
            fb_page.Click += Fb_page_Click;
            // Only lang3 has a handler; it expands and collapses the other four language options.
            lang3.Click += Lang3_Click;

            coverFrame.Click += CoverFrame_Click;

            requestGcamButton.Click += RequestGcamButton_Click;

            pageButFrame.Click += PageBut_Click;
            homeButFrame.Click += HomeBut_Click;

            searchBar.TextChanged += SearchBar_TextChanged;
        }

        /// <summary>
        /// Every keystroke filters the full list by a case-insensitive substring match on
        /// manufacturer or model and binds a new adapter. An empty input matches every build.
        /// Groups here are keyed by the raw Manufacturer, not by the title-cased form used in the
        /// first load.
        /// </summary>
        private void SearchBar_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            string userInput = (sender as EditText).Text.ToLower();

            IList<IGcamListItem> filteredGcamList = GetIGCamListItemsFromGroupedList(from o in gcamsFromDb where o.Manufacturer.ToLower().Contains(userInput) || o.Model.ToLower().Contains(userInput) orderby o.Model group o by o.Manufacturer into manufacturers orderby manufacturers.Count() descending select manufacturers);

            currentAdapter = new GcamsRecyclerViewAdapter(Context, filteredGcamList, gcams);

            gcams.SetAdapter(currentAdapter);
        }

        private async void RequestGcamButton_Click(object sender, EventArgs e)
        {
            // Each request is sent with a newly generated GUID string.
            Tool.Subscribe(manufacturer, model, androidVersion, Guid.NewGuid().ToString());
            requestedGcamSuccessButton.Visibility = ViewStates.Visible;

            // For example, if the two dimensions are 60px and 44px, dim is 16: the request button
            // rises 28.8px and the success button rises 16px as they flip about the X axis.
            float dim = Context.Resources.GetDimension(Resource.Dimension.study54_fab_margin) -
                Context.Resources.GetDimension(Resource.Dimension.study50_fab_margin);

            requestGcamButton.Animate().TranslationY(-(dim * 1.8f)).SetDuration(300).Start();
            requestGcamButton.Animate().RotationX(90).ScaleX(0.8f).SetDuration(600).Start();

            requestedGcamSuccessButton.Animate().RotationXBy(90).TranslationYBy(-dim).SetDuration(600).Start();

            // The old button is removed only after the 600 ms flip has ended, so it can be seen
            // turning edge-on first.
            await Task.Delay(600);
            requestGcamButton.Visibility = ViewStates.Gone;

            if (CrossMTAdmob.Current.IsInterstitialLoaded())
                CrossMTAdmob.Current.ShowInterstitial();
        }

        // Actions

        private void Fb_page_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.facebook.com/ExampleAppPage"));
            Context.StartActivity(intent);
        }

        private void About_Click(object sender, EventArgs e)
        {
            // The shared sheet is reset before each use because the FAQ flow fills the same
            // controller.
            psc.Reset();

            RelativeLayout relativeView = view as RelativeLayout;

            // The About layout is inflated once and then reused each time the sheet opens.
            if (aboutView == null)
                aboutView = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.about_me, null, false);

            psc.Init(relativeView, aboutView);
            psc.Title = "About";
            psc.Show();
        }

        private void Faq_Click(object sender, EventArgs e)
        {
            FaqAction();
        }

        private void FaqAction()
        {
            psc.Reset();

            RelativeLayout relativeView = view as RelativeLayout;

            // The list view is inflated once, but a new layout manager and adapter are set on each
            // open, so the FAQ data is rebuilt every time.
            if (pscContent == null)
                pscContent = (RecyclerView)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.faq_content, null, false);

            pscContent.SetLayoutManager(new SuperLinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            IList<Faq> dataSource = GetFaqData();

            pscContent.SetAdapter(new FaqAdapter(Context, dataSource, pscContent));

            psc.Init(relativeView, pscContent);

            // Psc_CloseEvent removes this subscription itself, so repeated opens do not stack
            // handlers.
            psc.CloseEvent += Psc_CloseEvent;
            psc.Title = "F.A.Q.";
            psc.Show();
        }

        private void Psc_CloseEvent()
        {
            // Runs once when the FAQ sheet closes. It calls the static Faq.Reset and then
            // unsubscribes, so the next open must subscribe again.
            Faq.Reset();

            psc.CloseEvent -= Psc_CloseEvent;
        }

        private IList<Faq> GetFaqData()
        {
            // Six question/answer pairs in fixed order, each read from string resources and passed
            // through Build before it is added.
            IList<Faq> result = new List<Faq>();

            Faq item0 = new Faq();

            item0.Question = Context.GetString(Resource.String.study_you_gcam_does_not_work);
            item0.Answer = Context.GetString(Resource.String.study_Just_report_the_non_workin);

            result.Add(item0.Build());

            Faq item1 = new Faq();

            item1.Question = Context.GetString(Resource.String.study_the_portrait_mode_does_no);
            item1.Answer = Context.GetString(Resource.String.study_Portrait_mode_is_only_suppo);

            result.Add(item1.Build());

            Faq item2 = new Faq();

            item2.Question = Context.GetString(Resource.String.study_gcam_quality_looks_bad);
            item2.Answer = Context.GetString(Resource.String.study_Your_gcam_will_be_updated_m);

            result.Add(item2.Build());

            Faq item3 = new Faq();

            item3.Question = Context.GetString(Resource.String.study_how_to_install_the_gcam);
            item3.Answer = Context.GetString(Resource.String.study_After_you_have_downloaded_t);

            result.Add(item3.Build());

            Faq item4 = new Faq();

            item4.Question = Context.GetString(Resource.String.study_where_the_connect_camera2);
            item4.Answer = Context.GetString(Resource.String.study_Scroll_the_list_down_and_cl);

            result.Add(item4.Build());

            Faq item5 = new Faq();

            item5.Question = Context.GetString(Resource.String.study_i_dont_see_my_phone_on_the);
            item5.Answer = Context.GetString(Resource.String.study_Just_request_and_in_few_ho);

            result.Add(item5.Build());

            return result;
        }

        // Events

        private void HomeBut_Click(object sender, EventArgs e)
        {
            // The guards make a click on the page already shown do nothing. Otherwise the slide
            // runs first and the flag update then swaps the icons.
            if (IsHomeShown)
                return;

            NavigateToHome();

            IsHomeShown = true;
        }

        private void PageBut_Click(object sender, EventArgs e)
        {
            if (!IsHomeShown)
                return;

            NavigateToGd();

            IsHomeShown = false;
        }

        // Gd and home navigation

        private void NavigateToHome()
        {
            homeContent.Animate().TranslationX(0).SetDuration(duration).Start();
            gcambaseContent.Animate().TranslationX(Const.DisplayWidthPixels).SetDuration(duration).Start();
        }

        private void NavigateToGd()
        {
            homeContent.Animate().TranslationX(-Const.DisplayWidthPixels).SetDuration(duration).Start();
            gcambaseContent.Animate().TranslationX(0).SetDuration(duration).Start();
        }

        private void Lang3_Click(object sender, EventArgs e)
        {
            if (langsExpanded)
                CollapseLangs();
            else
                ExpandLangs();
        }

        /// <summary>
        /// lang3 stays visible all the time; only the four options around it are shown and hidden.
        /// </summary>
        private void ExpandLangs()
        {
            lang1.Visibility = ViewStates.Visible;
            lang2.Visibility = ViewStates.Visible;
            lang4.Visibility = ViewStates.Visible;
            lang5.Visibility = ViewStates.Visible;

            langsExpanded = true;
        }

        private void CollapseLangs()
        {
            lang1.Visibility = ViewStates.Gone;
            lang2.Visibility = ViewStates.Gone;
            lang4.Visibility = ViewStates.Gone;
            lang5.Visibility = ViewStates.Gone;

            langsExpanded = false;
        }

        /// <summary>
        /// A tap on the transparent cover is the way the drawer closes from the content area.
        /// </summary>
        private void CoverFrame_Click(object sender, EventArgs e)
        {
            CoverContent(false);
            HamburgerCloseAnimate();
        }

        // hamburger && drawer

        private void InitDrawer(FrameLayout drawer)
        {
            // The drawer waits one full screen width to the left of the screen until the hamburger
            // is tapped.
            drawer.TranslationX = -Const.DisplayWidthPixels;
        }

        private void InitHamburger()
        {
            hamburgerFrame.Click += Hamburger_Click;
        }

        private void Hamburger_Click(object sender, EventArgs e)
        {
            CoverContent(true);
            HamburgerOpenAnimate();
        }

        /// <summary>
        /// Adding coverFrame while it still has a parent throws on Android. The view found by tag
        /// is removed first, so repeated opens can add the same frame again.
        /// </summary>
        private void CoverContent(bool stateCover)
        {
            if (stateCover)
            {
                View oldView = contentView.FindViewWithTag("COVER_CONTENT_TAG");

                if (oldView != null)
                    contentView.RemoveView(oldView);

                // The cover matches its parent in both directions, so it catches every tap
                // outside the drawer and closes it.
                contentView.AddView(coverFrame, new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

                return;
            }

            contentView.RemoveView(coverFrame);
        }

        /// <summary>
        /// The content shrinks to half size over 300 ms while it slides right by half the screen
        /// width over 600 ms. The drawer slides in from the left in the same 600 ms.
        /// </summary>
        private void HamburgerOpenAnimate()
        {
            mainContentFrame.Animate().ScaleY(0.5f).ScaleX(0.5f).SetDuration(300).Start();
            mainContentFrame.Animate().TranslationX(Const.DisplayWidthPixels / 2).SetDuration(600).Start();
            drawer.Animate().TranslationX(0).SetDuration(600).Start();

            isDrawerExpanded = true;
        }

        /// <summary>
        /// Moves the drawer back one screen width to the left and returns the content to full size
        /// at its original position, the reverse of the open animation.
        /// </summary>
        private void HamburgerCloseAnimate()
        {
            drawer.Animate().TranslationX(-Const.DisplayWidthPixels);
            mainContentFrame.Animate().ScaleY(1f).ScaleX(1f).SetDuration(300).Start();
            mainContentFrame.Animate().TranslationX(0).SetDuration(600).Start();

            isDrawerExpanded = false;
        }
    }
}
