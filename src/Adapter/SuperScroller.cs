using Android.Content;
using Android.Util;
using AndroidX.RecyclerView.Widget;

namespace GCamator.Classes.Adapter
{
    /// <summary>
    /// Smooth scroller used for maker jumps; targets end at the top of the list.
    /// </summary>
    class SuperScroller : LinearSmoothScroller
    {
        public SuperScroller(Context c) : base(c)
        {

        }

        protected override float CalculateSpeedPerPixel(DisplayMetrics displayMetrics)
        {
            //Speed of smooth scrolling when we scroll
            return base.CalculateSpeedPerPixel(displayMetrics);
        }
        /// <summary>
        /// A fixed 70 ms is returned whatever the distance, so long and short jumps take the same
        /// time.
        /// </summary>
        protected override int CalculateTimeForScrolling(int dx)
        {
            //How much time in milliseconds to scroll any pixel (not including accelreation and deceleration)
            return 70;
        }

        protected override int VerticalSnapPreference => SnapToStart;

    }
}
