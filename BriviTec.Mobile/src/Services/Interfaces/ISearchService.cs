using BriviTec.Mobile.Models;
using System.Collections.Generic;

namespace BriviTec.Mobile.Services.Interfaces
{
    /// <summary>
    /// The services for performing searches
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Gets all of the level 1 categories
        /// </summary>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel1Categories();

        /// <summary>
        /// Gets the level 2 categories
        /// </summary>
        /// <param name="searchParam">the selected level 1 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel2Categories(SearchData searchParam);

        /// <summary>
        /// Gets the level 3 categories
        /// </summary>
        /// <param name="searchParam">the selected level 2 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel3Categories(SearchData searchParam);

        /// <summary>
        /// Gets the level 4 categories
        /// </summary>
        /// <param name="searchParam">the selected level 3 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel4Categories(SearchData searchParam);

        /// <summary>
        /// Gets the level 5 categories
        /// </summary>
        /// <param name="searchParam">the selected level 4 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel5Categories(SearchData searchParam);

        /// <summary>
        /// Gets the level 2 medications
        /// </summary>
        /// <param name="searchParam">the selected level 1 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel2Medications(SearchData searchParam);

        /// <summary>
        /// Gets the level 3 medications
        /// </summary>
        /// <param name="searchParam">the selected level 2 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel3Medications(SearchData searchParam);

        /// <summary>
        /// Gets the level 4 medications
        /// </summary>
        /// <param name="searchParam">the selected level 3 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel4Medications(SearchData searchParam);

        /// <summary>
        /// Gets the level 5 medications
        /// </summary>
        /// <param name="searchParam">the selected level 4 search data with id</param>
        /// <returns></returns>
        IEnumerable<SearchData> GetLevel5Medications(SearchData searchParam);

        /// <summary>
        /// Gets the restricted medications
        /// </summary>
        /// <returns></returns>
        IEnumerable<SearchData> GetRestrictedMedications(SearchData searchParam);

        /// <summary>
        /// Gets the restricted list
        /// </summary>
        /// <returns></returns>
        IEnumerable<SearchData> GetRestrictedList();

        /// <summary>
        /// Gets the medicines
        /// </summary>
        /// <returns></returns>
        IEnumerable<SearchData> GetMedicines();
    }
}
