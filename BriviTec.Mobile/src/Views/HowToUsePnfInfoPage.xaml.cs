/*
 * Code-behind for an info page that only loads its XAML-defined layout.
 */
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HowToUsePnfInfoPage
    {
        public HowToUsePnfInfoPage()
        {
            InitializeComponent();
        }
    }
}
