/*
 * Code-behind for a content page whose compiled XAML layout is loaded when the page is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
namespace BriviTec.Mobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferencesPage : ContentPage {
/// <summary>
/// References page
/// </summary>
        public ReferencesPage ()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
