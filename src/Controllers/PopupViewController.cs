/*
 * Centered popup with a title, scrollable text and caller-added buttons, shown over a black cover
 * inside the activity's RootLayout with a scale-and-fade animation. All views are built once in
 * the constructor, so the context must be a SuperActivity whose RootLayout already exists; PopUp
 * and ClosePopup then attach and detach those same views. Callers usually Reset, set Title, Text
 * and buttons, then call PopUp. Setting Title or Text updates the views at once. Tapping the cover
 * closes the popup, and each completed close runs OnClosePopup.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using GCamator.Classes.Abstract;
using GCamator.Classes.CustomViews;
using System;
using System.Threading.Tasks;
using static Android.Widget.RelativeLayout;

namespace GCamator.Classes.Controllers
{
    public class PopupViewController
    {
        public Context Context;
        View view;
        ViewGroup parentView;
        RelativeLayout popupButtons;
        FrameLayout frameCover;
        LayoutParams pars;
        PoppinsTextView title;
        PoppinsTextView content;
        ScrollView scrollView;
        private string _text;
        private string _title;
        /// <summary>
        /// Reset does not clear subscribers, so every handler added runs on each later completed
        /// close.
        /// </summary>
        public event Action OnClosePopup;

        public string Text
        {
            set
            {
                _text = value;
                UpdatePopup();
            }
            get => _text;
        }
        public string Title
        {
            set
            {
                _title = value;
                UpdatePopup();
            }
            get => _title;
        }
        /// <summary>
        /// Becomes true when PopUp starts and false when ClosePopup starts, before either animation
        /// ends.
        /// </summary>
        public bool IsPopupShown { get; set; }

        DisplayMetrics metrics;
        public PopupViewController(Context context)
        {
            Context = context;
            Initializing();
        }

        void UpdatePopup()
        {
            title.Text = Title;
            content.Text = Text;
        }

        public void Reset()
        {
            Title = string.Empty;
            Text = string.Empty;
            popupButtons.RemoveAllViews();
            scrollView.ScrollTo(0, 0);
        }

        void Initializing()
        {
            metrics = new DisplayMetrics();
            (((Context as SuperActivity).WindowManager).DefaultDisplay).GetMetrics(metrics);
            // parentView is still null here, so the layout is inflated without a parent. Its
            // layout params come from pars when PopUp adds it.
            view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.popup_custom_layout, parentView, false);

            frameCover = new FrameLayout(Context);
            frameCover.LayoutParameters = new LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent);

            // Uses metrics, filled just above, to size the margins.
            InitPopupParams();

            title = view.FindViewById<PoppinsTextView>(Resource.Id.popup_title);
            content = view.FindViewById<PoppinsTextView>(Resource.Id.popup_text);
            parentView = (Context as SuperActivity).RootLayout;
            popupButtons = view.FindViewById<RelativeLayout>(Resource.Id.popup_buttons);
            scrollView = view.FindViewById<ScrollView>(Resource.Id.scroll_popup);

            frameCover.SetBackgroundColor(Color.Black);
            frameCover.Click += FrameCover_Click;
            view.Click += View_Click;
            // Starts transparent and scaled to zero, so the first PopUp animates from nothing.
            frameCover.Alpha = 0;
            view.Alpha = 0;
            view.ScaleX = 0;
            view.ScaleY = 0;
        }

        /// <summary>
        /// Attaching a handler makes the popup card clickable, so taps on it are consumed and do
        /// not reach the cover, which would close the popup.
        /// </summary>
        private void View_Click(object sender, EventArgs e)
        {

        }

        private void FrameCover_Click(object sender, EventArgs e)
        {
            ClosePopup();
        }

        void InitPopupParams()
        {
            pars = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            // 25 density-independent pixels, for example 75 px at density 3.
            int margin = (int)(metrics.Density * 25);
            pars.AddRule(LayoutRules.CenterInParent);
            pars.SetMargins(margin, margin, margin, margin);
        }

        /// <summary>
        /// Both button methods add a text button to the button row, pinned left or right, and
        /// accept a null handler. Buttons stay until Reset removes them.
        /// </summary>
        public Button AddLeftSideButton(string text, EventHandler eh)
        {
            var button = CreatePopupButton(out LayoutParams butPar);
            button.Text = text;
            if (eh != null)
                button.Click += eh;
            butPar.AddRule(LayoutRules.AlignParentLeft);

            return button;
        }

        public Button AddRightSideButton(string text, EventHandler eh)
        {
            var button = CreatePopupButton(out LayoutParams butPar);
            button.Text = text;
            if (eh != null)
                button.Click += eh;
            butPar.AddRule(LayoutRules.AlignParentRight);

            return button;
        }

        private Button CreatePopupButton(out LayoutParams butPar)
        {
            var button = new Button(Context);
            // Added first so the RelativeLayout gives it default params, which the caller then
            // edits with an alignment rule.
            popupButtons.AddView(button);
            button.SetBackgroundColor(Color.Transparent);
            button.SetTextColor(new Color(Context.GetColor(Resource.Color.colorPrimary)));
            button.TextSize = 18;
            butPar = button.LayoutParameters as LayoutParams;

            return button;
        }

        public async void PopUp()
        {
            // When already shown, waits for a full close, which also runs OnClosePopup, before
            // showing again.
            if (IsPopupShown)
                await ClosePopup();
            IsPopupShown = true;
            // Detaches both views if they are still attached, because adding a view that already
            // has a parent throws.
            if (view.Parent != null)
            {
                (view.Parent as ViewGroup).RemoveView(view);
                (frameCover.Parent as ViewGroup).RemoveView(frameCover);
            }
            // The cover is added before the popup, so the popup is drawn above it.
            parentView.AddView(frameCover);
            parentView.AddView(view, pars);
            frameCover.Animate().Alpha(0.9f).SetDuration(200).Start();
            view.Animate().ScaleX(1).ScaleY(1).Alpha(1).SetDuration(200).Start();
        }

        /// <summary>
        /// Views are removed only after the 200 ms animation, then OnClosePopup runs; a PopUp
        /// during that wait keeps them.
        /// </summary>
        public async Task ClosePopup()
        {
            // Goes false at once, so the back button passes through to the activity while the
            // close animation runs.
            IsPopupShown = false;
            frameCover.Animate().Alpha(0).SetDuration(200).Start();
            view.Animate().ScaleY(0).ScaleX(0).Alpha(0).SetDuration(200).Start();
            await Task.Delay(200);
            if (IsPopupShown)
                return;
            parentView.RemoveView(view);
            parentView.RemoveView(frameCover);
            OnClosePopup?.Invoke();
        }
    }
}
