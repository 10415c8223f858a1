/*
 * Sets up the app on Prism with the Unity container. The base constructor first runs
 * RegisterTypes, which fills the container, and then OnInitialized, which loads the XAML and hands
 * over to the InitializeApp extension. Pages are registered as navigation targets, services and
 * repositories as interface-to-class mappings, and four plugin singletons as fixed instances.
 * Resolve and NavigationSvc let code outside the class reach the same container and navigation
 * service.
 */
using Acr.UserDialogs;
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories;
using BriviTec.Mobile.Repositories.Interfaces;
using BriviTec.Mobile.Services;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.Settings;
using BriviTec.Mobile.Settings.Interfaces;
using BriviTec.Mobile.Views;
using BriviTec.Mobile.Views.Base;
using MonkeyCache.SQLite;
using Plugin.DeviceInfo;
using Plugin.Settings;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Prism calls the initializer's own RegisterTypes during setup, so each platform project
        /// can add its registrations to the same container.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        /// <summary>
        /// The app's own navigation service, which PrismApplicationExtension starts from.
        /// </summary>
        public INavigationService NavigationSvc => NavigationService;

        /// <summary>
        /// Resolves from the container filled in RegisterTypes: a Register entry builds a new
        /// object on each call, a RegisterInstance entry gives back the one shared object.
        /// </summary>
        public T Resolve<T>() => Container.Resolve<T>();

        protected override void OnInitialized()
        {
            InitializeComponent();
            // By now Prism has already run RegisterTypes, so InitializeApp can resolve any type
            // registered below.
            this.InitializeApp();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // With no name given, each page is keyed by its class name, so a navigation segment
            // such as "LoginPage" resolves to that page.
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<CreateAccountPage>();
            containerRegistry.RegisterForNavigation<MainPage>();
            // Registered like the pages, so it can be used as a segment of a navigation URI.
            containerRegistry.RegisterForNavigation<BaseNavigationPage>();
            containerRegistry.RegisterForNavigation<MainSearchMenuPage>();
            containerRegistry.RegisterForNavigation<SearchPage>();
            containerRegistry.RegisterForNavigation<InfoPage>();
            containerRegistry.RegisterForNavigation<ContactUsPage>();
            containerRegistry.RegisterForNavigation<HowToUsePnfPage>();
            containerRegistry.RegisterForNavigation<HowToUsePnfInfoPage>();
            containerRegistry.RegisterForNavigation<ReferencesPage>();
            containerRegistry.RegisterForNavigation<AboutPage>();

            // Register makes these transient: each resolve, including each constructor injection,
            // builds a new instance, so instance state is not shared between consumers.
            containerRegistry.Register<IAuthenticationService, AuthenticationService>();
            containerRegistry.Register<IRegistrationService, RegistrationService>();
            containerRegistry.Register<ISyncDataService, SyncDataService>();
            containerRegistry.Register<IDataStoreService, DataStoreService>();
            containerRegistry.Register<ISearchService, SearchService>();
            containerRegistry.Register<IWebApiService, WebApiService>();
            containerRegistry.Register<IAutoMapperService, AutoMapperService>();
            containerRegistry.Register<IAppSettings, AppSettings>();

            // Consumers ask for the generic interface closed over the data type, for example
            // IBaseListRepository<Level3Category>, and get the matching repository.
            containerRegistry.Register<IBaseListRepository<RestrictedMedicationData>, MedicationRepository>();
            containerRegistry.Register<IBaseListRepository<RestrictedData>, RestrictedRepository>();
            containerRegistry.Register<IBaseListRepository<Level1Category>, Level1CategoryRepository>();
            containerRegistry.Register<IBaseListRepository<Level2Category>, Level2CategoryRepository>();
            containerRegistry.Register<IBaseListRepository<Level3Category>, Level3CategoryRepository>();
            containerRegistry.Register<IBaseListRepository<Level4Category>, Level4CategoryRepository>();
            containerRegistry.Register<IBaseListRepository<Level5Category>, Level5CategoryRepository>();
            containerRegistry.Register<IBaseListRepository<Level2Medication>, Level2MedicationRepository>();
            containerRegistry.Register<IBaseListRepository<Level3Medication>, Level3MedicationRepository>();
            containerRegistry.Register<IBaseListRepository<Level4Medication>, Level4MedicationRepository>();
            containerRegistry.Register<IBaseListRepository<Level5Medication>, Level5MedicationRepository>();
            containerRegistry.Register<IBaseRepository<ContactDetails>, ContactRepository>();
            containerRegistry.Register<IBaseRepository<ApiRequestResult>, AggregateMedicineRepository>();

            // The argument values are read once, when RegisterTypes runs, so any setup these
            // plugins need must be done before the App is constructed.
            containerRegistry.RegisterInstance(Barrel.Current);
            containerRegistry.RegisterInstance(CrossSettings.Current);
            containerRegistry.RegisterInstance(CrossDeviceInfo.Current);
            containerRegistry.RegisterInstance(UserDialogs.Instance);
        }
    }
}
