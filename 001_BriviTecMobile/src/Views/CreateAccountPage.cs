using Xamarin.Forms;

namespace BriviTec.Mobile.Views
{
[Xamarin.Forms.Xaml.XamlFilePath("C:\\DOH-PNFApp\\src\\BriviTec.Mobile\\BriviTec.Mobile\\Views\\CreateAccountPage.xaml")]
[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class CreateAccountPage : ContentPage
{
	public CreateAccountPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Subscribes on every appearance, not in the constructor.
        SetObservables();
        SetFocusWhenAppearing();
    }

    private void SetFocusWhenAppearing()
    {
        UsernameEntry.Focus();
    }

    private void SetObservables()
    {
        UsernameEntry.TextChanged += UsernameEntry_TextChanged;
    }

    private void UsernameEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Unsubscribe before assigning Text, because setting Text raises TextChanged again and
        // would re-enter this handler.
        UsernameEntry.TextChanged -= UsernameEntry_TextChanged;
        UsernameEntry.Text = e.NewTextValue.ToUpper();
        UsernameEntry.TextChanged += UsernameEntry_TextChanged;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Pairs with the subscription in OnAppearing, so a reappearing page never adds a second
        // handler.
        UsernameEntry.TextChanged -= UsernameEntry_TextChanged;
    }
}
}
