// Stand-in for Android.Content (Context, Intent), Android.Content.Res (Resources) and
// Android.Content.PM (Permission): strings, colours and dimensions come from the app's resources,
// folders from the phone's storage folder, and a started intent is written to the host's log.
using Android.Content.PM;
using Android.Content.Res;
using Android.Hardware.Camera2;
using StandIn;

namespace Android.Content
{
    public abstract class Context
    {
        public const string CameraService = "camera", DownloadService = "download";

        public Resources Resources { get; } = new();
        public string PackageName => ResourceTable.PackageName;
        public Java.IO.File FilesDir => Folder("files");
        public Java.IO.File GetExternalFilesDir(string type) => Folder(Path.Combine("external", "files", type ?? ""));

        static Java.IO.File Folder(string path)
        {
            var full = Path.Combine(Device.Current.StorageFolder, path);
            Directory.CreateDirectory(full);
            return new Java.IO.File(full);
        }

        public string GetString(int resId) => ResourceTable.Value(resId, "string");
        public int GetColor(int id) => ResourceTable.Color(id);

        /// <summary>
        /// Other names give null here; Android serves its other system services.
        /// </summary>
        public object GetSystemService(string name) => name switch
        {
            CameraService => new CameraManager(),
            DownloadService => Device.Current.Downloads,
            _ => null,
        };

        public Permission CheckSelfPermission(string permission) =>
            Device.Current.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>From API 24, as on a phone, a file:// URI handed out in an intent throws.</summary>
        public void StartActivity(Intent intent)
        {
            // Android checks the app's target SDK and throws FileUriExposedException; here the
            // device's SdkLevel decides, the exception is InvalidOperationException, and otherwise
            // the intent is only logged.
            if (Device.Current.SdkLevel >= 24 && intent.Data?.ToString().StartsWith("file://") == true)
                throw new InvalidOperationException(intent.Data + " exposed beyond app through Intent.getData()");
            Device.Current.Write("intent: " + intent);
        }
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 0x1, NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionInstallPackage = "android.intent.action.INSTALL_PACKAGE";

        public string Action { get; }
        public Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent(string action, Net.Uri uri = null) { Action = action; Data = uri; }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            (Data, Type) = (data, type);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public override string ToString() => string.Join(" ", new[] { Action, Data?.ToString(), Type }.Where(s => s != null));
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public float GetDimension(int id) => ResourceTable.Dimension(id, Device.Current.Density);

        /// <summary>
        /// A package other than the app's gives 0 here, where Android looks it up.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) =>
            defPackage == ResourceTable.PackageName ? ResourceTable.Identifier(name, defType) : 0;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
}
