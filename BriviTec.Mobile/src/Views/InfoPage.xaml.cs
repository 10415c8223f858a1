/*
 * Code-behind for a page whose content comes entirely from its XAML.
 */
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPage
    {
        public InfoPage()
        {
            InitializeComponent();
        }
    }
}
