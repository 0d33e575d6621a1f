// Stand-in for the AndroidX libraries the app names: CardView, CoordinatorLayout, RecyclerView
// with its adapter, holders, layout managers and smooth scroller, and the FileProvider. The
// RecyclerView makes and binds one holder per item; a smooth scroll makes its target the first
// row shown.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using StandIn;

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>content://AUTHORITY/NAME for an authority the manifest declares.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!ResourceTable.Authorities.Contains(authority))
                throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            return Android.Net.Uri.Parse($"content://{authority}/{file.Name}");
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        LayoutManager layoutManager;
        internal int FirstShown;

        public RecyclerView(Context context) : base(context) { }

        /// <summary>
        /// Creates and binds a holder for every item at once and never recycles any. AndroidX binds
        /// only the rows in view and reuses holders.
        /// </summary>
        public void SetAdapter(Adapter value)
        {
            adapter = value;
            FirstShown = 0;
            RemoveAllViews();
            for (int i = 0; i < value.ItemCount; i++)
            {
                var holder = value.OnCreateViewHolder(this, value.GetItemViewType(i));
                value.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        public Adapter GetAdapter() => adapter;

        public void SetLayoutManager(LayoutManager value)
        {
            layoutManager = value;
            value.RecyclerView = this;
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public virtual int GetItemViewType(int position) => 0;
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            public View ItemView { get; }
            protected ViewHolder(View itemView) { ItemView = itemView; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;

            /// <summary>
            /// Sets the first shown row to the target at once, with no animation and none of the
            /// scroller's timing. AndroidX scrolls there over time.
            /// </summary>
            public void StartSmoothScroll(SmoothScroller scroller)
            {
                if (scroller.TargetPosition >= 0)
                    RecyclerView.FirstShown = scroller.TargetPosition;
            }
        }

        public abstract class SmoothScroller : Java.Lang.Object
        {
            public int TargetPosition { get; set; } = -1;
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;
        public int Orientation { get; }
        /// <summary>
        /// reverseLayout is ignored in this stub.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
        public virtual bool CanScrollHorizontally() => Orientation == Horizontal;
        public virtual bool CanScrollVertically() => Orientation == Vertical;
    }

    public class LinearSmoothScroller : RecyclerView.SmoothScroller
    {
        public const int SnapToStart = -1, SnapToAny = 0;
        public LinearSmoothScroller(Context context) { }
        protected virtual float CalculateSpeedPerPixel(DisplayMetrics displayMetrics) => 25f / (160 * displayMetrics.Density);
        protected virtual int CalculateTimeForScrolling(int dx) => (int)Math.Ceiling(Math.Abs(dx) * 25f / 160);
        protected virtual int VerticalSnapPreference => SnapToAny;
    }
}
