/*
 * Builds the seven main menu entries, each with a title and an icon, and most with a navigation
 * path beginning with BaseNavigationPage.
 */
using BriviTec.Mobile.Models;
using System.Collections.Generic;

namespace BriviTec.Mobile.Helpers
{
    public static class MenuHelper
    {
        /// <summary>
        /// A new list is built on each call. Only References sets HasLineSeparator, and Updates and
        /// Logout carry no NavigationPath, so they name no destination page.
        /// </summary>
        public static List<MenuInfo> GetMenus()
            => new List<MenuInfo>
            {
                new MenuInfo { Title = "Home", Icon = "home.png", NavigationPath = "BaseNavigationPage/MainSearchMenuPage" },
                new MenuInfo { Title = "About", Icon = "info.png", NavigationPath = "BaseNavigationPage/AboutPage" },
                new MenuInfo { Title = "Contact Us", Icon = "phone.png", NavigationPath = "BaseNavigationPage/ContactUsPage" },
                new MenuInfo { Title = "How To Use The PNF", Icon = "books.png", NavigationPath = "BaseNavigationPage/HowToUsePnfPage" },
                new MenuInfo { Title = "References", Icon = "clipboard.png", NavigationPath = "BaseNavigationPage/ReferencesPage", HasLineSeparator = true },
                new MenuInfo { Title = "Updates", Icon = "refresh.png" },
                new MenuInfo { Title = "Logout", Icon = "sign_out.png" }
            };      
            
    }
}
