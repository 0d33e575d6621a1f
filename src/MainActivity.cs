/*
 * The launcher activity. After SuperActivity's OnCreate, it inflates activity_main with no parent
 * and passes it to SetSuperContentView. It then gives that same view and the activity to a new
 * MainEventController, kept in Mec.
 */
using Android.App;
using Android.OS;
using GCamator.Classes.Abstract;
using GCamator.Classes.Controllers;

namespace GCamator
{
    /// <summary>
    /// The start: the main screen inside SuperActivity's root layout, run by MainEventController.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true)]
    public class MainActivity : SuperActivity
    {
        public MainEventController Mec { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var view = LayoutInflater.Inflate(Resource.Layout.activity_main, null, false);
            SetSuperContentView(view);

            Mec = new MainEventController();
            Mec.EventInitializing(view, this);
        }
    }
}
