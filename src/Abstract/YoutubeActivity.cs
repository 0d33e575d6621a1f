/*
 * Base activity that starts a YouTube player view, passing a key and an initialization listener
 * tied to this activity.
 */
using GCamator.Classes.Controllers;
using GCamator.Classes.Local;
using GCamator.Classes.Models;
using YouTube.Player;

namespace GCamator.Classes.Abstract
{
    public abstract class YoutubeActivity : YouTubeBaseActivity
    {
        public void InitializeYouTubePlayerView(YouTubePlayerView playerView)
        {
            playerView.Initialize("YOUR_YOUTUBE_API_KEY", new YoutubeInitializationListener(this));
        }
    }
}
