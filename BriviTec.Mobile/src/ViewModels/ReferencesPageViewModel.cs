/*
 * Empty bindable view model for the references page, with no state and no commands. It derives
 * from BindableBase directly rather than from the navigation base classes.
 */
using BriviTec.Mobile.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace BriviTec.Mobile.ViewModels
{
    public class ReferencesPageViewModel : Prism.Mvvm.BindableBase
    {
        public ReferencesPageViewModel()
        {
        }
    }
}
