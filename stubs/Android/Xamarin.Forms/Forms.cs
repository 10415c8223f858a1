// Headless stand-in for Xamarin.Forms.Forms of Xamarin.Forms.Platform.Android: Init installs
// platform services that need no device, so Xamarin.Forms runs without drawing anything.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Installs the headless services; calling it again (a second launch in the same process)
        /// just installs fresh ones.
        /// </summary>
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResourcesProvider>();
        }
    }
}
