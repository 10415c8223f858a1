/*
 * Fourth-level medication entry with the same fields as the level two and level five medication
 * DTOs.
 */
namespace BriviTec.Mobile.Models.Dtos
{
    public class Level4Medication : BaseDto
    {
        public string UpperCategoryName { get; set; }
        public string MedicineGenerated { get; set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
    }
}
