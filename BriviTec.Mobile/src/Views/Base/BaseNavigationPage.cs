/*
 * Navigation page whose bar takes its background from the "MainPrimary" app resource and shows
 * white text.
 */
using Xamarin.Forms;

namespace BriviTec.Mobile.Views.Base
{
    public class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage(Page root) : base(root)
        {
            BarBackgroundColor = (Color) Application.Current.Resources["MainPrimary"];
            BarTextColor = Color.White;
        }
    }
}
