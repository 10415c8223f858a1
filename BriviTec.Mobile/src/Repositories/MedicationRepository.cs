/*
 * Maintains the RestrictedMedicationData list cached under the key "medications". Cached entries
 * that share a MedicineGenerated value with the added records, and then with the updated records,
 * are replaced by them. The merged list is written back with a 30-day expiry.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using MonkeyCache;
using System.Linq;

namespace BriviTec.Mobile.Repositories
{
    public class MedicationRepository : IBaseListRepository<RestrictedMedicationData>
    {
        private readonly IBarrel _barrel;

        public MedicationRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }


        public void Save(IList<RestrictedMedicationData> added, IList<RestrictedMedicationData> updated, IList<RestrictedMedicationData> disabled)
        {
            var medicines = new List<RestrictedMedicationData>();

            // When nothing is stored under the key, Get yields null and the merge begins from an
            // empty list, so the first save stores only the incoming records.
            var existingMedicine = _barrel.Get<IList<RestrictedMedicationData>>("medications");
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
                medicines.RemoveAll(e => updated.Select(x => x.MedicineGenerated).Contains(e.MedicineGenerated));
                medicines.AddRange(updated);
            }

            _barrel.Add("medications", medicines, TimeSpan.FromDays(30));
        }
    }
}
