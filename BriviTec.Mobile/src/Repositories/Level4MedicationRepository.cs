/*
 * Refreshes the Level4Medication list cached under "Level4Medications". It starts from the stored
 * list, or from an empty one if nothing is stored. Entries that share a MedicineGenerated value
 * with any added or updated record are swapped out, and the list is written back for 30 days.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    internal class Level4MedicationRepository : IBaseListRepository<Level4Medication>
    {
        private readonly IBarrel _barrel;

        public Level4MedicationRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level4Medication> added, IList<Level4Medication> updated, IList<Level4Medication> disabled)
        {
            var medicines = new List<Level4Medication>();

            var existingMedicine = _barrel.Get<IList<Level4Medication>>("Level4Medications");
            if (existingMedicine != null)
            {
                medicines.AddRange(existingMedicine);
            }

            if (added != null)
            {
                // Every cached entry that matches any added MedicineGenerated is removed,
                // duplicates included, before the added records are appended as given.
                medicines.RemoveAll(e => added.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(added);
            }

            if (updated != null)
            {
                medicines.RemoveAll(e => updated.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(updated);
            }

            _barrel.Add("Level4Medications", medicines, TimeSpan.FromDays(30));
                    
        }
    }
}
