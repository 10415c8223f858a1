/*
 * Merges Level5Medication changes into the list cached under "Level5Medications", matching on
 * MedicineGenerated. Cached entries that share that value with an added or updated record are
 * removed, and the incoming records are appended. The list is then stored again with a 30-day
 * expiry.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    public class Level5MedicationRepository : IBaseListRepository<Level5Medication>
    {
        private readonly IBarrel _barrel;

        public Level5MedicationRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level5Medication> added, IList<Level5Medication> updated, IList<Level5Medication> disabled)
        {
            var medicines = new List<Level5Medication>();

            var existingMedicine = _barrel.Get<IList<Level5Medication>>("Level5Medications");
            if (existingMedicine != null)
            {
                medicines.AddRange(existingMedicine);
            }

            if (added != null)
            {
                // The predicate re-scans added for each cached entry, so the cost grows with the
                // cached count times the added count.
                medicines.RemoveAll(e => added.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(added);
            }

            if (updated != null)
            {
                medicines.RemoveAll(e => updated.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(updated);
            }

            _barrel.Add("Level5Medications", medicines, TimeSpan.FromDays(30));
                    
        }
    }
}
