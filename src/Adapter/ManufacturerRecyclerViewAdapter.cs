/*
 * Shows one tappable text row per group key of a sorted, grouped camera list. A tap scrolls
 * another list to the matching section header. That target list is held in a static field set by
 * the adapter constructor and read by the holders at click time. When the header is absent from
 * the list currently shown, the original list is restored first and the lookup is repeated.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GCamator.Classes.Interface;
using GCamator.Classes.Models;
using System.Linq;

namespace GCamator.Classes.Adapter
{
    class ManufacturerRecyclerViewAdapter : RecyclerView.Adapter
    {
        public Context Context;
        /// <summary>
        /// A lazy sequence, so ItemCount and ElementAt enumerate it again on each call, and
        /// position n walks past n groups.
        /// </summary>
        public IOrderedEnumerable<IGrouping<string, Gcam>> mans;
        public static RecyclerView gcams;

        public ManufacturerRecyclerViewAdapter(Context context, IOrderedEnumerable<IGrouping<string, Gcam>> sortedGcams, RecyclerView gcams)
        {
            Context = context;
            mans = sortedGcams;
            ManufacturerRecyclerViewAdapter.gcams = gcams;
        }

        public override int ItemCount => mans.Count();

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as ManufacturerViewHolder).Bind(mans.ElementAt(position).Key);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.manufacturer_list_item, parent, false);

            // The layout root must be a TextView, because the holder uses it directly as its row.
            return new ManufacturerViewHolder((TextView)view);
        }
    }
    class ManufacturerViewHolder : RecyclerView.ViewHolder
    {
        TextView manufacturer;
        public ManufacturerViewHolder(TextView item) : base(item)
        {
            manufacturer = item;
            manufacturer.Click += Manufacturer_Click;
        }

        private void Manufacturer_Click(object sender, System.EventArgs e)
        {
            // Assumes the target list's adapter is a GcamsRecyclerViewAdapter.
            var adapter = ManufacturerRecyclerViewAdapter.gcams.GetAdapter() as GcamsRecyclerViewAdapter;
            var scroller = new SuperScroller(manufacturer.Context);
            var tv = sender as TextView;
            var header = GetRequestedHeader(adapter, tv.Text);
            if(header == null)
            {
                adapter = adapter.RestoreOriginalList();
                header = GetRequestedHeader(adapter, tv.Text);
            }
            // SuperScroller snaps the target to the top of the list. If the header is still not
            // found, IndexOf yields -1 as the target.
            scroller.TargetPosition = adapter.gcamHeaderComboList.IndexOf(header);
            ManufacturerRecyclerViewAdapter.gcams.GetLayoutManager().StartSmoothScroll(scroller);
        }

        private IGcamListItem GetRequestedHeader(GcamsRecyclerViewAdapter adapter, string text)
        {
            // Items that are not headers cast to null and never match, so the first header whose
            // Name equals the row text is returned.
            return adapter.gcamHeaderComboList.FirstOrDefault(o => (o as GcamsHeader)?.Name == text);
        }

        public void Bind(string val)
        {
            manufacturer.Text = val;
            manufacturer.Tag = val;
        }
    }
}
