// Stand-in for the ad services (Google Mobile Ads' AdView and AdRequest, and the MarcTron AdMob
// plugin's interstitials). Nothing is fetched or shown: loads and shows are written to the host's
// log, and an interstitial is shown only once it is loaded.
using Android.Content;
using Android.Views;
using StandIn;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new();
        }
    }

    public class AdView : ViewGroup
    {
        public AdView(Context context) : base(context) { }
        public void LoadAd(AdRequest request) => Device.Current.Write("banner loaded");
    }
}

namespace Android.Gms.Ads.Interstitial
{
    public abstract class InterstitialAd { }
}

namespace MarcTron.Plugin
{
    public static class CrossMTAdmob
    {
        public static MTAdmob Current => Device.Current.Admob;
    }

    public class MTAdmob
    {
        bool loaded;

        public void LoadInterstitial(string adUnit)
        {
            loaded = true;
            Device.Current.Write("interstitial loaded: " + adUnit);
        }

        public bool IsInterstitialLoaded() => loaded;

        public void ShowInterstitial()
        {
            if (!loaded)
                return;
            loaded = false;
            Device.Current.Write("interstitial shown");
        }
    }
}
