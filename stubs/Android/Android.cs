// Stand-in for the smaller Android namespaces the app names: Android.OS, .Util, .Net, .Text(.Style),
// .Graphics, .Hardware.Camera2, .Database, .Runtime and the Android.Manifest permission names.
// Build, the display and the camera answer from StandIn.Device; KillProcess ends the app.
using StandIn;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { N = 24 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Device.Current.SdkLevel;
        }
    }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;
        /// <summary>
        /// Android kills the process with that pid; this stub ignores the pid and ends
        /// Device.Current with a message.
        /// </summary>
        public static void KillProcess(int pid) => Device.Current.End("process killed");
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public class DisplayMetrics
    {
        public int WidthPixels, HeightPixels;
        public float Density;
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new(uriString);
        public static Uri FromFile(Java.IO.File file) => new("file://" + file.AbsolutePath);
        public override string ToString() => text;
    }
}

namespace Android.Graphics
{
    public readonly record struct Color(int Argb)
    {
        public static readonly Color Black = new(unchecked((int)0xFF000000));
        public static readonly Color Red = new(unchecked((int)0xFFFF0000));
        public static readonly Color Lime = new(unchecked((int)0xFF00FF00));
        public static readonly Color Transparent = new(0);
    }
}

namespace Android.Text
{
    public enum SpanTypes { Intermediate = 0x200 }

    public class TextChangedEventArgs : EventArgs { }

    public class SpannableString
    {
        readonly string text;
        public readonly List<(object What, int Start, int End)> Spans = new();
        public SpannableString(string text) { this.text = text; }
        public void SetSpan(object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));
        public override string ToString() => text;
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan
    {
        public int ForegroundColor { get; }
        public ForegroundColorSpan(Graphics.Color color) { ForegroundColor = color.Argb; }
    }
}

namespace Android.Hardware.Camera2
{
    /// <summary>One camera, "0", whose hardware level is the device's.</summary>
    public class CameraManager
    {
        public string[] GetCameraIdList() => new[] { "0" };
        public CameraCharacteristics GetCameraCharacteristics(string cameraId) => new();
    }

    public class CameraCharacteristics
    {
        public const string InfoSupportedHardwareLevel = "android.info.supportedHardwareLevel";
        /// <summary>
        /// Only the hardware-level key gives a value, the device's CameraLevel; every other key
        /// gives null here. On Android, every key the camera reports has a value.
        /// </summary>
        public object Get(string key) => key == InfoSupportedHardwareLevel ? Device.Current.CameraLevel : null;
    }

    public enum InfoSupportedHardwareLevel { Full = 1, Level3 = 3 }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        int GetInt(int columnIndex);
        void Close();
    }
}
