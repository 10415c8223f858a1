// Stand-in for Prism.Navigation's INavigationService and PageNavigationService (Prism.Forms 7.0),
// doing the navigation the app asks of it:
// - "app:///A/B/C", or any path from the app while it has no main page, builds a new main page;
//   the pages replaced are destroyed.
// - In a path a FlyoutPage (MasterDetailPage) takes the next page as its Detail and a
//   NavigationPage takes it as its root.
// - From a FlyoutPage a path replaces its Detail; from a page inside a NavigationPage it is pushed
//   there; from any other page it is shown modally.
// - GoBackAsync removes the page (pushed or modal) and navigates to the page under it again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Unity;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null);

        Task<bool> GoBackAsync();
    }

    public class PageNavigationService : INavigationService
    {
        private const string AbsolutePrefix = "app:///";
        private readonly UnityContainerExtension _container;

        public PageNavigationService(UnityContainerExtension container)
        {
            _container = container;
        }

        /// <summary>
        /// The page this service navigates from; null for the app's own service.
        /// </summary>
        public Page Page { get; set; }

        public async Task NavigateAsync(string name, NavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            var application = Application.Current;
            var isAbsolute = name.StartsWith(AbsolutePrefix);
            var segments = name.Substring(isAbsolute ? AbsolutePrefix.Length : 0)
                .Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            var pages = CreatePages(segments);
            foreach (var page in pages)
                InvokeViewModel(page, e => e.OnNavigatingTo(parameters));

            if (isAbsolute || Page == null || application.MainPage == null)
            {
                var oldMainPage = application.MainPage;
                application.MainPage = pages[0];
                if (oldMainPage != null)
                    Destroy(oldMainPage);
            }
            else if (Page is FlyoutPage flyoutPage)
            {
                var oldDetail = flyoutPage.Detail;
                flyoutPage.Detail = pages[0];
                if (oldDetail != null)
                    Destroy(oldDetail);
            }
            else if (Page.Parent is NavigationPage navigationPage)
            {
                await navigationPage.PushAsync(pages[0]);
            }
            else
            {
                await Page.Navigation.PushModalAsync(pages[0]);
            }

            if (Page != null)
                InvokeViewModel(Page, e => e.OnNavigatedFrom(parameters));
            foreach (var page in pages)
                InvokeViewModel(page, e => e.OnNavigatedTo(parameters));
        }

        public async Task<bool> GoBackAsync()
        {
            var parameters = new NavigationParameters();
            var modalStack = Page.Navigation.ModalStack;

            if (Page.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                await navigationPage.PopAsync();
            else if (modalStack.Contains(Page))
                await Page.Navigation.PopModalAsync();
            else
                return false;

            InvokeViewModel(Page, e => e.OnNavigatedFrom(parameters));
            Destroy(Page);

            var mainPage = Application.Current.MainPage;
            var pageUnder = mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            while (pageUnder is FlyoutPage || pageUnder is NavigationPage)
                pageUnder = (pageUnder as FlyoutPage)?.Detail ?? ((NavigationPage)pageUnder).CurrentPage;
            InvokeViewModel(pageUnder, e => e.OnNavigatedTo(parameters));
            return true;
        }

        /// <summary>
        /// Creates the pages of a path, last first, so that a NavigationPage gets its root when it is
        /// made and a FlyoutPage its Detail.
        /// </summary>
        private List<Page> CreatePages(string[] segments)
        {
            var pages = new List<Page>();
            Page child = null;
            for (var i = segments.Length - 1; i >= 0; i--)
            {
                var pageType = _container.GetPageType(segments[i]);
                var page = child != null && typeof(NavigationPage).IsAssignableFrom(pageType)
                    ? (Page)Activator.CreateInstance(pageType, child)
                    : (Page)Activator.CreateInstance(pageType);

                if (child != null && page is FlyoutPage flyoutPage)
                    flyoutPage.Detail = child;

                if (ViewModelLocator.GetAutowireViewModel(page) == null)
                    ViewModelLocator.SetAutowireViewModel(page, true);

                pages.Insert(0, page);
                child = page;
            }

            return pages;
        }

        /// <summary>
        /// A NavigationPage has no view model of its own; what it inherits belongs to another page.
        /// </summary>
        private static void InvokeViewModel(Page page, Action<INavigationAware> action)
        {
            if (!(page is NavigationPage) && page?.BindingContext is INavigationAware aware)
                action(aware);
        }

        private static void Destroy(Page page)
        {
            if (page is FlyoutPage flyoutPage && flyoutPage.Detail != null)
                Destroy(flyoutPage.Detail);

            if (page is NavigationPage navigationPage)
            {
                foreach (var child in navigationPage.Navigation.NavigationStack.ToList())
                    Destroy(child);
                return;
            }

            (page.BindingContext as IDestructible)?.Destroy();
        }
    }
}
