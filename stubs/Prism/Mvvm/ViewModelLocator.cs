// Stand-in for Prism.Mvvm.ViewModelLocator (Prism.Forms 7.0): a page that asks for it gets as
// BindingContext the view model named by convention (Views.XPage to ViewModels.XPageViewModel),
// built by the container with an INavigationService bound to that page.
using System;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable)
            => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
            => bindable.SetValue(AutowireViewModelProperty, value);

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(newValue is bool autowire) || !autowire || !(bindable is Page page))
                return;

            var viewType = page.GetType();
            var viewModelName = $"{viewType.FullName.Replace(".Views.", ".ViewModels.")}ViewModel, {viewType.Assembly.FullName}";
            var viewModelType = Type.GetType(viewModelName);
            if (viewModelType == null)
                return;

            var container = ((PrismApplication)Application.Current).Container;
            var navigationService = new PageNavigationService(container) { Page = page };
            page.BindingContext = container.Resolve(viewModelType, navigationService);
        }
    }
}
