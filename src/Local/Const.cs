using System.Collections.Generic;
using System.IO;
using File = Java.IO.File;

namespace GCamator.Classes.Local
{
    /// <summary>
    /// Settings, the strings and display size filled at start, and the download locations.
    /// </summary>
    public static class Const
    {
        // Settings: the gcam database and the server the APKs are downloaded from.
        public static string ConnectionString = "Host=127.0.0.1;Port=5432;Database=gcams;Username=gcams;Password=gcams";
        public static string DownloadServerUrl = "http://127.0.0.1:8088/";

        public const string TutorialVideoId = "c2aTutorial";

        public static string AppVersionString;
        public static string AVersionPreString;
        public static string DownloadFailedString;
        public static string DownloadSuccessString;
        public static string StartDownloadString;
        public static string StopDownloadString;

        public static int DisplayHeightPixels;
        public static int DisplayWidthPixels;
        public static float DisplayDensity;

        /// <summary>
        /// The logo drawable of each maker, by its lowercase name.
        /// </summary>
        public static readonly Dictionary<string, int> LogoPath = new Dictionary<string, int>
        {
            { "samsung", Resource.Drawable.samsung },
            { "xiaomi", Resource.Drawable.xiaomi },
            { "google", Resource.Drawable.google },
            { "oneplus", Resource.Drawable.oneplus },
        };

        /// <summary>
        /// The downloaded APK, relative to the external files folder named by destination.
        /// </summary>
        public static File GetDownloadFileDestinationPath(out string destination)
        {
            destination = "GCamator";
            return new File(Path.Combine(destination, "gcam.apk"));
        }

        public static string GetDownloadUrl(int id)
        {
            return DownloadServerUrl + "gcams/" + id + ".apk";
        }
    }
}
