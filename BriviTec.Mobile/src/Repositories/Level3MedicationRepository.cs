/*
 * Keeps the "Level3Medications" cache entry in step with incoming changes. The cached list is
 * loaded, and every entry whose MedicineGenerated matches an added or updated record is removed.
 * The incoming records are then appended, and the whole list is stored again with a 30-day expiry.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    public class Level3MedicationRepository : IBaseListRepository<Level3Medication>
    {
        private readonly IBarrel _barrel;

        public Level3MedicationRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level3Medication> added, IList<Level3Medication> updated, IList<Level3Medication> disabled)
        {
            var medicines = new List<Level3Medication>();

            var existingMedicine = _barrel.Get<IList<Level3Medication>>("Level3Medications");
            if (existingMedicine != null)
            {
                medicines.AddRange(existingMedicine);
            }

            if (added != null)
            {
                medicines.RemoveAll(e => added.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(added);
            }

            if (updated != null)
            {
                // Updates run after adds, so a record that appears in both inputs ends up as the
                // version from updated.
                medicines.RemoveAll(e => updated.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(updated);
            }

            _barrel.Add("Level3Medications", medicines, TimeSpan.FromDays(30));
            
        }
    }
}
