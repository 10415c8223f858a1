/*
 * Pairs a menu title with the path of an HTML file.
 */
namespace BriviTec.Mobile.Models
{
    public class HowToPnfMenu
    {

        public string Title { get; set; }
        public string HtmlFilePath { get; set; }
    }
}
