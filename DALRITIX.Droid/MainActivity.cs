/*
 * Starts the Android side in this order: the base activity and Forms, then the orientation
 * subscriptions, then App, whose constructor opens Login inside a NavigationPage. Only ZoomImage's
 * ForceLandscape turns the screen to landscape; each listed page's preventLandScape turns it back
 * to portrait.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DALRITIX.Droid
{
    /// <summary>
    /// With ScreenSize and Orientation declared, Android keeps this activity when
    /// RequestedOrientation rotates the screen, instead of recreating it and running OnCreate
    /// again.
    /// </summary>
    [Activity(Label = "DALRITIX", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Forms.Init(this, savedInstanceState);

            // MessagingCenter matches the sender's exact type, so each page that asks for an
            // orientation is subscribed to on its own.
            MessagingCenter.Subscribe<ZoomImage>(this, "ForceLandscape", sender => RequestedOrientation = ScreenOrientation.Landscape);
            MessagingCenter.Subscribe<Login>(this, "preventLandScape", sender => RequestedOrientation = ScreenOrientation.Portrait);
            MessagingCenter.Subscribe<MainPage>(this, "preventLandScape", sender => RequestedOrientation = ScreenOrientation.Portrait);
            MessagingCenter.Subscribe<ShowResult>(this, "preventLandScape", sender => RequestedOrientation = ScreenOrientation.Portrait);
            MessagingCenter.Subscribe<UploadImage>(this, "preventLandScape", sender => RequestedOrientation = ScreenOrientation.Portrait);
            MessagingCenter.Subscribe<UploadSuccessPopup>(this, "preventLandScape", sender => RequestedOrientation = ScreenOrientation.Portrait);
            MessagingCenter.Subscribe<ZoomImage>(this, "preventLandScape", sender => RequestedOrientation = ScreenOrientation.Portrait);

            // The subscriptions come first so that messages sent while App builds its first pages
            // are already heard.
            LoadApplication(new App());
        }
    }
}
