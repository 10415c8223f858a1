/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainSearchMenuPage : ContentPage
    {
        public MainSearchMenuPage()
        {
            // Builds the XAML-declared controls; they are null until this runs.
            InitializeComponent();
        }
    }
}
