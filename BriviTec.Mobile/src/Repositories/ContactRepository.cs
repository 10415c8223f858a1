/*
 * Stores the given contact details in the barrel under a fixed key with a 30-day expiry, replacing
 * any earlier copy.
 */
using System;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    public class ContactRepository : IBaseRepository<ContactDetails>
    {
        private readonly IBarrel _barrel;

        public ContactRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        public void Save(ContactDetails data)
        {
            // A null argument is ignored, so the previously cached details stay in place.
            if(data != null)
            {
                _barrel.Add("contactdetails", data, TimeSpan.FromDays(30));
            }
        }
    }
}
