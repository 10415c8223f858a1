/*
 * Code-behind for the account creation form. While the page is visible, it upper-cases the
 * username as it is typed. It lifts MainGrid when the username entry gains focus and lowers it
 * when focus leaves an empty entry. It also focuses the grid on taps. The tap subscription is kept
 * in a static CompositeDisposable that OnAppearing fills and OnDisappearing clears.
 */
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
        /// Shared by every instance of this page; Clear disposes the held subscriptions but keeps
        /// the container usable for the next appearance.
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
            // and are never detached; the upper-casing handler is detached on disappearing.
            SetObservables();
            SetFocusWhenAppearing();

            UIHelper.AdjustPosition(MainGrid);
        }

        private void SetFocusWhenAppearing()
        {
            UsernameEntry.Focus();
        }

        private void UsernameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Detached while Text is rewritten, since assigning Text raises TextChanged again and
            // would re-enter this method; typing "ab" ends as one assignment of "AB".
            UsernameEntry.TextChanged -= UsernameEntry_TextChanged;
            UsernameEntry.Text = e.NewTextValue.ToUpper();
            UsernameEntry.TextChanged += UsernameEntry_TextChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            EventSubscriptions.Clear();
            // Pairs with the subscription in SetObservables, so a reappearing page never adds a
            // second handler.
            UsernameEntry.TextChanged -= UsernameEntry_TextChanged;
        }

        private void SetObservables()
        {
            UsernameEntry.TextChanged += UsernameEntry_TextChanged;

            // Set Gesture of Username Entry
            UsernameEntry.Focused += async (s, e) =>
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Moves the grid to Y = -100 over 16 ms, keeping its X.
                    await MainGrid.TranslateTo(MainGrid.TranslationX, -100, 16, Easing.SinOut);
                });
            };

            UsernameEntry.Unfocused += async (s, e) =>
            {
                if (s is Entry entry)
                {
                    // A null Text gives a null comparison, which counts as false, so null and
                    // empty both slide the grid back.
                    var hasText = entry.Text?.Length > 0;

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

            // Both callbacks are marshalled to the main thread; a failing tap stream shows its
            // message in an alert rather than throwing.
            var gridDisposable = gridEvents.Subscribe(x =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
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

            EventSubscriptions.Add(gridDisposable);
        }
    }
}
