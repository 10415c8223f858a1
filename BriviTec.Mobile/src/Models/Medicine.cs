/*
 * Flat app model mirroring BaseDto's fields except IsHasChild, plus MedicineId, CategoryName,
 * MedicineGenerated and a SearchEnum value.
 */
using BriviTec.Mobile.Enums;
using Newtonsoft.Json;

namespace BriviTec.Mobile.Models
{
    public class Medicine
    {
        public int Id { get; set; }
        public int MedicineId { get; set; }
        public string CategoryName { get; set; }
        public string MedicineGenerated { get; set; }
        public string Name { get; set; }
        public string GeneratedMedicine { get; set; }
        public bool IsDisabled { get; set; }
        public SearchEnum SearchType { get; set; }
    }
}
