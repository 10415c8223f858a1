/*
 * Persists one ApiRequestResult into a set of repositories on a background task. For each category
 * level 1–5, each medication level 2–5, the restricted list and the restricted medications,
 * SaveData takes the added, updated and disabled collections from the result and passes all three
 * to the matching list repository. Contact details go to a single-item repository, and the whole
 * result then goes to a further repository. The steps run one after another inside the same task,
 * so an exception in one step stops every step after it.
 */
using System.Threading.Tasks;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using BriviTec.Mobile.Services.Interfaces;

namespace BriviTec.Mobile.Services
{
    /// <summary>
    /// Holds one repository per stored list; all of them are supplied through the constructor and,
    /// being readonly, are never replaced afterwards.
    /// </summary>
    public class DataStoreService : IDataStoreService
    {
        /// <summary>
        /// Each list repository's Save receives three collections, taken from the Added, Updated
        /// and Disabled branches of the result (or of the Restricted section for the first two).
        /// </summary>
        private readonly IBaseListRepository<RestrictedMedicationData> _medicationRepository;
        private readonly IBaseListRepository<RestrictedData> _restrictedRepository;
        private readonly IBaseListRepository<Level1Category> _level1CategoryRepository;
        private readonly IBaseListRepository<Level2Category> _level2CategoryRepository;
        private readonly IBaseListRepository<Level3Category> _level3CategoryRepository;
        private readonly IBaseListRepository<Level4Category> _level4CategoryRepository;
        private readonly IBaseListRepository<Level5Category> _level5CategoryRepository;
        private readonly IBaseListRepository<Level2Medication> _level2MedicationRepository;
        private readonly IBaseListRepository<Level3Medication> _level3MedicationRepository;
        private readonly IBaseListRepository<Level4Medication> _level4MedicationRepository;
        private readonly IBaseListRepository<Level5Medication> _level5MedicationRepository;
        /// <summary>
        /// Single-value repositories: contact details are saved as one object, and the aggregate
        /// repository receives the entire ApiRequestResult.
        /// </summary>
        private readonly IBaseRepository<ContactDetails> _contactDetailsRepository;
        private readonly IBaseRepository<ApiRequestResult> _aggregateMedRepository;


        /// <summary>
        /// Stores all thirteen injected repositories; the order of the assignments has no effect,
        /// since nothing else runs here.
        /// </summary>
        public DataStoreService(IBaseListRepository<RestrictedMedicationData> medicationRepository, IBaseListRepository<RestrictedData> restrictedRepository, 
            IBaseListRepository<Level1Category> level1CategoryRepository, IBaseListRepository<Level2Category> level2CategoryRepository, IBaseListRepository<Level3Category> level3CategoryRepository, IBaseListRepository<Level4Category> level4CategoryRepository, 
            IBaseListRepository<Level5Category> level5CategoryRepository, IBaseListRepository<Level2Medication> level2MedicationRepository, IBaseListRepository<Level3Medication> level3MedicationRepository, IBaseListRepository<Level4Medication> level4MedicationRepository, 
            IBaseListRepository<Level5Medication> level5MedicationRepository, IBaseRepository<ContactDetails> contactDetailsRepository, IBaseRepository<ApiRequestResult> aggregateMedRepository)
        {
            _level3CategoryRepository = level3CategoryRepository;
            _medicationRepository = medicationRepository;
            _restrictedRepository = restrictedRepository;
            _level3MedicationRepository = level3MedicationRepository;
            _level2CategoryRepository = level2CategoryRepository;
            _level1CategoryRepository = level1CategoryRepository;
            _level4CategoryRepository = level4CategoryRepository;
            _level5CategoryRepository = level5CategoryRepository;
            _level2MedicationRepository = level2MedicationRepository;
            _level5MedicationRepository = level5MedicationRepository;
            _contactDetailsRepository = contactDetailsRepository;
            _aggregateMedRepository = aggregateMedRepository;
            _level4MedicationRepository = level4MedicationRepository;
        }


        /// <summary>
        /// Returns at once with a task whose delegate runs every save step synchronously in the
        /// order below. An exception from any step ends the delegate and is stored in the returned
        /// task, surfacing only when the caller awaits or inspects it.
        /// </summary>
        public Task SaveData(ApiRequestResult resultData) => Task.Factory.StartNew(() =>
        {
             // Category levels 1 to 5 are saved first, then medication levels 2 to 5; no level 1
             // medication list is stored here.
             SaveLevel1Categories(resultData);

             SaveLevel2Categories(resultData);

             SaveLevel3Categories(resultData);

             SaveLevel4Categories(resultData);

             SaveLevel5Categories(resultData);

             
             SaveLevel2Medications(resultData);

             SaveLevel3Medications(resultData);

             SaveLevel4Medications(resultData);

             SaveLevel5Medications(resultData);


             // The restricted list is saved before the restricted medications; they read
             // Data.Restricted and Data.Restricted.Medication respectively.
             SaveRestrictedList(resultData);

             SaveMedications(resultData);

             SaveContactDetails(resultData);

             // Last step: the complete result, not a slice of it, is saved, and this happens only
             // if every earlier step finished without throwing.
             AggregateMedicines(resultData);
        });

