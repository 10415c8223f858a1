/*
 * Lists the how-to menu entries from HowToPnfMenuHelper and opens a detail page for the entry the
 * user picks. The menu is rebuilt on each navigation to the page. The chosen entry is handed to
 * HowToUsePnfInfoPage under the key "HowToPnfMenu", which is the key that page reads back.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BriviTec.Mobile.Helpers;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;

namespace BriviTec.Mobile.ViewModels
{
   public class HowToUsePnfPageViewModel:BaseNavigationViewModel
   {
       public HowToUsePnfPageViewModel(INavigationService navigationService) : base(navigationService)
       {
           // The command is typed on HowToPnfMenu, so the view must pass the tapped menu entry as
           // its command parameter.
           SelectFilePathCommand = new DelegateCommand<HowToPnfMenu>(SelectFilePath);
       }

       public ICommand SelectFilePathCommand { get; }

       private ObservableCollection<HowToPnfMenu> _howToPnfMenus;

       public ObservableCollection<HowToPnfMenu> HowToPnfMenus
       {
           get => _howToPnfMenus;
           set => SetProperty(ref _howToPnfMenus, value);
       }


       public override void OnNavigatedTo(NavigationParameters parameters)
       {
           SetDefaultValues();
       }

       private void SetDefaultValues()
       {
           HowToPnfMenus = new ObservableCollection<HowToPnfMenu>(HowToPnfMenuHelper.GetMenus());
       }

       private void SelectFilePath(HowToPnfMenu menu)
       {
           var parameters = new NavigationParameters
           {
               {"HowToPnfMenu", menu}
           };
           // The returned task is not awaited, so the command returns before navigation finishes.
           NavigationService.NavigateAsync("HowToUsePnfInfoPage",parameters);
       }
   }
}
