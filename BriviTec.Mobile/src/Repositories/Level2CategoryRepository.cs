/*
 * Merges added and updated level-2 categories into the cached list that
 * AggregateMedicineRepository walks. It then writes the whole list back with a 30-day expiry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    public class Level2CategoryRepository : IBaseListRepository<Level2Category>
    {
        private readonly IBarrel _barrel;

        public Level2CategoryRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level2Category> added, IList<Level2Category> updated, IList<Level2Category> disabled)
        {
            var medicineCategories = new List<Level2Category>();
            var existingMedicineCategories = _barrel.Get<IList<Level2Category>>("Level2Categories");
            if (existingMedicineCategories != null)
            {
                medicineCategories.AddRange(existingMedicineCategories);
            }
            
            //Add
            if (added != null)
            {
                // Added categories are kept only when their Id is not already cached; an add never
                // overwrites an existing entry.
                var newAdded = added.Where(e => !medicineCategories.Select(x => x.Id).Contains(e.Id));
                medicineCategories.AddRange(newAdded);
            }
            //Update
            if (updated != null)
            {
                foreach (var updateMedicineCategory in updated)
                {
                    // Updates for ids not yet cached are dropped rather than added.
                    var targetData = medicineCategories.FirstOrDefault(e => e.Id == updateMedicineCategory.Id);
                    if (targetData != null)
                    {
                        targetData.Name = updateMedicineCategory.Name;
                        targetData.MedicineGenerated = updateMedicineCategory.MedicineGenerated;
                        // Changing the parent id moves the category under another level-1 category
                        // on the next aggregate walk, because level 2 is grouped by
                        // IllnessCategoryId.
                        targetData.IllnessCategoryId = updateMedicineCategory.IllnessCategoryId;
                        // Reset here; the aggregate walk then sets it from the parent's state and
                        // the disabled list.
                        targetData.IsDisabled = false;
                    }
                }
            }

            _barrel.Add("Level2Categories", medicineCategories, TimeSpan.FromDays(30));
        }
    }
}
