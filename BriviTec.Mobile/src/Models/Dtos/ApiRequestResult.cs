/*
 * Defines the API reply that Newtonsoft.Json fills: a code, a description and an error value, plus
 * Data. Data holds added, updated and disabled groups, restricted items, a device state string and
 * contact lists. SubData groups nine lists: five category levels and four medication levels, each
 * bound by attribute to its own JSON key. Restricted and Medication repeat the added, updated and
 * disabled split for restricted entries.
 */
using System.Collections.Generic;

namespace BriviTec.Mobile.Models.Dtos
{
    public class ApiRequestResult
    {
        public string Code { get; set; }
        public Data Data { get; set; }
        /// <summary>
        /// Typed object, so any JSON value, whether string, object or array, can bind here, unlike
        /// the string ErrorMessage in BaseResponse.
        /// </summary>
        public object ErrorMessage { get; set; }
        public string Description { get; set; }
    }

    public class Data
    {
        public SubData Added { get; set; }
        public SubData Updated { get; set; }
        public SubData Disabled { get; set; }
        /// <summary>
        /// Restricted uses its own lists rather than SubData, so restricted items never pass
        /// through the level mappings.
        /// </summary>
        public Restricted Restricted { get; set; }
        public string DeviceState { get; set; }
        public ContactDetails ContactDetails { get; set; }
    }

    public class ContactDetails
    {
        public IList<Website> Website { get; set; }
        public IList<Telephone> Telephone { get; set; }
        public IList<Email> Email { get; set; }
    }

    public class Website
    {
        public string Id { get; set; }
        public string Content { get; set; }
    }

    public class Telephone
    {
        public string Id { get; set; }
        public string Content { get; set; }
    }

    public class Email
    {
        public string Id { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// Nested inside Restricted; each list holds restricted medication entries.
    /// </summary>
    public class Medication
    {
        public IList<RestrictedMedicationData> Added { get; set; }
        public IList<RestrictedMedicationData> Updated { get; set; }
        public IList<RestrictedMedicationData> Disabled { get; set; }
    }

    public class RestrictedMedicationData : BaseDto
    {
        public string MedicineGenerated { get; set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
    }

    public class Restricted
    {
        public IList<RestrictedData> Added { get; set; }
        public IList<RestrictedData> Disabled { get; set; }
        public Medication Medication { get; set; }
        public IList<RestrictedData> Updated { get; set; }
    }

    /// <summary>
    /// Adds only GeneratedId to the BaseDto fields.
    /// </summary>
    public class RestrictedData : BaseDto
    {
        public string GeneratedId { get; set; }
    }

    /// <summary>
    /// The attributes fix the JSON keys, so renaming a C# property leaves the wire format
    /// unchanged, but editing an attribute string breaks binding for that list.
    /// </summary>
    public class SubData
    {
        [Newtonsoft.Json.JsonProperty("IllnessCategories")]
        public IList<Level1Category> Level1Categories { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicineCategories")]
        public IList<Level2Category> Level2Categories { get; set; }

        [Newtonsoft.Json.JsonProperty("Medicines")]
        public IList<Level3Category> Level3Categories { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicineSub")]
        public IList<Level4Category> Level4Categories { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicineSecondSub")]
        public IList<Level5Category> Level5Categories { get; set; }

        /// <summary>
        /// The medication lists run from level two to five; no level one medication list exists.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MedicineCategoriesMedication")]
        public IList<Level2Medication> Level2Medications { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicineMedication")]
        public IList<Level3Medication> Level3Medications { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicineSubMedication")]
        public IList<Level4Medication> Level4Medications { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicineSecondSubMedication")]
        public IList<Level5Medication> Level5Medications { get; set; }
    }
}
