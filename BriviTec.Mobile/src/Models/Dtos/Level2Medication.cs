/*
 * Second-level medication entry; adds upper category name, description and category name to the
 * BaseDto fields.
 */
namespace BriviTec.Mobile.Models.Dtos
{
    public class Level2Medication : BaseDto
    {
        public string UpperCategoryName { get; set; }
        public string MedicineGenerated { get; set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
    }
}
