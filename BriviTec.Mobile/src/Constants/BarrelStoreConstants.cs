/*
 * Defines string keys for stored data: lowercase keys for the restricted list, medications and
 * contact details, plus keys for each category level, medication level and medicines.
 */
namespace BriviTec.Mobile.Constants
{
    public class BarrelStoreConstants
    {
        public const string RestrictedList = "restrictedlist";
        public const string Medications = "medications";
        public const string ContactDetails= "contactdetails";

        public const string Level1Categories = "Level1Categories";
        public const string Level2Categories = "Level2Categories";
        public const string Level3Categories = "Level3Categories";
        public const string Level4Categories = "Level4Categories";
        /// <summary>
        /// The value is the singular "Level5Category", so any read of data stored under this key
        /// must use that exact spelling.
        /// </summary>
        public const string Level5Categories = "Level5Category";

        public const string Level2Medications = "Level2Medications"; 
        public const string Level3Medications = "Level3Medications";
        public const string Level4Medications = "Level4Medications";
        public const string Level5Medications = "Level5Medications";
        public const string Medicines = "Medicines";
    }
}
