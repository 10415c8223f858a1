/*
 * Merges Level5Category changes into a cached list and saves it with a 30-day expiry. The barrel
 * key is nameof(Level5Category), which is the string "Level5Category", so every read and write of
 * this list must use that same key. An add is kept only for an Id not already cached. An update
 * copies Name, MedicineGenerated, CategoryName and MedicineId onto the cached entry with the same
 * Id and re-enables it.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviTec.Mobile.Repositories
{
    public class Level5CategoryRepository : IBaseListRepository<Level5Category>
    {
        private readonly IBarrel _barrel;

        public Level5CategoryRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level5Category> added, IList<Level5Category> updated, IList<Level5Category> disabled)
        {
            var medicineSubsList = new List<Level5Category>();

            var existingMedicineSubs = _barrel.Get<IList<Level5Category>>(nameof(Level5Category));
            if (existingMedicineSubs != null)
            {
                medicineSubsList.AddRange(existingMedicineSubs);
            }

            if (added != null)
            {
                // Existing entries win over adds: an added record with a cached Id is discarded,
                // so changed data for that Id has to arrive through updated.
                var newMedicineSub = added.Where(e => !medicineSubsList.Select(x => x.Id).Contains(e.Id));

                medicineSubsList.AddRange(newMedicineSub);
            }

            if (updated != null)
            {
                foreach (var updatedMedicineSub in updated)
                {
                    var medicineSubToUpdate = medicineSubsList.FirstOrDefault(e => e.Id == updatedMedicineSub.Id);

                    if (medicineSubToUpdate != null)
                    {
                        medicineSubToUpdate.Name = updatedMedicineSub.Name;
                        medicineSubToUpdate.MedicineGenerated = updatedMedicineSub.MedicineGenerated;
                        medicineSubToUpdate.CategoryName = updatedMedicineSub.CategoryName;
                        medicineSubToUpdate.MedicineId = updatedMedicineSub.MedicineId;
                        // An update always re-enables the entry, even when the incoming record is
                        // itself marked disabled.
                        medicineSubToUpdate.IsDisabled = false;
                    }
                }
            }
            _barrel.Add(nameof(Level5Category), medicineSubsList, TimeSpan.FromDays(30));
        }
    }
}
