/*
 * Code-behind for a list page. Each appearance passes the static subscription container to the
 * DeselectListView extension on HowToListView, and each disappearance clears it, disposing those
 * subscriptions.
 */
using System.Reactive.Disposables;
using Xamarin.Forms.Xaml;
using BriviTec.Mobile.Extensions;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HowToUsePnfPage
    {
        /// <summary>
        /// Static, so it is shared by every instance of this page.
        /// </summary>
        private static readonly CompositeDisposable EventSubscriptions = new CompositeDisposable();

        public HowToUsePnfPage()
        {
            InitializeComponent();
        }

        #region Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetObservables();
        }

        private void SetObservables()
            => HowToListView.DeselectListView(EventSubscriptions);

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            EventSubscriptions.Clear();
        }
        #endregion
    }
}
