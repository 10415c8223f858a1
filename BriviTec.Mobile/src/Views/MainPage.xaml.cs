/*
 * On each appearance the page ties its menu list to the scroll-and-deselect subscription and gives
 * the view model an action that closes the side menu; OnDisappearing clears the shared
 * subscriptions.
 */
using System.Reactive.Disposables;
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Static, so shared by every MainPage instance; Clear disposes its contents, so
        /// appear/disappear cycles don't stack handlers.
        /// </summary>
        private static readonly CompositeDisposable EventSubscriptions = new CompositeDisposable();

        public MainPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SetObservables();
            SetSubscription();
        }

        private void SetObservables()
        {
            MenuListView.DeselectListView(EventSubscriptions);
        }

        private void SetSubscription()
        {
            HideSideMenu();
        }

        /// <summary>
        /// BindingContext must be a MainPageViewModel, or this cast throws.
        /// </summary>
        private void HideSideMenu()
        {
            ((MainPageViewModel) BindingContext).HideSideMenuAction = () => IsPresented = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            EventSubscriptions.Clear();
        }
    }
}
