// Stand-in for the phone: its screen, maker and model, Android version, network, first camera,
// storage and granted permissions, and the launcher that starts the app's MainLauncher activity.
// The console (stubs/Device) and the tests drive the app through it, and read what it shows and
// what it did (the host's log).
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MarcTron.Plugin;
using System.Reflection;
using System.Text;
using Xamarin.Essentials;

namespace StandIn
{
    public class Device : IDisposable
    {
        public static Device Current { get; private set; }

        public int WidthPixels = 1080, HeightPixels = 2160;
        public float Density = 2.5f;
        public string Manufacturer = Setting("DEVICE_MANUFACTURER", "samsung");
        public string Model = Setting("DEVICE_MODEL", "Galaxy S10");
        public string AndroidVersion = Setting("DEVICE_ANDROID", "11");
        public int SdkLevel = 30;
        public bool NetworkOn = Setting("DEVICE_NETWORK", "on") != "off";
        public int CameraLevel = int.Parse(Setting("DEVICE_CAMERA_LEVEL", "1"));
        public string StorageFolder = Path.Combine(Path.GetTempPath(), "standin-phone-" + Guid.NewGuid().ToString("N"));
        public readonly HashSet<string> Granted = new();

        public Loop Loop { get; } = new();
        public Activity Activity { get; private set; }
        public bool Ended { get; private set; }
        /// <summary>Raised on the loop when the app ends (KillProcess, or Finish).</summary>
        public event Action<string> OnEnded;

        internal readonly DownloadManager Downloads = new();
        /// <summary>Download cursors the app has not closed.</summary>
        public int OpenCursors => Downloads.OpenCursors;
        internal readonly MTAdmob Admob = new();
        internal EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        readonly List<string> log = new();
        int logRead;
        readonly List<View> lastScreen = new();
        (Activity Activity, string[] Permissions, int Code)? question;

        public Device()
        {
            Loop.Crashed += e => Write("crash: " + e);
        }

        static string Setting(string name, string fallback) =>
            Environment.GetEnvironmentVariable(name) is { Length: > 0 } v ? v : fallback;

        /// <summary>Creates the app's [Activity(MainLauncher = true)] class and calls its OnCreate(null) on the loop.</summary>
        public void Launch()
        {
            Current = this;
            var type = MainLauncher();
            ResourceTable.Load(type.Assembly);
            Loop.Send(() =>
            {
                Activity = (Activity)Activator.CreateInstance(type);
                Activity.Create();
            });
        }

