/*
 * Fills a RecyclerView with F.A.Q. rows. The adapter inflates one faq_item view per row and wraps
 * it in a FaqViewHolder, which looks up the question and answer TextViews once. On each bind the
 * holder sets their text from the Faq at that position.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GCamator.Classes.Models;
using System.Collections.Generic;

namespace GCamator.Classes.Adapter
{
    /// <summary>
    /// The F.A.Q. rows: the number and question, then the answer.
    /// </summary>
    class FaqAdapter : RecyclerView.Adapter
    {
        public Context Context { get; set; }
        public IList<Faq> Faqs { get; set; }

        public FaqAdapter(Context context, IList<Faq> faqs, RecyclerView rv)
        {
            Context = context;
            Faqs = faqs;
        }

        /// <summary>
        /// Reads Faqs on every call, so Faqs must be set and non-null before the RecyclerView asks
        /// for the count.
        /// </summary>
        public override int ItemCount => Faqs.Count;

        /// <summary>
        /// The cast expects holders made by OnCreateViewHolder below; any other holder type casts
        /// to null and the Bind call throws.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as FaqViewHolder).Bind(Faqs[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row itself; parent only
            // supplies the layout parameters.
            var view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.faq_item, parent, false);

            return new FaqViewHolder(view);
        }
    }

    class FaqViewHolder : RecyclerView.ViewHolder
    {
        TextView question;
        TextView answer;

        public FaqViewHolder(View item) : base(item)
        {
            question = item.FindViewById<TextView>(Resource.Id.faq_question);
            answer = item.FindViewById<TextView>(Resource.Id.faq_answer);
        }

        public void Bind(Faq faq)
        {
            // For example, Number 3 and question "How?" show as "3. How?".
            question.Text = faq.Number + ". " + faq.Question;
            answer.Text = faq.Answer;
        }
    }
}
