/*
 * Checks how the repositories' Save methods merge new lists into records already held in a barrel,
 * and how Formulary.Save turns the category tree into a flat Medicines list. Each test seeds a
 * barrel from Fresh.Barrel() with one Save, makes a second Save, then reads the result back by key
 * string, so each key passed to Get must match the key the repository writes under. The list Save
 * calls take three lists: added, updated and disabled, in that order, and pass null where there is
 * none of a kind.
 */
using System.Collections.Generic;
using System.Linq;
using BriviTec.Mobile.Enums;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories;
using Xunit;

namespace BriviTec.Mobile.Tests
{
    public class RepositoryTests
    {
        /// <summary>
        /// The cached record starts out disabled. The second Save re-adds Id 1 under another name,
        /// updates Id 1 and updates Id 9, which was never stored. The stored record must end up
        /// carrying the update's name and IllnessCategoryId, and the update's default false
        /// IsDisabled.
        /// </summary>
        [Fact]
        public void CategoryRepository_KeepsCachedRecordsOnAdd_UpdatesAndReEnablesKnownOnes_AndDropsUnknownUpdates()
        {
            var barrel = Fresh.Barrel();
            var repository = new Level2CategoryRepository(barrel);
            repository.Save(new List<Level2Category> { new Level2Category { Id = 1, Name = "Antibacterials", IsDisabled = true } }, null, null);

            repository.Save(
                new List<Level2Category> { new Level2Category { Id = 1, Name = "Repeated add" } },
                new List<Level2Category>
                {
                    new Level2Category { Id = 1, Name = "Antibacterials (systemic)", IllnessCategoryId = 3 },
                    new Level2Category { Id = 9, Name = "Unknown" }
                },
                null);

            // Assert.Single shows that the repeated add of Id 1 made no duplicate and that the
            // update for the unknown Id 9 was not inserted as a new record.
            var stored = Assert.Single(barrel.Get<IList<Level2Category>>("Level2Categories"));
            Assert.Equal("Antibacterials (systemic)", stored.Name);
            Assert.Equal(3, stored.IllnessCategoryId);
            Assert.False(stored.IsDisabled);
        }

        [Fact]
        public void MedicationRepository_ReplacesByMedicineGenerated_TheUpdatedCopyWinning()
        {
            var barrel = Fresh.Barrel();
            var repository = new Level3MedicationRepository(barrel);
            // Medication records are matched by MedicineGenerated rather than Id, so all three
            // "MED-1" copies refer to the same record.
            repository.Save(new List<Level3Medication> { new Level3Medication { MedicineGenerated = "MED-1", Description = "old" } }, null, null);

            repository.Save(
                new List<Level3Medication> { new Level3Medication { MedicineGenerated = "MED-1", Description = "added" } },
                new List<Level3Medication> { new Level3Medication { MedicineGenerated = "MED-1", Description = "updated" } },
                null);

            // Only the updated copy's Description survives, so it wins over both the cached copy
            // and the copy re-added in the same call.
            Assert.Equal("updated", Assert.Single(barrel.Get<IList<Level3Medication>>("Level3Medications")).Description);
        }

