using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace GCamator.Classes.Inheritance
{
    /// <summary>
    /// Linear layout manager whose scrolling can be switched off, as while a row changes height.
    /// </summary>
    public class SuperLinearLayoutManager : LinearLayoutManager
    {
        public bool IsScrollable { get; set; } = true;

        public SuperLinearLayoutManager(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
        }

        public override bool CanScrollVertically()
        {
            return IsScrollable && base.CanScrollVertically();
        }

        public override bool CanScrollHorizontally()
        {
            return IsScrollable && base.CanScrollHorizontally();
        }
    }
}
