// Stand-in for Android.Views: the view tree (View, ViewGroup), its layout params, touch events,
// the property animator, the layout inflater that reads the app's layout files, and the window's
// display metrics. No drawing: StandIn.Device.Screen() lists what would be shown.
using Android.Content;
using Android.Graphics;
using Android.Util;
using StandIn;
using System.Xml.Linq;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        public Context Context { get; }
        public int Id;
        public ViewStates Visibility = ViewStates.Visible;
        public float Alpha = 1, ScaleX = 1, ScaleY = 1, TranslationX, TranslationY, Rotation, RotationX;
        public object Tag;
        public bool Enabled = true;
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public event EventHandler Click;
        IOnTouchListener touchListener;
        ViewPropertyAnimator animator;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        /// <summary>
        /// Only an attached Click handler makes a view clickable here; Android also counts the
        /// clickable attribute and SetClickable.
        /// </summary>
        internal bool Clickable => Click != null;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;
        /// <summary>
        /// Only the touch listener sees the event here: there is no OnTouchEvent fallback, and a
        /// ViewGroup passes nothing to its children as Android's would.
        /// </summary>
        public bool DispatchTouchEvent(MotionEvent e) => touchListener?.OnTouch(this, e) ?? false;
        /// <summary>
        /// Does nothing here; Android sets the view's background.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
        public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);

        public T FindViewById<T>(int id) where T : View => (T)Find(v => v.Id == id);
        public View FindViewWithTag(object tag) => Find(v => Equals(v.Tag, tag));
        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new();
        public IReadOnlyList<View> Children => children;

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) => AddView(child, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public void AddView(View child, LayoutParams parameters)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = parameters;
            child.Parent = this;
            children.Add(child);
        }

        public void RemoveView(View child)
        {
            if (children.Remove(child))
                child.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new(LayoutParams.WrapContent, LayoutParams.WrapContent);

        internal override View Find(Func<View, bool> match) =>
            base.Find(match) ?? children.Select(c => c.Find(match)).FirstOrDefault(v => v != null);

        public class LayoutParams
        {
            public const int MatchParent = -1, WrapContent = -2;
            public int Width, Height;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public int LeftMargin, TopMargin, RightMargin, BottomMargin;
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public void SetMargins(int left, int top, int right, int bottom) =>
                (LeftMargin, TopMargin, RightMargin, BottomMargin) = (left, top, right, bottom);
        }
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public class MotionEvent
    {
        public MotionEventActions Action { get; }
        public float RawY { get; }
        MotionEvent(MotionEventActions action, float rawY) { Action = action; RawY = rawY; }

        /// <summary>
        /// Only action and y survive, stored as RawY; Android keeps x, times and meta state and
        /// gives RawY in screen coordinates.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new(action, y);
    }

    /// <summary>Sets each end value at once, as the frame after the call would; the duration is kept, not waited.</summary>
    public class ViewPropertyAnimator
    {
        readonly View view;
        public long Duration { get; private set; } = 300;
        internal ViewPropertyAnimator(View view) { this.view = view; }

        ViewPropertyAnimator Set(Action set) { set(); return this; }
        public ViewPropertyAnimator Alpha(float v) => Set(() => view.Alpha = v);
        public ViewPropertyAnimator ScaleX(float v) => Set(() => view.ScaleX = v);
        public ViewPropertyAnimator ScaleY(float v) => Set(() => view.ScaleY = v);
        public ViewPropertyAnimator TranslationX(float v) => Set(() => view.TranslationX = v);
        public ViewPropertyAnimator TranslationY(float v) => Set(() => view.TranslationY = v);
        public ViewPropertyAnimator TranslationYBy(float v) => Set(() => view.TranslationY += v);
        public ViewPropertyAnimator Rotation(float v) => Set(() => view.Rotation = v);
        public ViewPropertyAnimator RotationX(float v) => Set(() => view.RotationX = v);
        public ViewPropertyAnimator RotationXBy(float v) => Set(() => view.RotationX += v);
        public ViewPropertyAnimator SetDuration(long ms) { Duration = ms; return this; }
        public void Start() { }
    }

    /// <summary>Makes views from src/Resources/layout/NAME.xml in the output folder.</summary>
    public class LayoutInflater
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater FromContext(Context context) => new(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Make(XDocument.Load(ResourceTable.LayoutFile(resource)).Root);
            if (root != null && attachToRoot)
                root.AddView(view);
            return view;
        }

        /// <summary>
        /// Only id, text, src, visibility, enabled, scaleX and scaleY are read here; Android also
        /// applies layout_width and layout_height, which here never reach LayoutParams, so AddView
        /// gives wrap-content defaults.
        /// </summary>
        View Make(XElement e)
        {
            var type = ResourceTable.ViewType(e.Name.LocalName);
            var view = (View)(type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) is { } withAttrs
                ? withAttrs.Invoke(new object[] { context, null })
                : Activator.CreateInstance(type, context));
            string Attr(string name) => (string)e.Attribute(ResourceTable.AndroidNs + name);
            if (Attr("id") is string id)
                view.Id = ResourceTable.Identifier(id[(id.IndexOf('/') + 1)..], "id");
            // A text attribute on a view that is not a TextView throws InvalidCastException here;
            // Android ignores attributes a view does not use.
            if (Attr("text") is string text)
                ((Widget.TextView)view).Text = ResourceTable.Text(text);
            if (Attr("src") is string src)
                ((Widget.ImageView)view).SetImageResource(ResourceTable.Identifier(src[(src.IndexOf('/') + 1)..], "drawable"));
            if (Attr("visibility") is string visibility)
                view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            if (Attr("enabled") is string enabled)
                view.Enabled = bool.Parse(enabled);
            if (Attr("scaleX") is string scaleX)
                view.ScaleX = float.Parse(scaleX, System.Globalization.CultureInfo.InvariantCulture);
            if (Attr("scaleY") is string scaleY)
                view.ScaleY = float.Parse(scaleY, System.Globalization.CultureInfo.InvariantCulture);
            foreach (var child in e.Elements())
                ((ViewGroup)view).AddView(Make(child));
            return view;
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display
    {
        /// <summary>
        /// Only these three fields are filled here, unlike Android.
        /// </summary>
        public void GetMetrics(DisplayMetrics metrics)
        {
            metrics.WidthPixels = Device.Current.WidthPixels;
            metrics.HeightPixels = Device.Current.HeightPixels;
            metrics.Density = Device.Current.Density;
        }
    }
}
