/*
 * Code-behind for a page whose interface is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            // Builds the XAML-declared elements, so named controls exist only after this call.
            InitializeComponent();
        }
    }
}
