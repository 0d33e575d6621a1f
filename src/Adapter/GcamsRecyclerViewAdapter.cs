/*
 * RecyclerView adapter for a flat list that mixes section headers and camera entries, with the
 * holder chosen per position by each item's ViewType. Type 1 gets a header holder and any other
 * value gets an entry holder. The entry holder hands value display, expanding and download state
 * to a GcamViewController. It keeps the expand flag on the item, so a recycled row shows the right
 * state after Bind. The RecyclerView is kept in a static property that holders read when they are
 * built, so the adapter must be constructed before its first holders.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GCamator.Classes.Abstract;
using GCamator.Classes.Controllers;
using GCamator.Classes.Interface;
using GCamator.Classes.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GCamator.Classes.Adapter
{
    public class GcamsRecyclerViewAdapter : RecyclerView.Adapter
    {
        public Context Context { get; set; }
        /// <summary>
        /// Static, so it is shared by all adapter instances, and the most recently constructed
        /// adapter's view wins.
        /// </summary>
        public static RecyclerView RecyclerView { get; set; }
        /// <summary>
        /// Indexed directly by position. ItemCount, GetItemViewType and Bind all read this list.
        /// </summary>
        public IList<IGcamListItem> gcamHeaderComboList;

        public GcamsRecyclerViewAdapter(Context con, IList<IGcamListItem> gcams, RecyclerView rv)
        {
            Context = con;
            gcamHeaderComboList = gcams;
            RecyclerView = rv;
        }

        public override int ItemCount => gcamHeaderComboList.Count;

        /// <summary>
        /// The cast holds because OnCreateViewHolder creates only SuperViewHolder subclasses.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as SuperViewHolder).Bind(gcamHeaderComboList[position]);
        }

        public override int GetItemViewType(int position)
        {
            return gcamHeaderComboList[position].ViewType;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            SuperViewHolder holder = null;
            View view;

            // Value 1 is the header type; every other value falls through to the entry layout.
            if (viewType == 1)
            {
                view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.custom_list_item_container_view, parent, false);
                holder = new GcamsSectionViewHolder(Context, view);
            }
            else
            {
                view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.gcam_item_view, parent, false);
                holder = new GcamViewHolder(Context, view);
            }

            return holder;
        }

        class GcamViewHolder : SuperViewHolder
        {
            GcamViewController gvc;
            Gcam gItem;
            ImageView manLogo;
            ImageView expandButton;
            FrameLayout expandButtonFrame;
            TextView title, appVersion, aVersion;
            TextView downloadButton;
            ProgressBar downloadProgress;
            RelativeLayout expandedView;

            public GcamViewHolder(Context context, View itemView) : base(context, itemView)
            {

                downloadProgress = itemView.FindViewById<ProgressBar>(Resource.Id.download_progress);
                downloadButton = itemView.FindViewById<TextView>(Resource.Id.download);
                expandButton = itemView.FindViewById<ImageView>(Resource.Id.expand);
                expandButtonFrame = itemView.FindViewById<FrameLayout>(Resource.Id.expand_item_section);
                expandedView = itemView.FindViewById<RelativeLayout>(Resource.Id.expanded_space);
                manLogo = itemView.FindViewById<ImageView>(Resource.Id.gcam_logo);
                title = itemView.FindViewById<TextView>(Resource.Id.gcam_name);
                appVersion = itemView.FindViewById<TextView>(Resource.Id.apk_version);
                aVersion = itemView.FindViewById<TextView>(Resource.Id.a_version);

                // The controller is created once per holder, reused for every item bound to it,
                // and given the shared RecyclerView.
                gvc = new GcamViewController(downloadButton.Context, null);
                gvc.SetStopScrollingOnThis(RecyclerView);
                // Handlers are attached once here rather than in Bind, so rebinding does not stack
                // them. They act on whatever gItem was bound last.
                downloadButton.Click += DownloadButton_Click;
                expandButtonFrame.Click += ExpandButton_Click;
            }

            void ExpandButton_Click(object sender, EventArgs e)
            {
                // The flag is stored on the item, not the holder, so it survives recycling. Unlike
                // InitializeExpanding, this call passes true as the last argument.
                gItem.IsExpanded = !gItem.IsExpanded;
                gvc.ToggleGcamView(expandButton, expandedView, gItem.IsExpanded, true);
            }

            void DownloadButton_Click(object sender, EventArgs e)
            {
                gvc.ToggleDownload(downloadProgress, downloadButton, true, gItem);
            }

            /// <summary>
            /// async void, so the adapter does not wait for progress updates; Bind returns to the
            /// caller at the first await.
            /// </summary>
            public override async void Bind(IGcamListItem item)
            {
               
                gItem = (Gcam)item;
                gvc.SetValues(manLogo, title, appVersion, aVersion, gItem);
                gvc.ChangeDownloadProgressState(downloadProgress, downloadButton, gItem);
                InitializeExpanding(gItem);
                if (gItem.IsDownloadStarted)
                {
                    await gvc.StartUpdatingProgress(downloadProgress, gItem);
                }
            }

            private void InitializeExpanding(Gcam gItem)
            {
                // Redraws the row from the stored expand flag when an item is bound.
                gvc.ToggleGcamView(expandButton, expandedView, gItem.IsExpanded);
            }
        }
        class GcamsSectionViewHolder : SuperViewHolder
        {
            public GcamsSectionViewHolder(Context context, View itemView) : base(context, itemView)
            {
                LogoView = itemView.FindViewById<ImageView>(Resource.Id.header_logo);
                TitleView = itemView.FindViewById<TextView>(Resource.Id.header_title);
            }

            public override void Bind(IGcamListItem item)
            {
                var header = (GcamsHeader)item;

                // Looks up a drawable named after the header in lower case, for example "Name"
                // looks for "name". GetIdentifier returns 0 when no such drawable exists.
                int res = Context.Resources.GetIdentifier(header.Name.ToLower(), "drawable", Context.PackageName);

                LogoView.SetImageResource(res);
                TitleView.Text = header.Name.ToUpper();
            }
        }
        /// <summary>
        /// Asks the main activity's search controller to reset the search and returns the adapter
        /// it hands back. Context must be a MainActivity.
        /// </summary>
        internal GcamsRecyclerViewAdapter RestoreOriginalList()
        {
            return (Context as MainActivity).Mec.ResetSearchBar();
        }
    }

}
