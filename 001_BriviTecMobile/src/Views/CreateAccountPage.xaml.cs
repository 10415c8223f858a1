using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateAccountPage : ContentPage
    {
        /// <summary>
        /// Static, so one set of subscriptions is shared by every instance of this page; clearing
        /// it on disappearing disposes them all.
        /// </summary>
        private static readonly CompositeDisposable EventSubscriptions = new CompositeDisposable();

        public CreateAccountPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the focus handlers below are attached again each time
            // and are never detached.
            SetObservables();

            UIHelper.AdjustPosition(MainGrid);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            EventSubscriptions.Clear();
        }

        private void SetObservables()
        {
            // Set Gesture of Username Entry
            UsernameEntry.Focused += async (s, e) =>
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Lifts the grid 100 units over 16 ms so the keyboard does not cover the name
                    // field; X is kept as is.
                    await MainGrid.TranslateTo(MainGrid.TranslationX, -100, 16, Easing.SinOut);
                });
            };

            UsernameEntry.Unfocused += async (s, e) =>
            {
                if (s is Entry entry)
                {
                    // Null text counts as empty, so the grid drops back down.
                    var hasText = entry.Text?.Length > 0;

                    // With text left in the field the grid stays raised.
                    if (hasText)
                        return;
                }

                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await MainGrid.TranslateTo(MainGrid.TranslationX, 0, 16, Easing.SinIn);
                });
            };

            // Set Tapped Event to Grid
            var gridEvents = MainGrid.TapEventObservableCreate();

            var gridDisposable = gridEvents.Subscribe(x =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Tapping the grid away from a focused name field moves focus to the grid,
                    // which fires Unfocused and lowers the form.
                    if (MainGrid.ChildInFocused(UsernameEntry.Id.ToString()))
                        MainGrid.Focus();
                });
            },
            ex =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("Alert", ex.Message, "Ok");
                });
            });

            // Only this subscription is tracked; the event handlers above are not.
            EventSubscriptions.Add(gridDisposable);
        }
    }
}