        private void AggregateMedicines(ApiRequestResult resultData)
        {
            _aggregateMedRepository.Save(resultData);
        }

        private void SaveContactDetails(ApiRequestResult resultData)
        {
            // Unlike the list savers, this also null-checks resultData itself; if resultData, Data
            // or ContactDetails is null, Save receives null.
            _contactDetailsRepository.Save(resultData?.Data?.ContactDetails);
        }
        private void SaveLevel2Medications(ApiRequestResult resultData)
        {
            // A null Data, or a null Added, Updated or Disabled branch, yields null for that
            // argument rather than throwing; resultData itself must not be null, because .Data is
            // read without a null check.
            _level2MedicationRepository.Save(resultData.Data?.Added?.Level2Medications, 
                resultData.Data?.Updated?.Level2Medications, resultData.Data?.Disabled?.Level2Medications);
        }

        private void SaveLevel3Medications(ApiRequestResult resultData)
        {
            _level3MedicationRepository.Save(resultData.Data?.Added?.Level3Medications, 
                resultData.Data?.Updated?.Level3Medications, resultData.Data?.Disabled?.Level3Medications);
        }

        private void SaveLevel4Medications(ApiRequestResult resultData)
        {
            _level4MedicationRepository.Save(resultData.Data?.Added?.Level4Medications, 
                resultData.Data?.Updated?.Level4Medications, resultData.Data?.Disabled?.Level4Medications);
        }

        private void SaveLevel5Medications(ApiRequestResult resultData)
        {
            _level5MedicationRepository.Save(resultData.Data?.Added?.Level5Medications, 
                resultData.Data?.Updated?.Level5Medications, resultData.Data?.Disabled?.Level5Medications);
        }



        private void SaveLevel1Categories(ApiRequestResult  resultData)
        {
            // Same three-branch pattern as the medication savers, applied to level 1 categories; a
            // branch missing from the response is passed on as null.
            _level1CategoryRepository.Save(resultData.Data?.Added?.Level1Categories,
                resultData.Data?.Updated?.Level1Categories, resultData.Data?.Disabled?.Level1Categories);
        }

        private void SaveLevel2Categories(ApiRequestResult resultData)
        {
            _level2CategoryRepository.Save(resultData.Data?.Added?.Level2Categories,
                resultData.Data?.Updated?.Level2Categories, resultData.Data?.Disabled?.Level2Categories);
        }

        private void SaveLevel3Categories(ApiRequestResult resultData)
        {
            _level3CategoryRepository.Save(resultData.Data?.Added?.Level3Categories,
                resultData.Data?.Updated?.Level3Categories, resultData.Data?.Disabled?.Level3Categories);
        }

        private void SaveLevel4Categories(ApiRequestResult resultData)
        {
            _level4CategoryRepository.Save(resultData.Data?.Added?.Level4Categories,
                resultData.Data?.Updated?.Level4Categories, resultData.Data?.Disabled?.Level4Categories);
        }

        private void SaveLevel5Categories(ApiRequestResult resultData)
        {
            _level5CategoryRepository.Save(resultData.Data?.Added?.Level5Categories,
                resultData.Data?.Updated?.Level5Categories, resultData.Data?.Disabled?.Level5Categories);
        }

        /// <summary>
        /// Restricted medicines
        /// </summary>
        private void SaveMedications(ApiRequestResult resultData)
        {
            // Three levels of null checks: a missing Restricted or Medication section gives null
            // for all three arguments.
            _medicationRepository.Save(
                resultData.Data?.Restricted?.Medication?.Added,
                resultData.Data?.Restricted?.Medication?.Updated,
                resultData.Data?.Restricted?.Medication?.Disabled);
        }

        /// <summary>
        /// Restricted list
        /// </summary>
        private void SaveRestrictedList(ApiRequestResult resultData)
        {
            // Passes the restricted entries' own Added, Updated and Disabled lists; the nested
            // Medication lists are handled separately by SaveMedications.
            _restrictedRepository.Save(
                resultData.Data?.Restricted?.Added,
                resultData.Data?.Restricted?.Updated,
                resultData.Data?.Restricted?.Disabled);
        }



    }
}
