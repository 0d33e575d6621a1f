/*
 * A TextView subclass that adds nothing; its constructors pass the context, and any XML
 * attributes, straight to TextView.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace GCamator.Classes.CustomViews
{
    public class PoppinsTextView : TextView
    {
        public PoppinsTextView(Context context) : base(context)
        {
        }

        public PoppinsTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
