/*
 * Merges Level4Category changes into the list cached under "Level4Categories" and saves it with a
 * 30-day expiry. Matching is by Id throughout: an add is appended only for an Id not yet cached.
 * An update overwrites Name, MedicineGenerated, CategoryName and MedicineId on the cached entry
 * and clears its IsDisabled flag. Because the cached objects are edited in place, the final Add
 * call is what persists those edits.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviTec.Mobile.Repositories
{
    public class Level4CategoryRepository : IBaseListRepository<Level4Category>
    {
        private readonly IBarrel _barrel;

        public Level4CategoryRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level4Category> added, IList<Level4Category> updated, IList<Level4Category> disabled)
        {
            var medicineSubsList = new List<Level4Category>();

            var existingMedicineSubs = _barrel.Get<IList<Level4Category>>("Level4Categories");
            if (existingMedicineSubs != null)
            {
                medicineSubsList.AddRange(existingMedicineSubs);
            }

            if (added != null)
            {
                // With cached Ids {1, 2} and added Ids {2, 3}, only the record with Id 3 is
                // appended.
                var newMedicineSub = added.Where(e => !medicineSubsList.Select(x => x.Id).Contains(e.Id));

                medicineSubsList.AddRange(newMedicineSub);
            }

            if (updated != null)
            {
                foreach (var updatedMedicineSub in updated)
                {
                    // Updates run after adds, so an update can target a record appended in this
                    // same call; an Id found nowhere is ignored.
                    var medicineSubToUpdate = medicineSubsList.FirstOrDefault(e => e.Id == updatedMedicineSub.Id);

                    if (medicineSubToUpdate != null)
                    {
                        medicineSubToUpdate.Name = updatedMedicineSub.Name;
                        medicineSubToUpdate.MedicineGenerated = updatedMedicineSub.MedicineGenerated;
                        medicineSubToUpdate.CategoryName = updatedMedicineSub.CategoryName;
                        medicineSubToUpdate.MedicineId = updatedMedicineSub.MedicineId;
                        medicineSubToUpdate.IsDisabled = false;
                    }
                }
            }
            _barrel.Add("Level4Categories", medicineSubsList, TimeSpan.FromDays(30));
        }
    }
}
