/*
 * Drives one search page that is reused at every level of a drill-down. OnNavigatedTo reads the
 * SearchEnum and the title, picks which list to load, fetches it from the search service on a
 * background task, and sets it on the main thread. The full list stays unchanged, and Search
 * builds a filtered copy of it by title. Selecting an item either pushes another SearchPage one
 * category level deeper, passing the item as SearchData, or opens the info page. Levels 2 to 4
 * decide by whether the item has children, so a category branch can end at any depth up to five.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviTec.Mobile.Enums;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BriviTec.Mobile.ViewModels
{
    public class SearchPageViewModel : BaseNavigationViewModel
    {
        readonly ISearchService _searchService;
        readonly IDeviceService _deviceService;

        /// <summary>
        /// Set once per navigation and read again in SelectData, so it decides both which list was
        /// loaded and where a tapped item leads.
        /// </summary>
        SearchEnum _searchType;

        string _searchPlaceHolder;

        /// <summary>
        /// DataSearchList is what the page shows, and DataFullList is the unfiltered source that
        /// Search reads. After a load both point to the same collection until the first search
        /// replaces the shown one.
        /// </summary>
        ObservableCollection<SearchData> _dataSearchList;
        ObservableCollection<SearchData> _dataFullList;

        public SearchPageViewModel(INavigationService navigationService,
                                   IDeviceService deviceService,
                                   ISearchService searchService)
            : base(navigationService)
        {
            _deviceService = deviceService;
            _searchService = searchService;

            // The tapped item arrives as the command parameter.
            SelectDataCommand = new DelegateCommand<SearchData>(SelectData);
        }

        public ICommand SelectDataCommand { get; }

        public string SearchPlaceHolder 
        {
            get => _searchPlaceHolder;
            set => SetProperty(ref _searchPlaceHolder, value);
        }

        public ObservableCollection<SearchData> DataSearchList
        {
            get => _dataSearchList;
            set => SetProperty(ref _dataSearchList, value);
        }

        public ObservableCollection<SearchData> DataFullList
        {
            get => _dataFullList;
            set => SetProperty(ref _dataFullList, value);
        }

        /// <summary>
        /// Case-insensitive substring match on Title. For example, "amo" keeps "Amoxicillin", and
        /// an empty search text keeps every item.
        /// </summary>
        public void Search(string searchText)
        {
            // Nothing to filter until the background load has set the full list.
            if (DataFullList == null) return;
            var filteredData = DataFullList
               .Where(e => e.Title.ToLower().Contains(searchText.ToLower()));

            // A new collection is created on every call, so filtering never changes DataFullList.
            DataSearchList = new ObservableCollection<SearchData>(filteredData);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Without SearchEnum nothing is set or loaded, so whatever list is already on the page
            // stays as it is.
            if (parameters.ContainsKey("SearchEnum"))
            {
                _searchType = parameters.GetValue<SearchEnum>("SearchEnum");
                // The title comes from the previous page: a fixed title from the search menu, or
                // the tapped item's title when drilling down.
                Title = parameters.GetValue<string>("Title");
                SetDefaultValues(parameters);
            }
        }

        void SetDefaultValues(NavigationParameters parameters)
        {
            // Default placeholder for every category level; only Medicine and Restricted replace
            // it.
            SearchPlaceHolder = "Search by Category";

            // Each case starts a background load and returns at once; any SearchEnum value without
            // a case here loads nothing.
            switch (_searchType)
            {
                case SearchEnum.Level1Category:
                    SearchLevel1Category();
                    break;
                case SearchEnum.Level2Category:
                    SearchLevel2Category(parameters);
                    break;
                case SearchEnum.Level3Category:
                    SearchLevel3Category(parameters);
                    break;
                case SearchEnum.Level4Category:
                    SearchLevel4Category(parameters);
                    break;
                case SearchEnum.Level5Category:
                    SearchLevel5Category(parameters);
                    break;
                case SearchEnum.Medicine:
                    SearchPlaceHolder = "Search by Medicine";
                    SearchMedicine();
                    break;
                case SearchEnum.Restricted:
                    SearchPlaceHolder = "Search";
                    SearchRestricted();
                    break;
            }
        }

        /// <summary>
        /// Runs the service call off the UI thread, then hands the result to the main thread
        /// through the device service, because bound collections have to change on the UI thread.
        /// All the loaders below follow the same pattern.
        /// </summary>
        private void SearchMedicine()
        {
            Task.Factory.StartNew(() =>
            {                
                var mappedSearchData = _searchService.GetMedicines();

                _deviceService.BeginInvokeOnMainThread(()
                    => SetDataFullList(mappedSearchData));
            });
        }

        void SearchLevel1Category()
        {
            // Level 1 needs no parent item and loads the top of the category tree.
            Task.Factory.StartNew(() =>
            {
                var mappedSearchData = _searchService.GetLevel1Categories();

                _deviceService.BeginInvokeOnMainThread(()
                  => SetDataFullList(mappedSearchData));
            });
        }

        /// <summary>
        /// Levels 2 to 5 load the children of the SearchData item that the previous page passed
        /// through NavigateToSearch. The parameter is read before the task starts, on the calling
        /// thread.
        /// </summary>
        void SearchLevel2Category(NavigationParameters parameters)
        {
            var searchData = parameters.GetValue<SearchData>("SearchData");

            Task.Factory.StartNew(() =>
            {
                var mappedSearchData = _searchService
                    .GetLevel2Categories(searchData);
                
                _deviceService.BeginInvokeOnMainThread(()
                   => SetDataFullList(mappedSearchData));
            });
        }

        void SearchLevel3Category(NavigationParameters parameters)
        {
            var searchData = parameters.GetValue<SearchData>("SearchData");

            Task.Factory.StartNew(() =>
            {
                var mappedSearchData = _searchService
                 .GetLevel3Categories(searchData);

                _deviceService.BeginInvokeOnMainThread(()
                   => SetDataFullList(mappedSearchData));
            });
        }

        void SearchLevel4Category(NavigationParameters parameters)
        {
            var searchData = parameters.GetValue<SearchData>("SearchData");

            Task.Factory.StartNew(() =>
            {
                var mappedSearchData = _searchService
                   .GetLevel4Categories(searchData);

                _deviceService.BeginInvokeOnMainThread(()
                   => SetDataFullList(mappedSearchData));
            });
        }

        void SearchLevel5Category(NavigationParameters parameters)
        {
            var searchData = parameters.GetValue<SearchData>("SearchData");

            Task.Factory.StartNew(() =>
            {
                var mappedSearchData = _searchService
                   .GetLevel5Categories(searchData);

                _deviceService.BeginInvokeOnMainThread(()
                   => SetDataFullList(mappedSearchData));
            });
        }

        /// <summary>
        /// The restricted list is loaded whole, like the medicines, with no parent item.
        /// </summary>
        void SearchRestricted()
        {
            Task.Factory.StartNew(() =>
            {
                var mappedSearchData = _searchService.GetRestrictedList();

                _deviceService.BeginInvokeOnMainThread(()
                  => SetDataFullList(mappedSearchData));
            });
        }

        void SearchMedication(NavigationParameters parameters)
        {
            var searchData = parameters.GetValue<SearchData>("SearchData");

            Task.Factory.StartNew(() =>
            {
                var mappedSearchData = _searchService
                    .GetRestrictedMedications(searchData);
                
                _deviceService.BeginInvokeOnMainThread(()
                  => SetDataFullList(mappedSearchData));
            });
        }

        /// <summary>
        /// Both properties point to one new collection, so the page shows every item until Search
        /// is called.
        /// </summary>
        private void SetDataFullList(IEnumerable<SearchData> mappedSearchData)
        {
            DataFullList = new ObservableCollection<SearchData>(mappedSearchData);
            DataSearchList = DataFullList;
        }

        /// <summary>
        /// Level 1 always drills down, while level 5, Medicine and Restricted always open the info
        /// page. Levels 2 to 4 drill down only when IsHasChild is true; for example, a level 3 item
        /// with children opens SearchPage at level 4 with that item as SearchData.
        /// </summary>
        void SelectData(SearchData searchedData)
        {
            switch (_searchType)
            {
                case SearchEnum.Level1Category:
                    NavigateToSearch(searchedData, SearchEnum.Level2Category);
                    break;
                case SearchEnum.Level2Category:
                    if (searchedData.IsHasChild)
                    {
                        NavigateToSearch(searchedData, SearchEnum.Level3Category);
                    }
                    else
                    {
                        NavigateToInfoPage(searchedData, SearchEnum.Level2Category);
                    }
                    break;
                case SearchEnum.Level3Category:
                    if (searchedData.IsHasChild)
                    {
                        NavigateToSearch(searchedData, SearchEnum.Level4Category);
                    }
                    else
                    {
                        NavigateToInfoPage(searchedData, SearchEnum.Level3Category);
                    }
                    break;
                case SearchEnum.Level4Category:
                    if (searchedData.IsHasChild)
                    {
                        NavigateToSearch(searchedData, SearchEnum.Level5Category);
                    }
                    else
                    {
                        NavigateToInfoPage(searchedData, SearchEnum.Level4Category);
                    }
                    break;
                case SearchEnum.Level5Category:
                    NavigateToInfoPage(searchedData, SearchEnum.Level5Category);
                    break;
                case SearchEnum.Medicine:
                    NavigateToInfoPage(searchedData, SearchEnum.Medicine);
                    break;
                case SearchEnum.Restricted:
                    NavigateToInfoPage(searchedData, SearchEnum.Restricted);
                    break;
            }
        }

        /// <summary>
        /// The item's title becomes the next page's header, and SearchData lets the next page load
        /// that item's children.
        /// </summary>
        private void NavigateToSearch(SearchData searchedData, SearchEnum searchType)
        {
            var navParam = new NavigationParameters
                {
                    { "Title", searchedData.Title },
                    { "SearchData", searchedData },
                    { "SearchEnum", searchType }
                };

            // Relative navigation pushes another SearchPage on top, so going back returns to this
            // level.
            NavigationService
                .NavigateAsync("SearchPage", navParam);
        }

        /// <summary>
        /// No Title is passed; the info page receives the item and the level or list it was picked
        /// from.
        /// </summary>
        private void NavigateToInfoPage(SearchData searchedData, SearchEnum searchType)
        {
            var navParam = new NavigationParameters
                {
                    { "SearchData", searchedData },
                    { "SearchEnum", searchType }
                };

            NavigationService.NavigateAsync("InfoPage", navParam);
        }
    }
}
