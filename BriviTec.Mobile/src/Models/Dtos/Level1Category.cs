/*
 * Top-level DTO; the JSON key "illnesscategory" fills Category, and other fields bind by name.
 */
using BriviTec.Mobile.Models.Dtos;

namespace BriviTec.Mobile.Models.Dtos
{
    public class Level1Category : BaseDto
    {
        [Newtonsoft.Json.JsonProperty("illnesscategory")]
        public string Category { get; set; }
        public string MedicineGenerated { get; set; }
    }
}