        static Type MainLauncher()
        {
            var host = typeof(Device).Assembly.GetName().Name;
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try { assembly = Assembly.Load(AssemblyName.GetAssemblyName(file)); }
                catch (BadImageFormatException) { continue; }
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == host))
                    continue;
                var type = assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (type != null)
                    return type;
            }
            throw new InvalidOperationException("no [Activity(MainLauncher = true)] class next to " + host);
        }

        public void RunFor(int ms) => Thread.Sleep(ms);

        /// <summary>Checks the condition on the loop until it holds; false when the time is up.</summary>
        public bool RunUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!Loop.Call(condition))
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(25);
            }
            return true;
        }

        /// <summary>Clicks the n-th touchable view whose id name, text or string Tag is what, or @K, line K of the last Screen(), or what covers it.</summary>
        public void Tap(string what, int n = 0) => Loop.Send(() =>
        {
            var view = Top(Find(what, n));
            if (!view.Enabled)
                throw new InvalidOperationException(what + " is not enabled");
            view.PerformClick();
        });

        public void Type(string idName, string text) => Loop.Send(() =>
        {
            if (Find(idName, 0) is not TextView view || !view.Enabled)
                throw new InvalidOperationException(idName + " takes no text now");
            view.Text = text;
        });

        /// <summary>Touch down on the view, ten moves down by dy in all, and up.</summary>
        public void Drag(string idName, float dy) => Loop.Send(() =>
        {
            var view = Find(idName, 0);
            float y = HeightPixels / 2f;
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, y, 0));
            for (int i = 1; i <= 10; i++)
                view.DispatchTouchEvent(MotionEvent.Obtain(0, i, MotionEventActions.Move, 0, y + dy * i / 10, 0));
            view.DispatchTouchEvent(MotionEvent.Obtain(0, 11, MotionEventActions.Up, 0, y + dy, 0));
        });

        public void Back() => Loop.Send(() => Activity.OnBackPressed());

        public void SetNetwork(bool on) => Loop.Send(() =>
        {
            NetworkOn = on;
            Write("network " + (on ? "on" : "off"));
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(Connectivity.NetworkAccess));
        });

        /// <summary>The user's answer to the open permission question.</summary>
        public void AnswerPermissions(bool allow) => Loop.Send(() =>
        {
            var (activity, permissions, code) = question ?? throw new InvalidOperationException("no permission question is open");
            question = null;
            if (allow)
                Granted.UnionWith(permissions);
            Write("permissions " + (allow ? "allowed" : "denied"));
            activity.OnRequestPermissionsResult(code, permissions,
                permissions.Select(_ => allow ? Permission.Granted : Permission.Denied).ToArray());
        });

        internal void Ask(Activity activity, string[] permissions, int code)
        {
            question = (activity, permissions, code);
            Write("permission question: " + string.Join(", ", permissions));
        }

        /// <summary>One numbered line per shown view, two spaces a depth.</summary>
        public string Screen() => Loop.Call(() =>
        {
            var text = new StringBuilder();
            lastScreen.Clear();
            if (Activity?.Content != null)
                Walk(Activity.Content, 0, text);
            return text.ToString();
        });

        void Walk(View view, int depth, StringBuilder text)
        {
            if (!Shown(view, false))
                return;
            lastScreen.Add(view);
            text.Append($"{lastScreen.Count,3} ").Append(' ', depth * 2).Append(view.GetType().Name);
            if (view.Id != 0)
                text.Append(" #").Append(ResourceTable.Name(view.Id));
            if (view is TextView t)
                text.Append(" \"").Append(t.Text).Append('"');
            if (view is ImageView i && ResourceTable.Name(i.ImageResource) is string drawable)
                text.Append(" [").Append(drawable).Append(']');
            if (view is ProgressBar p)
                text.Append($" {p.Progress}/{p.Max}");
            text.AppendLine();
            foreach (var child in Children(view))
                Walk(child, depth + 1, text);
        }

        static IEnumerable<View> Children(View view) => view switch
        {
            RecyclerView r => r.Children.Skip(r.FirstShown),
            ViewGroup g => g.Children,
            _ => Enumerable.Empty<View>(),
        };

        /// <summary>Not shown: not Visible, a scale of 0, moved a whole screen away, or (unless it is for touch) an alpha of 0.</summary>
        bool Shown(View v, bool forTouch) =>
            v.Visibility == ViewStates.Visible && (forTouch || v.Alpha != 0) && v.ScaleX != 0 && v.ScaleY != 0
            && Math.Abs(v.TranslationX) < WidthPixels && Math.Abs(v.TranslationY) < HeightPixels;

        IEnumerable<View> Touchable(View view) =>
            Shown(view, true) ? Children(view).SelectMany(Touchable).Prepend(view) : Enumerable.Empty<View>();

        /// <summary>
        /// What a touch on the view reaches: the last view drawn after it or after a parent of it that
        /// fills its own parent, unmoved, and takes clicks. No layout is done, so no other view is known
        /// to cover it.
        /// </summary>
        View Top(View view)
        {
            var top = view;
            for (var v = view; v.Parent is ViewGroup g; v = g)
                top = g.Children.SkipWhile(c => c != v).Skip(1).LastOrDefault(Covers) ?? top;
            return top;
        }

        bool Covers(View v) => Shown(v, true) && v.Clickable && v.TranslationX == 0 && v.TranslationY == 0
            && v.LayoutParameters is { Width: ViewGroup.LayoutParams.MatchParent, Height: ViewGroup.LayoutParams.MatchParent };

        View Find(string what, int n)
        {
            if (what.StartsWith('@'))
                return lastScreen.ElementAtOrDefault(int.Parse(what[1..]) - 1) ?? throw new InvalidOperationException("no line " + what);
            return Touchable(Activity.Content)
                .Where(v => (v.Id != 0 && ResourceTable.Name(v.Id) == what) || (v as TextView)?.Text == what || v.Tag as string == what)
                .ElementAtOrDefault(n) ?? throw new InvalidOperationException($"no shown view {what} ({n})");
        }

        internal void Write(string line)
        {
            lock (log)
                log.Add(line);
        }

        /// <summary>The host's log: toasts, intents, permission questions, ads, videos, crashes, the end.</summary>
        public string[] Log
        {
            get { lock (log) return log.ToArray(); }
        }

        /// <summary>The log lines written since the last call.</summary>
        public string[] NewLog()
        {
            lock (log)
            {
                var lines = log.Skip(logRead).ToArray();
                logRead = log.Count;
                return lines;
            }
        }

        internal void End(string how)
        {
            Ended = true;
            Write(how);
            OnEnded?.Invoke(how);
        }

        public void Dispose() => Loop.Stop();
    }
}
