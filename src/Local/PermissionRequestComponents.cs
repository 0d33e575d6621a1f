using System.Threading.Tasks;

namespace GCamator.Classes.Local
{
    /// <summary>
    /// The open permission request: its code and the awaiter its result completes.
    /// </summary>
    public class PermissionRequestComponents
    {
        public int RequestCode { get; set; }
        public TaskCompletionSource<bool> RequestPermissionAwaiter { get; set; }
    }
}
