// Stand-in for Xamarin.Essentials (served on NuGet, but off a phone its Connectivity and DeviceInfo
// throw): the device's maker, model and Android version, its network state and changes, and the
// app's package name, all from StandIn.Device.
using StandIn;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Manufacturer => Device.Current.Manufacturer;
        public static string Model => Device.Current.Model;
        public static string VersionString => Device.Current.AndroidVersion;
    }

    public static class AppInfo
    {
        public static string PackageName => ResourceTable.PackageName;
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public NetworkAccess NetworkAccess { get; }
        public ConnectivityChangedEventArgs(NetworkAccess access) { NetworkAccess = access; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Device.Current.NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;

        /// <summary>Kept by the phone, so each launch starts with none.</summary>
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add => Device.Current.ConnectivityChanged += value;
            remove => Device.Current.ConnectivityChanged -= value;
        }
    }
}
