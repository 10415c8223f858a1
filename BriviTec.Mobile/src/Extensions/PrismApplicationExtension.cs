using BriviTec.Mobile.Mappers;
using BriviTec.Mobile.Settings.Interfaces;
using System;

namespace BriviTec.Mobile.Extensions
{
    /// <summary>
    /// Extension for <see cref="App"/> instance initialization
    /// </summary>
    public static class PrismApplicationExtension
    {
        /// <summary>
        /// This flag sets if the mapping was initialized or not
        /// </summary>
        private static bool _isMappingInitialized;

        /// <summary>
        /// Initializes the application
        /// <remarks>This method will call the auto mapper and navigation initializers</remarks>
        /// </summary>
        /// <param name="app">current app instance</param>
        public static void InitializeApp(this App app)
        {
            // Mapping is configured before navigation so pages opened on start can already map
            // models.
            InitializeAutoMapper();
            InitializeNavigation(app);
        }

        /// <summary>
        /// Inisitalizes the auto mapper
        /// </summary>
        private static void InitializeAutoMapper()
        {
            // The flag keeps AutoMapper from being configured twice when the app is initialized
            // again in the same process.
            if (!_isMappingInitialized)
            {
                AutoMapperConfiguration.Configure();
                _isMappingInitialized = true;
            }
        }

        /// <summary>
        /// async void returns at the first await, so InitializeApp finishes before navigation does.
        /// </summary>
        private static async void InitializeNavigation(App app)
        {
            // Any failure while resolving settings or opening the main page falls through to the
            // login page.
            try
            {
                if (app.Resolve<IAppSettings>().IsAuthenticated)
                {
                    await app.NavigationSvc.NavigateAsync("app:///MainPage/BaseNavigationPage/MainSearchMenuPage");
                    return;
                }
            }
            catch { }

            // Also reached when the user is not authenticated.
            await app.NavigationSvc.NavigateAsync("LoginPage");           
        }
    }
}
