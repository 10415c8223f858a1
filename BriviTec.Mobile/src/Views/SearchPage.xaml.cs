/*
 * Forwards typing in the search entry to the view model's Search once input pauses for 200 ms,
 * subscribing on appearing and clearing on disappearing, with subscriptions kept in a static
 * container shared by every page instance.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BriviTec.Mobile.Views
{
    public partial class SearchPage : ContentPage
    {
        private static readonly CompositeDisposable EventSubscriptions = new CompositeDisposable();

        public SearchPage()
        {
            InitializeComponent();

            // KeyboardFlags.None turns off capitalization, spellcheck and suggestions.
            SearchTextEntry.Keyboard = Keyboard.Create(KeyboardFlags.None);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SetObservables();
        }

        private void SetObservables()
        {
            // Throttle drops bursts and emits only the latest change after 200 ms of quiet, on a
            // timer thread rather than the UI thread.
            var searchDisposable = Observable.FromEventPattern<TextChangedEventArgs>(
                x => SearchTextEntry.TextChanged += x,
                x => SearchTextEntry.TextChanged -= x)
                .Throttle(TimeSpan.FromMilliseconds(200))
                .Subscribe(HandleTextChanged);
            DataSearchListView.DeselectListView(EventSubscriptions);
            EventSubscriptions.Add(searchDisposable);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clear disposes and removes each subscription, detaching the TextChanged handler, but
            // leaves the container usable for the next OnAppearing.
            EventSubscriptions.Clear();
        }

        /// <summary>
        /// BindingContext must be a SearchPageViewModel, or the cast throws.
        /// </summary>
        private void HandleTextChanged(EventPattern<TextChangedEventArgs> x)
        {
            ((SearchPageViewModel)BindingContext).Search(x.EventArgs.NewTextValue);
        }
    }
}
