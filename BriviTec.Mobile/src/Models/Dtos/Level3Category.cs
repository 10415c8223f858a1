/*
 * Third-level DTO; the JSON key "medicine_id" fills MedicineId, which is kept separate from
 * BaseDto's Id.
 */
using BriviTec.Mobile.Models.Dtos;

namespace BriviTec.Mobile.Models.Dtos
{
    public class Level3Category : BaseDto
    {
        [Newtonsoft.Json.JsonProperty("medicine_id")]
        public int MedicineId { get; set; }
        public string UpperCategoryName { get; set; }
        public string MedicineGenerated { get; set; }
    }
}
