/*
 * Shows one how-to menu entry passed in by navigation and uses that entry's Title as the page
 * title.
 */
using BriviTec.Mobile.Models;
using BriviTec.Mobile.ViewModels.Base;
using Prism.Navigation;

namespace BriviTec.Mobile.ViewModels
{
   public class HowToUsePnfInfoPageViewModel:BaseViewModel
   {
       public HowToUsePnfInfoPageViewModel()
       {
       }

       private HowToPnfMenu _howToPnfMenu;

       public HowToPnfMenu HowToPnfMenu
       {
           get => _howToPnfMenu;
           set => SetProperty(ref _howToPnfMenu, value);
       }


       public override void OnNavigatedTo(NavigationParameters parameters)
       {
           HowToPnfMenu=parameters.GetValue<HowToPnfMenu>("HowToPnfMenu");
           // This reads the property just assigned, so the parameter must be applied before the
           // title.
           Title = HowToPnfMenu.Title;
       }
   }
}