        [Fact]
        public void RestrictedRepository_FlagsDisabledItemsLast_AndContactRepositoryKeepsItsCopyOnNull()
        {
            var barrel = Fresh.Barrel();
            var repository = new RestrictedRepository(barrel);
            repository.Save(new List<RestrictedData> { new RestrictedData { GeneratedId = "RES-1", Name = "Meropenem" } }, null, null);

            // The same instance is passed as both updated and disabled. The result shows the
            // rename applied and the disabled flag still set, so the disable takes effect after
            // the update.
            var item = new RestrictedData { GeneratedId = "RES-1", Name = "Meropenem IV" };
            repository.Save(new List<RestrictedData> { new RestrictedData { GeneratedId = "RES-2", Name = "Vancomycin" } },
                new List<RestrictedData> { item }, new List<RestrictedData> { item });

            var stored = barrel.Get<IList<RestrictedData>>("restrictedlist");
            // The updated RES-1 keeps its first position and the added RES-2 is appended after it.
            Assert.Equal(new[] { "Meropenem IV", "Vancomycin" }, stored.Select(e => e.Name));
            Assert.True(stored[0].IsDisabled);

            // ContactRepository stores a single ContactDetails under one key rather than a list.
            var contacts = new ContactRepository(barrel);
            contacts.Save(new ContactDetails { Email = new List<Email> { new Email { Content = "pnf@example.ph" } } });
            // Saving null leaves the earlier copy in place instead of clearing it.
            contacts.Save(null);
            Assert.Equal("pnf@example.ph", barrel.Get<ContactDetails>("contactdetails").Email.Single().Content);
        }

        [Fact]
        public void AggregateMedicineRepository_MakesEachLeafAMedicine_AtItsLevel()
        {
            var barrel = Fresh.Barrel();
            // Formulary.Tree() supplies the category tree that Formulary.Save writes into the
            // barrel.
            Formulary.Save(barrel, Formulary.Tree());

            var medicines = barrel.Get<IList<Medicine>>("Medicines");
            // Each leaf becomes one Medicine whose SearchType names the level it came from, so the
            // four leaves span levels 2 to 5. Both sides are sorted so that insertion order does
            // not matter.
            Assert.Equal(
                new[] { "Salts:Level2Category", "Cefalexin:Level3Category", "Capsule:Level4Category", "125 mg:Level5Category" }.OrderBy(e => e),
                medicines.Select(e => $"{e.Name}:{e.SearchType}").OrderBy(e => e));
            // Amoxicillin and Suspension have children, so they are flagged IsHasChild and do not
            // appear in Medicines.
            Assert.True(barrel.Get<IList<Level3Category>>("Level3Categories").Single(e => e.Name == "Amoxicillin").IsHasChild);
            Assert.True(barrel.Get<IList<Level4Category>>("Level4Categories").Single(e => e.Name == "Suspension").IsHasChild);
            Assert.Equal("Infections", barrel.Get<IList<Level2Category>>("Level2Categories")[0].Category);
        }

        [Fact]
        public void AggregateMedicineRepository_ADisabledParentDisablesItsChildren_AndARerunUpdatesInPlace()
        {
            var barrel = Fresh.Barrel();
            Formulary.Save(barrel, Formulary.Tree());

            // The second Save passes no tree. It renames the level-3 row with Id 2 and disables
            // the level-3 row whose GeneratedMedicine is "MED-1".
            var renamed = new SubData { Level3Categories = new List<Level3Category> { new Level3Category { Id = 2, Name = "Cefalexin Monohydrate" } } };
            var disabled = new SubData { Level3Categories = new List<Level3Category> { new Level3Category { GeneratedMedicine = "MED-1" } } };
            Formulary.Save(barrel, null, renamed, disabled);

            var medicines = barrel.Get<IList<Medicine>>("Medicines");
            // The count stays at 4, so the rerun updates the existing Medicine entries rather than
            // adding new ones.
            Assert.Equal(4, medicines.Count);
            Assert.False(medicines.Single(e => e.SearchType == SearchEnum.Level3Category).IsDisabled);
            Assert.Equal("Cefalexin Monohydrate", medicines.Single(e => e.SearchType == SearchEnum.Level3Category).Name);
            // Capsule and 125 mg are disabled only because their level-3 ancestor was. The flag
            // spreads down to leaf medicines, while Salts on another branch stays enabled.
            Assert.True(medicines.Single(e => e.Name == "Capsule").IsDisabled);
            Assert.True(medicines.Single(e => e.Name == "125 mg").IsDisabled);
            Assert.False(medicines.Single(e => e.Name == "Salts").IsDisabled);
        }
    }
}
