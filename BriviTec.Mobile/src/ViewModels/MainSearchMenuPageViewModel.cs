/*
 * Offers three search entry points: medicines, top-level categories and the restricted list. Each
 * is a command that navigates to the shared search page with a fixed title and the SearchEnum that
 * tells that page which list to load and where selections lead.
 */
using System.Windows.Input;
using BriviTec.Mobile.Enums;
using BriviTec.Mobile.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BriviTec.Mobile.ViewModels
{
    public class MainSearchMenuPageViewModel : BaseNavigationViewModel
    {
        readonly IDeviceService _deviceService;

        public MainSearchMenuPageViewModel(INavigationService navigationService,
                                   IDeviceService deviceService)
            : base(navigationService)
        {
            _deviceService = deviceService;

            SearchMedicineCommand = new DelegateCommand(() => NavigateToSearchMedicinePage(SearchEnum.Medicine));
            SearchCategoryCommand = new DelegateCommand(() => NavigateToSearchMedicinePage(SearchEnum.Level1Category));
            SearchAntiMicrobialsCommand = new DelegateCommand(() => NavigateToSearchMedicinePage(SearchEnum.Restricted));
        }
                
        public ICommand SearchMedicineCommand { get; }

        public ICommand SearchCategoryCommand { get; }

        public ICommand SearchAntiMicrobialsCommand { get; }

        private void NavigateToSearchMedicinePage(SearchEnum searchEnum)
        {
            // SearchPage reads SearchEnum to choose its list and Title for its header. Without
            // SearchEnum it loads nothing, so both keys have to be present.
            var navParams = new NavigationParameters
            {
                { "Title", "Philippine National Formulary" },
                { "SearchEnum", searchEnum }
            };

            NavigationService.NavigateAsync("SearchPage", navParams);
        }
    }
}
