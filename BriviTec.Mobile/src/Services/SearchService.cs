/*
 * Answers search queries from lists held in a MonkeyCache barrel. Each method reads one list by
 * its cache key, drops entries flagged disabled, optionally narrows them to children of the given
 * SearchData, and maps the result to SearchData through the AutoMapper service. Category lists are
 * filtered on a parent id and sorted, while medication lists are filtered on MedicineGenerated and
 * left unsorted. A null search parameter turns the parent filter off.
 */
using System.Collections.Generic;
using System.Linq;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Services.Interfaces;
using MonkeyCache;

namespace BriviTec.Mobile.Services
{
    public class SearchService : ISearchService
    {
        private readonly IBarrel _barrel;
        private readonly IAutoMapperService _autoMapperService;


        public SearchService(IBarrel barrel, IAutoMapperService autoMapperService)
        {
            _barrel = barrel;
            _autoMapperService = autoMapperService;
        }

        /// <summary>
        /// Top level: there is no parent filter, and entries are sorted by Category rather than
        /// Name.
        /// </summary>
        public IEnumerable<SearchData> GetLevel1Categories()
        {
            var enumerable = _barrel.Get<IList<Level1Category>>("Level1Categories")
                .Where(e => !e.IsDisabled).OrderBy(e=> e.Category);
            return _autoMapperService.Map<IEnumerable<Level1Category>, IEnumerable<SearchData>> (enumerable);
        }

        /// <summary>
        /// Keeps entries whose IllnessCategoryId equals searchParam.Id; for example, Id 7 keeps
        /// only children of category 7. When searchParam is null, the second operand lets every
        /// entry pass, so all enabled level 2 categories are returned.
        /// </summary>
        public IEnumerable<SearchData> GetLevel2Categories(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level2Category>>("Level2Categories")
                .Where(e => e.IllnessCategoryId == searchParam?.Id || searchParam == null).Where(e => !e.IsDisabled).OrderBy(e=> e.Name);
            return _autoMapperService.Map<IEnumerable<Level2Category>, IEnumerable<SearchData>> (enumerable);
        }

        /// <summary>
        /// Levels 3 to 5 match on MedicineId instead of IllnessCategoryId, with the same null rule.
        /// </summary>
        public IEnumerable<SearchData> GetLevel3Categories(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level3Category>>("Level3Categories")
                .Where(e => e.MedicineId == searchParam?.Id || searchParam == null).Where(e => !e.IsDisabled).OrderBy(e=> e.Name);
            return _autoMapperService.Map<IEnumerable<Level3Category>, IEnumerable<SearchData>> (enumerable);
        }

        /// <summary>
        /// The mapped result is turned into a list so it can be tested for emptiness and extended.
        /// If no enabled level 4 entry matches, the level 3 categories for the same searchParam are
        /// returned instead. With a null searchParam, this fallback happens only when no enabled
        /// level 4 entry exists at all.
        /// </summary>
        public IEnumerable<SearchData> GetLevel4Categories(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level4Category>>("Level4Categories")
                .Where(e => e.MedicineId == searchParam?.Id || searchParam == null).Where(e => !e.IsDisabled).OrderBy(e=> e.Name);
            var returnable =  _autoMapperService.Map<IEnumerable<Level4Category>, IEnumerable<SearchData>> (enumerable).ToList();
            if (!returnable.Any())
                returnable.AddRange(GetLevel3Categories(searchParam));

            return returnable;
        }

        public IEnumerable<SearchData> GetLevel5Categories(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level5Category>>("Level5Category")
                .Where(e => e.MedicineId == searchParam?.Id || searchParam == null).Where(e => !e.IsDisabled).OrderBy(e=> e.Name);
            return _autoMapperService.Map<IEnumerable<Level5Category>, IEnumerable<SearchData>> (enumerable);
        }

        /// <summary>
        /// Medication lookups compare MedicineGenerated rather than Id and apply no sorting; a null
        /// searchParam returns every enabled entry.
        /// </summary>
        public IEnumerable<SearchData> GetLevel2Medications(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level2Medication>>("Level2Medications")
                .Where(e => e.MedicineGenerated == searchParam?.MedicineGenerated || searchParam == null).Where(e => !e.IsDisabled);
            return _autoMapperService.Map<IEnumerable<Level2Medication>, IEnumerable<SearchData>> (enumerable);
        }

        public IEnumerable<SearchData> GetLevel3Medications(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level3Medication>>("Level3Medications")
                .Where(e => e.MedicineGenerated == searchParam?.MedicineGenerated || searchParam == null).Where(e => !e.IsDisabled);
            return _autoMapperService.Map<IEnumerable<Level3Medication>, IEnumerable<SearchData>> (enumerable);
        }

        public IEnumerable<SearchData> GetLevel4Medications(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level4Medication>>("Level4Medications")
                .Where(e => e.MedicineGenerated == searchParam?.MedicineGenerated || searchParam == null).Where(e => !e.IsDisabled);
            return _autoMapperService.Map<IEnumerable<Level4Medication>, IEnumerable<SearchData>> (enumerable);
        }

        public IEnumerable<SearchData> GetLevel5Medications(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<Level5Medication>>("Level5Medications")
                .Where(e => e.MedicineGenerated == searchParam?.MedicineGenerated || searchParam == null).Where(e => !e.IsDisabled);
            return _autoMapperService.Map<IEnumerable<Level5Medication>, IEnumerable<SearchData>> (enumerable);
        }

        /// <summary>
        /// Restricted medications are read from the "medications" key and use the same
        /// MedicineGenerated filter as the level medications.
        /// </summary>
        public IEnumerable<SearchData> GetRestrictedMedications(SearchData searchParam)
        {
            var enumerable = _barrel.Get<IList<RestrictedMedicationData>>("medications")
                .Where(e => e.MedicineGenerated == searchParam?.MedicineGenerated || searchParam == null).Where(e => !e.IsDisabled);
            return _autoMapperService.Map<IEnumerable<RestrictedMedicationData>, IEnumerable<SearchData>> (enumerable);
        }

        /// <summary>
        /// Takes no parameter: returns every enabled restricted entry, sorted by name.
        /// </summary>
        public IEnumerable<SearchData> GetRestrictedList()
        {
            var enumerable = _barrel.Get<IList<RestrictedData>>("restrictedlist").Where(e => !e.IsDisabled)
                .OrderBy(e => e.Name);
            return _autoMapperService.Map<IEnumerable<RestrictedData>, IEnumerable<SearchData>> (enumerable);
        }



        /// <summary>
        /// Reads the "Medicines" key; like the other parameterless lists, it filters only on
        /// IsDisabled before sorting by name.
        /// </summary>
        public IEnumerable<SearchData> GetMedicines()
        {
            var enumerable = _barrel.Get<IList<Medicine>>("Medicines")
                .Where(e => !e.IsDisabled).OrderBy(e => e.Name);
            return _autoMapperService.Map<IEnumerable<Medicine>, IEnumerable<SearchData>> (enumerable);
        }



    }
}
