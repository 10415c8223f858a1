/*
 * Row model for search results, with two titles, an optional description and a SearchEnum type.
 */
using BriviTec.Mobile.Enums;

namespace BriviTec.Mobile.Models
{
    public class SearchData
    {
        public int Id { get; set; }
        public int FieldId { get; set; }
        public string MedicineGenerated { get; set; }
        public string Title { get; set; }
        public string Title2 { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// True only when Description has a non-whitespace character; null, empty or all-space text
        /// gives false.
        /// </summary>
        public bool IsHasDescription
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Description);
            }
        }

        public bool IsHasChild { get; set; }
        public SearchEnum SearchType { get; set; }
    }
}
