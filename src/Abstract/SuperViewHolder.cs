/*
 * Abstract base for the list's view holders: it keeps the context and item view, offers logo and
 * title slots that subclasses may fill, and requires Bind to show one IGcamListItem.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GCamator.Classes.Interface;

namespace GCamator.Classes.Abstract
{
    abstract class SuperViewHolder : RecyclerView.ViewHolder
    {
        public Context Context { get; set; }
        public View ViewItem { get; set; }
        public ImageView LogoView { get; set; }
        public TextView TitleView { get; set; }

        public SuperViewHolder(Context context, View itemview) : base(itemview)
        {
            Context = context;
            ViewItem = itemview;
        }

        public abstract void Bind(IGcamListItem item);
    }
}
