/*
 * Login page code-behind that shrinks the main frame's vertical margin while either credential
 * entry has focus, restores it when focus leaves, and upper-cases the username as it is typed.
 * Handlers are attached in OnAppearing and detached in OnDisappearing, so each appearance wires
 * them afresh; the subscription container is static and shared by every instance of the page.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Clear disposes the held subscriptions, which unhooks their focus handlers, and leaves
        /// the container usable for the next appearance.
        /// </summary>
        private static readonly CompositeDisposable
            EventSubscriptions = new CompositeDisposable();

        public LoginPage()
        {
            InitializeComponent();

            // Applies the resize soft-input mode to the whole application, not only this page, so
            // the layout shrinks when the keyboard opens.
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            SetObservables();
            // Focusing after the subscriptions exist lets the focus handler react to this initial
            // focus and apply the tight margin.
            SetFocusWhenAppearing();
        }

        private void SetFocusWhenAppearing()
        {
            UsernameEntry.Focus();
        }

        void SetObservables()
        {
            
            var usernameFocused = Observable
                .FromEventPattern<FocusEventArgs>(
                    x => UsernameEntry.Focused += x,
                    x => UsernameEntry.Focused -= x)
                .Subscribe(HandleFocusEntry);

            var passwordFocused = Observable
                .FromEventPattern<FocusEventArgs>(
                    x => PasswordEntry.Focused += x,
                    x => PasswordEntry.Focused -= x)
                .Subscribe(HandleFocusEntry);



            var usernameUnfocused = Observable
                .FromEventPattern<FocusEventArgs>(
                    x => UsernameEntry.Unfocused += x,
                    x => UsernameEntry.Unfocused -= x)
                .Subscribe(HandleUnFocusEntry);



            var passwordUnfocused = Observable
                .FromEventPattern<FocusEventArgs>(
                    x => PasswordEntry.Unfocused += x,
                    x => PasswordEntry.Unfocused -= x)
                .Subscribe(HandleUnFocusEntry);


            EventSubscriptions.Add(usernameFocused);
            EventSubscriptions.Add(passwordFocused);
            EventSubscriptions.Add(usernameUnfocused);
            EventSubscriptions.Add(passwordUnfocused);

            UsernameEntry.TextChanged += UsernameEntry_TextChanged;

        }

        private void UsernameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Detaching first keeps the Text assignment below from re-entering this handler;
            // typing "ab" sets "AB" without a nested call.
            UsernameEntry.TextChanged -= UsernameEntry_TextChanged;

            UsernameEntry.Text = e.NewTextValue.ToUpper();
            UsernameEntry.TextChanged += UsernameEntry_TextChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            EventSubscriptions.Clear();
            // The handler is added on every appearance, so removing it here stops copies from
            // stacking.
            UsernameEntry.TextChanged -= UsernameEntry_TextChanged;
        }
        
        private void HandleFocusEntry(EventPattern<FocusEventArgs> x)
        {
            // The vertical margin is 12 while focused versus 40 when unfocused, giving the
            // keyboard more room.
            MainFrame.Margin = new Thickness(20, 12, 20, 12);
        }

        private void HandleUnFocusEntry(EventPattern<FocusEventArgs> x)
        {
            MainFrame.Margin = new Thickness(20, 40, 20, 40);
        }
    }
}
