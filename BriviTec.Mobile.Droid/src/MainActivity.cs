/*
 * Boots the Android app: the launcher activity opens under a splash theme, switches to the main
 * theme, initializes Xamarin.Forms and plugins, then loads the shared App with an initializer that
 * registers Android services in the Prism container.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Prism;
using Prism.Ioc;
using ModernHttpClient;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.Droid.Services;
using Xam.Plugin.WebView.Droid;

namespace BriviTec.Mobile.Droid
{
    /// <summary>
    /// Declaring orientation and screen-size changes here stops Android from recreating the
    /// activity on rotation.
    /// </summary>
    [Activity( Label = "Philippine National Formulary"
             , Icon = "@drawable/icon"
             , Theme = "@style/SplashScreen"
             , MainLauncher = true
             , ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize )]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // The theme is swapped before base.OnCreate so the main theme, not the splash one,
            // applies when the window is built.
            InitializeMainActivity();
            base.OnCreate( bundle );

            //This should be called after MainActivity and before Forms.Init
            FormsWebViewRenderer.Initialize();

            global::Xamarin.Forms.Forms.Init( this, bundle );
            Acr.UserDialogs.UserDialogs.Init( this );
            BriviTec.Mobile.Utils.MonkeyCacheUtils.Init();
            // Runs last, so App starts only after Forms and the plugins are initialized.
            LoadApplication( new App( new AndroidInitializer() ) );
        }

        private void InitializeMainActivity()
        {
            SetTheme( Resource.Style.MainTheme );
        }
    }

    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes( IContainerRegistry container )
        {
            container.Register<ILoggerService, LoggerService>();
            // One NativeMessageHandler instance is shared by every resolve, while Register gives a
            // new LoggerService each time.
            container.RegisterInstance( new NativeMessageHandler() );
        }
    }
}
