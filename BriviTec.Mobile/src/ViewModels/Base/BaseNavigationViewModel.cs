/*
 * Base class for view models that navigate. It keeps the Prism navigation service given at
 * construction so that subclasses can call it.
 */
using Prism.Navigation;

namespace BriviTec.Mobile.ViewModels.Base
{
    public class BaseNavigationViewModel : BaseViewModel
    {
        protected INavigationService NavigationService;

        public BaseNavigationViewModel(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }
    }
}
