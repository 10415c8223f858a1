/*
 * Shows medication text for a chosen search result as an HTML page. On navigation it reads a
 * SearchData and a SearchEnum parameter and uses the enum to pick which cached medication list to
 * read. It keeps the entries whose MedicineGenerated matches the search result, maps them to
 * SearchData with AutoMapper and renders each match's title and description into one HTML string.
 * Cache reads and mapping run on a background task, while the HTML is built and assigned on the
 * main thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BriviTec.Mobile.Enums;
using BriviTec.Mobile.Helpers;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.ViewModels.Base;
using MonkeyCache;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BriviTec.Mobile.ViewModels
{
    public class InfoPageViewModel : BaseViewModel
    {
        private readonly IDeviceService _deviceService;
        private readonly IAutoMapperService _autoMapperService;
        private readonly IBarrel _barrel;

        public InfoPageViewModel(IBarrel barrel, IAutoMapperService autoMapperService,
            IDeviceService deviceService)
        {
            _barrel = barrel;
            _autoMapperService = autoMapperService;
            _deviceService = deviceService;
        }

        private string _htmlContent;

        public string HtmlContent
        {
            get => _htmlContent;
            set => SetProperty(ref _htmlContent, value);
        }

        private HtmlWebViewSource _htmlWebViewSource;

        public HtmlWebViewSource ViewSource
        {
            get => _htmlWebViewSource;
            set => SetProperty(ref _htmlWebViewSource, value);
        }


        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            var searchedData = parameters.GetValue<SearchData>("SearchData");
            var searchEnum = parameters.GetValue<SearchEnum>("SearchEnum");
            Title = searchedData.Title;
            SearchByType(searchEnum, searchedData);
        }

        /// <summary>
        /// Each level case names the cache key of its medication list and a filter on
        /// MedicineGenerated. An enum value with no case leaves the content unchanged.
        /// </summary>
        private void SearchByType(SearchEnum searchType, SearchData searchedData)
        {
            switch (searchType)
            {
                case SearchEnum.Level2Category:
                    ShowHtmlContentByType("Level2Medications",
                        (Level2Medication t) => t.MedicineGenerated == searchedData.MedicineGenerated);
                    break;
                case SearchEnum.Level3Category:
                    ShowHtmlContentByType("Level3Medications",
                        (Level3Medication t) => t.MedicineGenerated == searchedData.MedicineGenerated);
                    break;
                case SearchEnum.Level4Category:
                    ShowHtmlContentByType("Level4Medications",
                        (Level4Medication t) => t.MedicineGenerated == searchedData.MedicineGenerated);
                    break;
                case SearchEnum.Level5Category:
                    ShowHtmlContentByType("Level5Medications",
                        (Level5Medication t) => t.MedicineGenerated == searchedData.MedicineGenerated);
                    break;

                // For a Medicine result, the level to search is taken from the SearchData's own
                // SearchType, and the method calls itself with that value.
                case SearchEnum.Medicine:
                    SearchByType(searchedData.SearchType, searchedData);
                    break;
                case SearchEnum.Restricted:
                    GetHtmlContentMedication(searchedData);

                    break;
            }
        }

        /// <summary>
        /// T is the element type stored under barrelConstant. The predicate filters those elements
        /// before they are mapped to SearchData for display.
        /// </summary>
        private void ShowHtmlContentByType<T>(string barrelConstant, System.Func<T, bool> predicate)
        {
            Task.Factory.StartNew(() =>
            {
                // Where is deferred, so the filter runs when ToList below enumerates it, still on
                // the background task.
                var medications =
                    _barrel.Get<IList<T>>(barrelConstant).Where(predicate);

                var mappedSearchData =
                    _autoMapperService.Map<IList<T>, IList<SearchData>>(medications.ToList());

                // SetHtmlContent assigns bound properties, so it is posted to the main thread.
                _deviceService.BeginInvokeOnMainThread(() => { SetHtmlContent(mappedSearchData); });
            });
        }


        /// <summary>
        /// Does the same as ShowHtmlContentByType for restricted medications, which are read from
        /// the "medications" cache key.
        /// </summary>
        private void GetHtmlContentMedication(SearchData searchedData)
        {
            Task.Factory.StartNew(() =>
            {
                var medications =
                    _barrel.Get<IList<RestrictedMedicationData>>(
                            "medications")
                        .Where(e => e.MedicineGenerated == searchedData.MedicineGenerated);
                
                var mappedSearchData =
                    _autoMapperService.Map<IList<RestrictedMedicationData>, IList<SearchData>>(medications.ToList());

                _deviceService.BeginInvokeOnMainThread(() => { SetHtmlContent(mappedSearchData); });
            });
        }

        /// <summary>
        /// Builds a complete HTML document with one green heading and one paragraph per match, in
        /// list order. An empty list gives a page with an empty body.
        /// </summary>
        private void SetHtmlContent(IList<SearchData> mappedSearchData)
        {
            var builder = new StringBuilder();
            builder.Append("<html>");
            builder.Append("<head>");
            builder.Append("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" />");
            builder.Append(
                "<style>#container{padding-top: 23px;} body {font-family: Arial;margin: 0;background-color: white;}</style>");
            builder.Append("</head>");
            builder.Append("<body>");
            foreach (var data in mappedSearchData)
            {
                builder.Append(string.Format("<h2 style=\"color: green; \"><b> {0}</b></h2>", data.Title));
                // Replace targets the two characters backslash and n, not a newline. For example,
                // the text a\nb becomes "a b".
                builder.Append("<p>" + data.Description.Replace("\\n", " ") +
                               "</p>");
            }

            builder.Append("</body>");
            builder.Append("</html>");
            // HtmlContent is assigned first so that ViewSource is built from the same finished
            // string.
            HtmlContent = builder.ToString();
            ViewSource = new HtmlWebViewSource() {Html = HtmlContent};
        }
    }
}
