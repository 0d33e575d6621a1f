// Stand-in for Android.Widget: the layouts and widgets the app's layouts and code use, with the
// state they hold (text, image, progress), and Toast, which writes to the host's log.
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using StandIn;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        /// <summary>
        /// ScrollTo does nothing in this stub, unlike Android, where it moves the scrolled content
        /// to the given position.
        /// </summary>
        public void ScrollTo(int x, int y) { }
    }

    public enum LayoutRules { AlignParentLeft = 9, AlignParentRight = 11, CenterInParent = 13 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public readonly HashSet<LayoutRules> Rules = new();
            public LayoutParams(int width, int height) : base(width, height) { }
            public void AddRule(LayoutRules verb) => Rules.Add(verb);
        }
    }

    public class TextView : View
    {
        string text = "";
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public float TextSize { get; set; } = 14;
        /// <summary>The styled text last given to SetText, until Text is set again.</summary>
        public SpannableString TextFormatted { get; private set; }

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>Setting it always raises TextChanged, as setText does.</summary>
        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                TextFormatted = null;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public void SetText(SpannableString styled, BufferType type)
        {
            Text = styled.ToString();
            TextFormatted = styled;
        }

        /// <summary>
        /// The colour is dropped in this stub, while Android draws the text in it.
        /// </summary>
        public void SetTextColor(Color color) { }

        public enum BufferType { Normal, Spannable, Editable }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        internal int ImageResource;
        public ImageView(Context context) : base(context) { }
        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ProgressBar : View
    {
        public int Progress, Max = 100;
        public bool Indeterminate;
        public ProgressBar(Context context) : base(context) { }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The context and duration are ignored in this stub, unlike Android, where the duration
        /// sets how long the toast stays on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new(text);
        public void Show() => Device.Current.Write("toast: " + text);
    }
}
