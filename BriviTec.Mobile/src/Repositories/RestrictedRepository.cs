/*
 * Merges RestrictedData changes into the list cached under "restrictedlist", matched by
 * GeneratedId, and stores it for 30 days. An add is appended only for a GeneratedId not yet seen,
 * and an update copies Name onto the cached entry and enables it. A disabled record sets
 * IsDisabled on the cached entry without removing it. The three steps run in that order, so a
 * GeneratedId that appears in both updated and disabled ends up disabled.
 */
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviTec.Mobile.Repositories
{
    public class RestrictedRepository : IBaseListRepository<RestrictedData>
    {
        private readonly IBarrel _barrel;

        public RestrictedRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(IList<RestrictedData> added, IList<RestrictedData> updated, IList<RestrictedData> disabled)
        {
            var restrictedList = new List<RestrictedData>();

            var existingRestricted = _barrel.Get<IList<RestrictedData>>("restrictedlist");
            if (existingRestricted != null)
            {
                restrictedList.AddRange(existingRestricted);
            }

            if (added != null)
            {
                // An add never overwrites a cached record; only GeneratedIds absent from the cache
                // are appended.
                var newRestricted = added.Where(e => !restrictedList.Select(x => x.GeneratedId).Contains(e.GeneratedId));

                restrictedList.AddRange(newRestricted);
            }

            if (updated != null)
            {
                foreach (var updatedRestricted in updated)
                {
                    var restrictedToUpdate = restrictedList.FirstOrDefault(e => e.GeneratedId == updatedRestricted.GeneratedId);

                    if (restrictedToUpdate != null)
                    {
                        restrictedToUpdate.Name = updatedRestricted.Name;
                        restrictedToUpdate.IsDisabled = false;
                    }
                }
            }

            if (disabled != null)
            {
                foreach (var disabledRestricted in disabled)
                {
                    // Only the flag changes here: a GeneratedId that is not in the cache is
                    // ignored, and a disabled entry stays in the stored list.
                    var restrictedToUpdate = restrictedList.FirstOrDefault(e => e.GeneratedId == disabledRestricted.GeneratedId);

                    if (restrictedToUpdate != null)
                    {
                        restrictedToUpdate.IsDisabled = true;
                    }
                }
            }

            _barrel.Add("restrictedlist", restrictedList, TimeSpan.FromDays(30));
        }
    }
}
