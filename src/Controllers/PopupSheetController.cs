/*
 * Bottom sheet that slides a card up from below the screen over a dimming black cover, holds a
 * title and caller content, and can be dragged by its handle. Init must run before Show, Close or
 * Title, because it builds the views once and attaches them to the given parent; later calls reuse
 * those views. Releasing a drag goes through OnTouchListener to TouchListener_TouchReleased, which
 * either closes the sheet or snaps it open. Each assignment to IsShown raises OpenEvent or
 * CloseEvent, including repeated assignments of the same value.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using GCamator.Classes.Abstract;
using System;
using System.Threading.Tasks;

namespace GCamator.Classes.Controllers
{
    public class PopupSheetController
    {
        public Context Context { get; }

        private bool _isShown;
        public bool IsShown
        {
            set
            {
                _isShown = value;
                if (_isShown)
                    OpenEvent?.Invoke();
                else
                    CloseEvent?.Invoke();
            }
            get => _isShown;
        }

        private View _content;
        private CardView pView;
        private ViewGroup parent;
        private FrameLayout frameLayout;
        private RelativeLayout contentSpace;
        private RelativeLayout dragger;
        private TextView titleView;
        private OnTouchListener touchListener;
        private float viewArea;

        /// <summary>
        /// Filled once in the constructor from the activity's display, so sizes follow the screen
        /// as it was at creation.
        /// </summary>
        private DisplayMetrics metrics = new DisplayMetrics();
        public string Title
        {
            get
            {
                return titleView.Text;
            }
            set
            {
                titleView.Text = value;
            }
        }
        public View Content
        {
            get
            {
                return _content;
            }
            // Assigning null removes the current view, if any; assigning a view adds it without
            // removing any earlier one, so set null first when replacing content.
            set
            {
                if (value == null && _content != null)
                {
                    contentSpace.RemoveView(_content);
                }
                else if (value != null)
                {
                    contentSpace.AddView(value);
                }
                _content = value;
            }
        }

        public event Action CloseEvent;
        public event Action OpenEvent;

        public PopupSheetController(Context context)
        {
            // Requires the context to be a SuperActivity.
            Context = context;
            (((Context as SuperActivity).WindowManager).DefaultDisplay).GetMetrics(metrics);
        }

        /// <summary>
        /// Builds the sheet and its cover once, puts them on parent when they are not there yet,
        /// and sets the content. viewArea, the part of the sheet shown when open, is three quarters
        /// of the screen.
        /// </summary>
        public void Init(RelativeLayout parent, View content)
        {
            if (pView == null)
            {
                pView = (CardView)LayoutInflater.FromContext(Context).Inflate(Resource.Layout.popup_sheet_layout, parent, false);
                dragger = pView.FindViewById<RelativeLayout>(Resource.Id.sheet_dragger);
                titleView = pView.FindViewById<TextView>(Resource.Id.sheet_title);
                contentSpace = pView.FindViewById<RelativeLayout>(Resource.Id.sheet_content);

                // The cover starts transparent and gone, so it neither draws nor takes taps until
                // Show.
                frameLayout = new FrameLayout(Context) { Alpha = 0, Visibility = ViewStates.Gone };
                frameLayout.SetBackgroundColor(Color.Black);
                frameLayout.Click += FrameLayout_Click;
                pView.Click += PView_Click;

                viewArea = metrics.HeightPixels * 0.75f;
                // minY is the open position, screen height minus viewArea, and height is the
                // closed position. On a 2000 px screen the sheet opens at 500 and the cover fades
                // to 0 at 2000.
                touchListener = new OnTouchListener(Context, pView, metrics.HeightPixels - viewArea, frameLayout, metrics.HeightPixels);
                touchListener.TouchReleased += TouchListener_TouchReleased;
                dragger.SetOnTouchListener(touchListener);

                // Starts fully below the screen.
                pView.TranslationY = metrics.HeightPixels;
            }

            // Views already attached to an earlier parent are not moved; views are added only when
            // they have no parent.
            this.parent = parent;
            if (frameLayout.Parent == null)
                parent.AddView(frameLayout, new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            if (pView.Parent == null)
                parent.AddView(pView);

            // Reset clears the title and removes the current content, so calling it before Init
            // with new content avoids keeping the old view.
            Content = content;
        }

        /// <summary>
        /// Closes when dragged past half of the travel span, otherwise snaps back open. Example:
        /// 2000 px screen, 800 px viewArea gives 2000 + 1200 = 3200, threshold 1600.
        /// </summary>
        private void TouchListener_TouchReleased()
        {
            var height = metrics.HeightPixels + (metrics.HeightPixels - viewArea);
            if (pView.TranslationY >= height / 2)
                Close();
            else
                Show();
        }

        /// <summary>
        /// Needs Init to have run, since touchListener is created there. The views stay attached.
        /// </summary>
        public void Dispose()
        {
            Reset();
            touchListener.TouchReleased -= TouchListener_TouchReleased;
        }

        /// <summary>
        /// Attaching a handler makes the card clickable, so taps on it are consumed and do not
        /// reach the cover behind it, which closes the sheet.
        /// </summary>
        private void PView_Click(object sender, EventArgs e)
        {

        }

        private void FrameLayout_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void Reset()
        {
            // Before Init there are no views, so there is nothing to clear.
            if (titleView == null)
                return;
            Title = string.Empty;
            Content = null;
        }

        public void Show()
        {
            frameLayout.Visibility = ViewStates.Visible;
            // Set before the animation, so OpenEvent fires as the sheet starts to rise.
            IsShown = true;
            pView.Visibility = ViewStates.Visible;
            frameLayout.Animate().Alpha(0.85f).SetDuration(300).Start();
            // Slides to the open position, screen height minus viewArea.
            pView.Animate().TranslationY(metrics.HeightPixels - viewArea).SetDuration(300).Start();
        }

        /// <summary>
        /// Views are hidden only after the 300 ms animation, matching the animation duration; a
        /// Show during that wait keeps them shown.
        /// </summary>
        public async void Close()
        {
            // CloseEvent fires at once, before the sheet slides down.
            IsShown = false;
            pView.Animate().TranslationY(metrics.HeightPixels).SetDuration(300).Start();
            frameLayout.Animate().Alpha(0).SetDuration(300).Start();
            await Task.Delay(300);
            if (IsShown)
                return;
            pView.Visibility = ViewStates.Gone;
            frameLayout.Visibility = ViewStates.Gone;
        }
    }
}
