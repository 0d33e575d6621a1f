/*
 * Marks an item the camera list can show; ViewType selects its holder, with 1 meaning a section
 * header.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace GCamator.Classes.Interface
{
    public interface IGcamListItem
    {
        int ViewType { get; }
    }
}
