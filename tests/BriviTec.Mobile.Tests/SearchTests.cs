/*
 * Covers browsing the formulary one level at a time through SearchService and rendering a chosen
 * item through InfoPageViewModel. Each SearchService getter takes the SearchData row tapped one
 * level up and returns that row's children, which the next getter then takes as input. The info
 * page tests write medications into the barrel under the keys the view model reads, then wait for
 * it to build its HTML through Open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BriviTec.Mobile.Enums;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Services;
using BriviTec.Mobile.ViewModels;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xunit;

namespace BriviTec.Mobile.Tests
{
    public class SearchTests
    {
        [Fact]
        public void SearchService_ListsTheEnabledChildrenOfTheTappedRow_ByName()
        {
            var barrel = Fresh.Barrel();
            // The disabled level-2 row "L2-2" is the Salts leaf. The asserts below expect it to be
            // missing from both level 2 and GetMedicines.
            Formulary.Save(barrel, Formulary.Tree(), disabled: new SubData
            {
                Level2Categories = new List<Level2Category> { new Level2Category { GeneratedMedicine = "L2-2" } }
            });
            var service = new SearchService(barrel, Fresh.Mapper());

            var level2 = service.GetLevel2Categories(service.GetLevel1Categories().Single());
            var antibacterials = Assert.Single(level2);
            Assert.Equal("Antibacterials", antibacterials.Title);
            Assert.True(antibacterials.IsHasChild);
            // Level-3 children come back sorted by name, which puts Amoxicillin before Cefalexin.
            Assert.Equal(new[] { "Amoxicillin", "Cefalexin" }, service.GetLevel3Categories(antibacterials).Select(e => e.Title));
            Assert.DoesNotContain(service.GetMedicines(), e => e.Title == "Salts");

            // The first level-3 row is Amoxicillin. Its last level-4 child is Suspension, and that
            // row's only level-5 child is 125 mg.
            var suspension = service.GetLevel4Categories(service.GetLevel3Categories(antibacterials).First()).Last();
            Assert.Equal("Suspension", suspension.Title);
            Assert.Equal("125 mg", service.GetLevel5Categories(suspension).Single().Title);
        }

        [Fact]
        public void SearchService_FallsBackToLevel3_WhenARowHasNoLevel4Entries()
        {
            var barrel = Fresh.Barrel();
            Formulary.Save(barrel, Formulary.Tree());
            var service = new SearchService(barrel, Fresh.Mapper());

            // A hand-built SearchData with only Id and Title is enough, so the lookup uses the
            // row's Id and not a stored instance.
            var rows = service.GetLevel4Categories(new SearchData { Id = 1, Title = "Antibacterials" });
            Assert.Equal(new[] { "Capsule", "Suspension" }, rows.Select(e => e.Title));

            // Replaces the stored level-4 list with an empty one. The same Id 1 then returns the
            // level-3 rows instead of nothing.
            barrel.Add("Level4Categories", new List<Level4Category>(), TimeSpan.FromDays(1));
            Assert.Equal(new[] { "Amoxicillin", "Cefalexin" }, service.GetLevel4Categories(new SearchData { Id = 1 }).Select(e => e.Title));
        }

        [Fact]
        public void InfoPage_RendersEachMatchingMedicationAsHtml_ForAMedicineAndARestrictedItem()
        {
            // Initialises Xamarin.Forms before the view model creates an HtmlWebViewSource.
            Forms.Init(null, null);
            var barrel = Fresh.Barrel();
            // Two medications are stored so the test can show that only the one whose
            // MedicineGenerated matches is rendered. "\\n" puts a literal backslash-n in the text,
            // and the expected HTML shows it rendered as a space.
            barrel.Add("Level3Medications", new List<Level3Medication>
            {
                new Level3Medication { Name = "Cefalexin", MedicineGenerated = "MED-2", Description = "500 mg capsule.\\nEvery 6 hours." },
                new Level3Medication { Name = "Other", MedicineGenerated = "MED-9", Description = "Not this one." }
            }, TimeSpan.FromDays(1));
            // Restricted items are read from the "medications" key as RestrictedMedicationData,
            // not from Level3Medications.
            barrel.Add("medications", new List<RestrictedMedicationData>
            {
                new RestrictedMedicationData { Name = "Meropenem", MedicineGenerated = "RES-1", Description = "1 g IV every 8 hours." }
            }, TimeSpan.FromDays(1));

            var medicine = Open(barrel, new SearchData { Title = "Cefalexin", MedicineGenerated = "MED-2", SearchType = SearchEnum.Level3Category }, SearchEnum.Medicine);
            Assert.Equal("Cefalexin", medicine.Title);
            // The heading comes from the SearchData title and the paragraph from the matching
            // description.
            Assert.Contains("<body><h2 style=\"color: green; \"><b> Cefalexin</b></h2><p>500 mg capsule. Every 6 hours.</p></body>", medicine.HtmlContent);
            Assert.DoesNotContain("Not this one", medicine.HtmlContent);

            var restricted = Open(barrel, new SearchData { Title = "Meropenem", MedicineGenerated = "RES-1" }, SearchEnum.Restricted);
            Assert.Contains("<p>1 g IV every 8 hours.</p>", ((HtmlWebViewSource)restricted.ViewSource).Html);
        }

        /// <summary>
        /// Passes the row and the kind of item as navigation parameters, then blocks until
        /// ViewSource is set, because the content is built after OnNavigatedTo returns. If 10
        /// seconds pass, SpinUntil gives up and the helper still returns, so the asserts that
        /// follow fail.
        /// </summary>
        private static InfoPageViewModel Open(MonkeyCache.IBarrel barrel, SearchData searchData, SearchEnum searchEnum)
        {
            var viewModel = new InfoPageViewModel(barrel, Fresh.Mapper(), new DeviceService());
            viewModel.OnNavigatedTo(new NavigationParameters { { "SearchData", searchData }, { "SearchEnum", searchEnum } });
            SpinWait.SpinUntil(() => viewModel.ViewSource != null, TimeSpan.FromSeconds(10));
            return viewModel;
        }
    }
}
