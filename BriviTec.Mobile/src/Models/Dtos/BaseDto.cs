/*
 * Holds the shared reply fields in BaseResponse and, in BaseDto, the base fields that every level
 * category and medication DTO inherits.
 */
namespace BriviTec.Mobile.Models.Dtos
{
    public class BaseResponse { 
        public string Description { get; set; }
        public string Code { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class BaseDto
    {
        public int Id { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsHasChild { get; set; }
        public string Name { get; set; }
        public string GeneratedMedicine { get; set; }
    }
}
