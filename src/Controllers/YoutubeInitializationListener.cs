/*
 * Handles the YouTube player's start. On success it cues the tutorial video, unless the player was
 * restored. On failure it shows the error reason as a long toast in the activity given at
 * construction.
 */
using Android.Widget;
using GCamator.Classes.Abstract;
using GCamator.Classes.Local;
using YouTube.Player;

namespace GCamator.Classes.Controllers
{
    /// <summary>
    /// Cues the Camera2 tutorial once the player is ready; a failure is shown as a toast.
    /// </summary>
    public class YoutubeInitializationListener : Java.Lang.Object, IYouTubePlayerOnInitializedListener
    {
        public YoutubeActivity Activity { get; }

        public YoutubeInitializationListener(YoutubeActivity activity)
        {
            Activity = activity;
        }

        public void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored)
        {
            // Only a fresh player gets the tutorial cued. A restored one is left untouched.
            if (!wasRestored)
                player.CueVideo(Const.TutorialVideoId);
        }

        public void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult errorReason)
        {
            // The stored activity serves as the toast's context.
            Toast.MakeText(Activity, errorReason.ToString(), ToastLength.Long).Show();
        }
    }
}
