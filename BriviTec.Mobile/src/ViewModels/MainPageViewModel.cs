/*
 * Backs the side menu page. Each navigation to the page rebuilds the menu list from MenuHelper,
 * and the select command closes the menu and then acts on the chosen item. Items with a navigation
 * path navigate after a short delay on the main thread. Items without a path are matched by title:
 * "Updates" runs a data sync behind a loading dialog, and "Logout" clears the authenticated flag
 * and resets navigation to the login page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BriviTec.Mobile.Helpers;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.Settings.Interfaces;
using BriviTec.Mobile.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BriviTec.Mobile.ViewModels
{
    public class MainPageViewModel : BaseNavigationViewModel
    {
        readonly IAppSettings _appSettings;
        readonly ILoggerService _loggerService;
        readonly IUserDialogs _userDialogs;
        readonly IDeviceService _deviceService;
        /// <summary>
        /// Lazy, so the sync service is built only when Updates is first chosen.
        /// </summary>
        readonly Lazy<ISyncDataService> _syncDataService;

        ObservableCollection<MenuInfo> _menuInfos;

        public MainPageViewModel(
            INavigationService navigationService,
            Lazy<ISyncDataService> syncDataService,
            IUserDialogs userDialogs,
            ILoggerService loggerService,
            IDeviceService deviceService,
            IAppSettings appSettings)
            : base(navigationService)
        {
            _syncDataService = syncDataService;
            _userDialogs = userDialogs;
            _loggerService = loggerService;
            _deviceService = deviceService;
            _appSettings = appSettings;

            Title = "Main Page";

            SelectMenuCommand = new DelegateCommand<MenuInfo>(SelectMenu);
        }

        public ICommand SelectMenuCommand { get; }

        /// <summary>
        /// Assigned from outside this class and invoked before a selection is handled; it may be
        /// null, which the call site allows for.
        /// </summary>
        public Action HideSideMenuAction { get; set; }

        public ObservableCollection<MenuInfo> MenuInfos
        {
            get => _menuInfos;
            set => SetProperty(ref _menuInfos, value);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            // A new collection is built on every navigation, so the items always match
            // MenuHelper's current list.
            MenuInfos = new ObservableCollection<MenuInfo>(MenuHelper.GetMenus());
        }

        void SelectMenu(MenuInfo selectedMenuInfo)
        {
            HideSideMenuAction?.Invoke();

            // A non-empty navigation path takes priority; the title checks below apply only to
            // items that have no path.
            if (!string.IsNullOrEmpty(selectedMenuInfo.NavigationPath))
            {
                // A background task waits 100 ms and then marshals navigation back to the main
                // thread, so the menu-hide call runs before the page changes. The method itself
                // returns immediately.
                Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(100);

                    _deviceService.BeginInvokeOnMainThread(()
                        => NavigationService.NavigateAsync(selectedMenuInfo.NavigationPath));
                });

                return;
            }

            // Titles are compared with exact, case-sensitive equality, so the spelling has to
            // match the titles MenuHelper produces.
            if (selectedMenuInfo.Title == "Updates")
            {
                UpdateData();
                return;
            }

            if (selectedMenuInfo.Title == "Logout")
            {
                // The persisted flag is cleared before navigating, so it reads false even if the
                // navigation itself fails.
                _appSettings.IsAuthenticated = false;
                // The absolute URI resets the whole stack, so the user cannot go back into the
                // menu pages after logging out.
                NavigationService.NavigateAsync("app:///BaseNavigationPage/LoginPage");
            }
        }

        /// <summary>
        /// Async void and started without being awaited from SelectMenu, so every error has to be
        /// handled inside this method.
        /// </summary>
        async void UpdateData()
        {
            // The loading dialog is hidden on both paths. Success shows a confirmation toast;
            // failure shows a generic toast, and the actual exception goes only to the logger.
            var loading = _userDialogs.Loading("Syncing please wait...");

            try
            {
                await _syncDataService.Value.Sync();

                _userDialogs.Toast("Successfully synced data!");

                loading.Hide();
            }
            catch (Exception ex)
            {
                loading.Hide();
                _userDialogs.Toast("Something went wrong, Please contact your administrator!");
                _loggerService.Error(ex.Message, ex);
            }
        }
    }
}
