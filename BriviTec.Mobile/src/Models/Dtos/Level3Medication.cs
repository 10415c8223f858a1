/*
 * Third-level medication entry; only this level carries TopCategoryName alongside
 * UpperCategoryName, Description and CategoryName.
 */
namespace BriviTec.Mobile.Models.Dtos
{
    public class Level3Medication : BaseDto
    {
        public string UpperCategoryName { get; set; }
        public string MedicineGenerated { get; set; }
        public string TopCategoryName { get; set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
    }
}
