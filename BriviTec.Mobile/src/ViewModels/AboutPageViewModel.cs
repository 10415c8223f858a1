/*
 * View model for the About page; it adds nothing beyond its base class.
 */
using BriviTec.Mobile.ViewModels.Base;
using Prism.Navigation;

namespace BriviTec.Mobile.ViewModels
{
    public class AboutPageViewModel : BaseViewModel
    {
        public AboutPageViewModel()
        {
        }
    }
}
