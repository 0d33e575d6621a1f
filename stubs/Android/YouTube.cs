// Stand-in for the YouTube Android Player API binding: the player view initialises at once and
// hands its listener a player whose cued or loaded video is written to the host's log. No video
// is played.
using Android.App;
using Android.Content;
using Android.Views;
using StandIn;

namespace YouTube.Player
{
    public abstract class YouTubeBaseActivity : Activity { }

    public enum YouTubeInitializationResult { Success, ServiceMissing, ServiceVersionUpdateRequired, NetworkError, InternalError }

    public interface IYouTubePlayerProvider { }

    public interface IYouTubePlayer
    {
        void CueVideo(string videoId);
        void LoadVideo(string videoId);
    }

    public interface IYouTubePlayerOnInitializedListener
    {
        void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored);
        void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult errorReason);
    }

    public class YouTubePlayerView : ViewGroup, IYouTubePlayerProvider
    {
        public YouTubePlayerView(Context context) : base(context) { }

        public void Initialize(string developerKey, IYouTubePlayerOnInitializedListener listener) =>
            listener.OnInitializationSuccess(this, new Player(), false);

        class Player : IYouTubePlayer
        {
            public void CueVideo(string videoId) => Device.Current.Write("video cued: " + videoId);
            public void LoadVideo(string videoId) => Device.Current.Write("video loaded: " + videoId);
        }
    }
}
