/*
 * Base view model that supplies change-notifying Title and IsBusy properties through Prism's
 * SetProperty. It also gives empty virtual versions of the Prism navigation and destruction
 * callbacks, so subclasses override only the callbacks they need.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace BriviTec.Mobile.ViewModels.Base
{
    public class BaseViewModel : BindableBase, INavigationAware, IDestructible
    {
        bool _isBusy = false;
        string _title;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
            return;
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            return;
        }

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
            return;
        }

        /// <summary>
        /// Prism calls this when the page is removed; the login view model overrides it to clear
        /// its validation service.
        /// </summary>
        public virtual void Destroy()
        {
            return;
        }
    }
}
