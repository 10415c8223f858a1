/*
 * Fifth-level medication entry; its field set matches Level2Medication and Level4Medication.
 */
namespace BriviTec.Mobile.Models.Dtos
{
    public class Level5Medication : BaseDto
    {
        public string UpperCategoryName { get; set; }
        public string MedicineGenerated { get; set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
    }
}
