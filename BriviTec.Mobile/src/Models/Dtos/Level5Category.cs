/*
 * Fifth-level DTO; same fields as Level4Category, with "medicine_id" bound to MedicineId.
 */
using BriviTec.Mobile.Models.Dtos;

namespace BriviTec.Mobile.Models.Dtos
{
    public class Level5Category : BaseDto
    {
        [Newtonsoft.Json.JsonProperty("medicine_id")]
        public int MedicineId { get; set; }
        public string MedicineGenerated { get; set; }
        public string CategoryName { get; set; }
    }
}
