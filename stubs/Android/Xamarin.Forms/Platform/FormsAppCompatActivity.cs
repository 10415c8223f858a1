// Headless stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: hosts the
// Xamarin.Forms application without drawing it, and sends Appearing/Disappearing as the Android
// renderers do when pages come to show or get covered.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private readonly ConditionalWeakTable<Page, object> _hookedPages = new ConditionalWeakTable<Page, object>();
        private List<Page> _shownPages = new List<Page>();
        private Application _application;
        private bool _refreshing;
        private bool _refreshAgain;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>
        /// The page the user sees: the top modal page, else the main page, descending into a
        /// master-detail page's Detail and a navigation page's CurrentPage.
        /// </summary>
        public Page ShowingPage
        {
            get
            {
                var chain = GetShowingChain();
                return chain.Count == 0 ? null : chain[chain.Count - 1];
            }
        }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(Application application)
        {
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            _application = application;
            Application.SetCurrentApplication(application);
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.ModalPushed += (sender, e) => RefreshShownPages();
            application.ModalPopped += (sender, e) => RefreshShownPages();
            application.SendStart();
            RefreshShownPages();
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
            {
                RefreshShownPages();
            }
        }

        /// <summary>
        /// The pages showing, outermost first: the top modal page or main page, then what shows
        /// inside it.
        /// </summary>
        private List<Page> GetShowingChain()
        {
            var chain = new List<Page>();
            var page = _application?.MainPage;
            if (page == null)
            {
                return chain;
            }

            var modalStack = page.Navigation.ModalStack;
            if (modalStack.Count > 0)
            {
                page = modalStack[modalStack.Count - 1];
            }
            while (page != null)
            {
                chain.Add(page);
                if (page is FlyoutPage flyoutPage)
                {
                    page = flyoutPage.Detail;
                }
                else if (page is NavigationPage navigationPage)
                {
                    page = navigationPage.CurrentPage;
                }
                else
                {
                    page = null;
                }
            }
            return chain;
        }

        /// <summary>
        /// Sends Disappearing to pages no longer showing (innermost first) and Appearing to the
        /// pages now showing (outermost first). Page ignores repeats of either, and a change made
        /// from an Appearing/Disappearing handler is picked up by another pass.
        /// </summary>
        private void RefreshShownPages()
        {
            if (_refreshing)
            {
                _refreshAgain = true;
                return;
            }

            _refreshing = true;
            try
            {
                do
                {
                    _refreshAgain = false;
                    var chain = GetShowingChain();
                    for (var i = _shownPages.Count - 1; i >= 0; i--)
                    {
                        if (!chain.Contains(_shownPages[i]))
                        {
                            _shownPages[i].SendDisappearing();
                        }
                    }
                    _shownPages = chain;
                    foreach (var page in chain)
                    {
                        if (_refreshAgain)
                        {
                            break;
                        }
                        HookPage(page);
                        page.SendAppearing();
                    }
                }
                while (_refreshAgain);
            }
            finally
            {
                _refreshing = false;
            }
        }

        private void HookPage(Page page)
        {
            if (_hookedPages.TryGetValue(page, out _))
            {
                return;
            }
            _hookedPages.Add(page, null);

            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (sender, e) => RefreshShownPages();
                navigationPage.Popped += (sender, e) => RefreshShownPages();
                navigationPage.PoppedToRoot += (sender, e) => RefreshShownPages();
            }
            else if (page is FlyoutPage flyoutPage)
            {
                flyoutPage.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(FlyoutPage.Detail))
                    {
                        RefreshShownPages();
                    }
                };
            }
        }
    }
}
