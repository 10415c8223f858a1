/*
 * Merges newly added and updated level-1 categories into the list cached under the key that
 * AggregateMedicineRepository.Save reads. It then writes the whole list back with a 30-day expiry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    public class Level1CategoryRepository : IBaseListRepository<Level1Category>
    {
        private readonly IBarrel _barrel;

        public Level1CategoryRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level1Category> added, IList<Level1Category> updated, IList<Level1Category> disabled)
        {
            var illnessCategories = new List<Level1Category>();
            var existingIllnessCategories = _barrel.Get<IList<Level1Category>>("Level1Categories");
            if (existingIllnessCategories != null) 
            {
                illnessCategories.AddRange(existingIllnessCategories);
            }

            //Add
            if (added != null)
            {
                // Categories whose Id is already cached are skipped, so re-sending an added item
                // never creates a duplicate or overwrites the cached one.
                var newAdded = added.Where(e => !illnessCategories.Select(x => x.Id).Contains(e.Id));
                illnessCategories.AddRange(newAdded);
            }
            //Update
            if (updated != null)
            {
                foreach (var updateIllnessCategory in updated)
                {
                    // Updates for ids not yet cached are dropped rather than added.
                    var targetData = illnessCategories.FirstOrDefault(e => e.Id == updateIllnessCategory.Id);
                    if (targetData != null)
                    {
                        targetData.Category = updateIllnessCategory.Category;
                        targetData.MedicineGenerated = updateIllnessCategory.MedicineGenerated;
                        // The flag is reset here; AggregateMedicineRepository later sets it from
                        // the disabled list when one is present.
                        targetData.IsDisabled = false;
                    }
                }
            }

            _barrel.Add("Level1Categories", illnessCategories, TimeSpan.FromDays(30));
        }
    }
}
