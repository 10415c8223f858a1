// Stand-in for Prism.Unity.PrismApplication (Prism.Unity.Forms 7.0): makes the container, registers
// what Prism provides, then the platform's and the app's types, then calls OnInitialized.
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var container = new UnityContainerExtension();
            Container = container;
            container.RegisterInstance(container);
            container.Register<INavigationService, PageNavigationService>();
            container.Register<IDeviceService, DeviceService>();
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            NavigationService = new PageNavigationService(container);
            OnInitialized();
        }

        public UnityContainerExtension Container { get; }

        /// <summary>
        /// Bound to the app rather than to a page.
        /// </summary>
        protected INavigationService NavigationService { get; set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
