/*
 * Merges Level3Category changes into the list cached under "Level3Categories" and stores the
 * result for 30 days. An added record is appended only when its Id is not already cached, so an
 * add never replaces an existing entry. An updated record has its fields copied onto the cached
 * entry with the same Id.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviTec.Mobile.Repositories
{
    public class Level3CategoryRepository : IBaseListRepository<Level3Category>
    {
        private readonly IBarrel _barrel;

        public Level3CategoryRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level3Category> added, IList<Level3Category> updated, IList<Level3Category> disabled)
        {
            var medicines = new List<Level3Category>();

            var existingMedicines = _barrel.Get<IList<Level3Category>>("Level3Categories");
            if (existingMedicines != null)
            {
                medicines.AddRange(existingMedicines);
            }

            if (added != null)
            {
                // An added record whose Id is already cached is skipped entirely, even if its
                // fields differ from the cached copy.
                var newMedicine = added.Where(e => !medicines.Select(x => x.Id).Contains(e.Id));

                medicines.AddRange(newMedicine);
            }

            if (updated != null)
            {
                foreach (var updatedMedicine in updated)
                {
                    // An update whose Id is not found is dropped rather than inserted; a found
                    // entry is changed in place and re-enabled.
                    var medicineToUpdate = medicines.FirstOrDefault(e => e.Id == updatedMedicine.Id);

                    if (medicineToUpdate != null)
                    {
                        medicineToUpdate.Name = updatedMedicine.Name;
                        medicineToUpdate.UpperCategoryName = updatedMedicine.UpperCategoryName;
                        medicineToUpdate.IsDisabled = false;
                    }
                }
            }
            _barrel.Add("Level3Categories", medicines, TimeSpan.FromDays(30));
        }
    }
}
