using Android.Content;
using Android.Content.PM;
using GCamator.Classes.Abstract;
using System.Linq;
using System.Threading.Tasks;

namespace GCamator.Classes.Local
{
    public class PermissionManager
    {
        public Context Context { get; }

        public PermissionManager(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// True at once when every permission is held; otherwise asks the user through the
        /// SuperActivity and gives the answer.
        /// </summary>
        public Task<bool> RequestPermissionAsync(params string[] permissions)
        {
            if (permissions.All(o => Context.CheckSelfPermission(o) == Permission.Granted))
                return Task.FromResult(true);

            return (Context as SuperActivity).GetPermissionRequestAwaiter(permissions).Task;
        }
    }
}
