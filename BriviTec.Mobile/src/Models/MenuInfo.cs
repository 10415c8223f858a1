/*
 * Describes one menu entry: title, icon, optional separator line and navigation path.
 */
namespace BriviTec.Mobile.Models
{
    public class MenuInfo
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public bool HasLineSeparator { get; set; }
        public string NavigationPath { get; set; }
    }
}
