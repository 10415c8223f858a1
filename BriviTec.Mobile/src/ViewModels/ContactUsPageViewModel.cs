/*
 * Loads cached contact details and exposes phone numbers, e-mail addresses and websites as three
 * bindable string lists. Each time the page is navigated to, a background task reads the cached
 * record. The lists are then rebuilt on the main thread, so bound views are updated from the UI
 * thread. Each list property raises change notification through SetProperty, so replacing a whole
 * collection refreshes its binding.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.ViewModels.Base;
using MonkeyCache;
using Prism.Navigation;
using Prism.Services;

namespace BriviTec.Mobile.ViewModels
{
    public class ContactUsPageViewModel : BaseViewModel
    {
        private readonly IBarrel _barrel;
        private readonly IDeviceService _deviceService;
        private ObservableCollection<string> _phoneList;

        public ContactUsPageViewModel(IBarrel barrel, IDeviceService deviceService)
        {
            _barrel = barrel;
            _deviceService = deviceService;
        }


        public ObservableCollection<string> PhoneList
        {
            get => _phoneList;
            set => SetProperty(ref _phoneList, value);
        }


        private ObservableCollection<string> _emailList;

        public ObservableCollection<string> EmailList
        {
            get => _emailList;
            set => SetProperty(ref _emailList, value);
        }

        private ObservableCollection<string> _webSiteList;

        public ObservableCollection<string> WebSiteList
        {
            get => _webSiteList;
            set => SetProperty(ref _webSiteList, value);
        }


        /// <summary>
        /// Runs on every navigation to the page, so the lists are reloaded from the cache each time
        /// rather than only once.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            // The cache read runs on a task so this method returns without waiting on storage.
            Task.Factory.StartNew(() =>
            {
                // Get returns null when nothing is cached under "contactdetails"; the lists then
                // stay as they are.
                var contactDetails = _barrel.Get<ContactDetails>("contactdetails");
                if (contactDetails == null) return;

                // The assignments are marshalled to the main thread because they raise
                // notifications that bound views handle. Each list keeps only the Content of its
                // entries, so an entry whose Content is "x" becomes the string "x".
                _deviceService.BeginInvokeOnMainThread(() =>
                {
                    PhoneList = new ObservableCollection<string>(contactDetails.Telephone.Select(e => e.Content));
                    EmailList = new ObservableCollection<string>(contactDetails.Email.Select(e => e.Content));
                    WebSiteList = new ObservableCollection<string>(contactDetails.Website.Select(e => e.Content));
                });
            });
        }
    }
}
