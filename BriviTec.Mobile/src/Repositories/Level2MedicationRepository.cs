/*
 * Merges changes to Level2Medication records into the list cached under the "Level2Medications"
 * barrel key and writes the merged list back with a 30-day expiry. Entries are matched on
 * MedicineGenerated, and any incoming added or updated record replaces a cached entry that has the
 * same value.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    public class Level2MedicationRepository : IBaseListRepository<Level2Medication>
    {
        private readonly IBarrel _barrel;

        public Level2MedicationRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<Level2Medication> added, IList<Level2Medication> updated, IList<Level2Medication> disabled)
        {
            var medicines = new List<Level2Medication>();

            // A null result, when nothing is stored under the key, means the merge starts from an
            // empty list.
            var existingMedicine = _barrel.Get<IList<Level2Medication>>("Level2Medications");
            if (existingMedicine != null)
            {
                medicines.AddRange(existingMedicine);
            }

            if (added != null)
            {
                // A replaced record moves to the end of the list: cached [A(1), B(2)] plus added
                // [A'(1)] becomes [B, A'].
                medicines.RemoveAll(e => added.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(added);
            }

            if (updated != null)
            {
                medicines.RemoveAll(e => updated.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(updated);
            }            

            _barrel.Add("Level2Medications", medicines, TimeSpan.FromDays(30));
        }
    }
}
