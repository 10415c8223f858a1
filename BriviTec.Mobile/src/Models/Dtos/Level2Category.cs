/*
 * Second-level DTO linked upward by IllnessCategoryId; the JSON key "medicinecategory" fills its
 * own Name property.
 */
using BriviTec.Mobile.Models.Dtos;

namespace BriviTec.Mobile.Models.Dtos
{
    public class Level2Category : BaseDto
    {
        [Newtonsoft.Json.JsonProperty("medicinecategory")]
        public string Name { get; set; }
        public string Category { get; set; }
        public string MedicineGenerated { get; set; }
        public int IllnessCategoryId { get; set; }
    }
}
