/*
 * Flattens the cached five-level category tree into one cached list of leaf entries, each a
 * Medicine marked with its level and disabled state. Save loads every category list and the
 * existing entries from the barrel, then walks down from level 1: level 2 matches by
 * IllnessCategoryId, levels 3 and 4 by MedicineId equal to the parent Id, and level 5 by the
 * level-4 MedicineId and Name. Categories without children become entries, inserted or updated in
 * place, and the others recurse one level down. The request result only supplies the disabled
 * lists, so the category lists must already be cached for anything to be walked. All lists are
 * written back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviTec.Mobile.Enums;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories.Interfaces;
using MonkeyCache;

namespace BriviTec.Mobile.Repositories
{
    public class AggregateMedicineRepository : IBaseRepository<ApiRequestResult>
    {
        /// <summary>
        /// Shared cache store; every list is read from it and written back to it under the string
        /// keys used in Save.
        /// </summary>
        private readonly IBarrel _barrel;

        public AggregateMedicineRepository(IBarrel barrel)
        {
            _barrel = barrel;
        }

        /// <summary>
        /// All loading finishes before extraction because the walk only sees cached categories.
        /// Saving the category lists as well persists the IsDisabled, IsHasChild and Category
        /// values that the walk sets on the loaded objects.
        /// </summary>
        public void Save(ApiRequestResult data)
        {
            var medicines = new List<Medicine>();
            var level1Categories = new List<Level1Category>();
            var level2Categories = new List<Level2Category>();
            var level3Categories = new List<Level3Category>();
            var level4Categories = new List<Level4Category>();
            var level5Categories = new List<Level5Category>();
            
            // Loading the existing entries lets the extract steps find and update them instead of
            // adding duplicates. Nothing here removes an entry, so entries for categories that
            // later gained children or disappeared stay in the list.
            AddExistingList(medicines, "Medicines");
            AddExistingList(level1Categories, "Level1Categories");
            AddExistingList(level2Categories, "Level2Categories");
            AddExistingList(level3Categories, "Level3Categories");
            AddExistingList(level4Categories, "Level4Categories");
            // This key must match the one passed to SaveList for the level-5 list below, or that
            // list would not round-trip.
            AddExistingList(level5Categories, "Level5Category");
            
            // Works on the loaded objects by reference, so all flag changes and new entries land
            // in these lists.
            ExtractLevel1(data, level1Categories, level2Categories, level3Categories, medicines, level4Categories, level5Categories);
            
            SaveList(level1Categories, "Level1Categories");
            SaveList(level2Categories, "Level2Categories");
            SaveList(level3Categories, "Level3Categories");
            SaveList(level4Categories, "Level4Categories");
            SaveList(level5Categories, "Level5Category");
            SaveList(medicines, "Medicines");
        }
        
        //Level1
        private static void ExtractLevel1(ApiRequestResult data, List<Level1Category> level1Categories, List<Level2Category> level2Categories, List<Level3Category> level3Categories, List<Medicine> medicines, List<Level4Category> level4Categories, List<Level5Category> level5Categories)
        {
            // When there is no disabled section, level-1 categories keep whatever IsDisabled value
            // they were cached with; lower levels instead inherit from their parent first.
            var disabledLevel1Categories = data.Data?.Disabled?.Level1Categories;

            foreach (var level1Category in level1Categories)
            {
                if (disabledLevel1Categories != null)
                {
                    // Disabled entries are matched on the generated value, not the Id; a category
                    // missing from a non-null list is re-enabled.
                    level1Category.IsDisabled = disabledLevel1Categories.Any(e => e.GeneratedMedicine == level1Category.MedicineGenerated);
                }
                
                // Deferred query, re-run against the full level-2 list for each level-1 category.
                var filteredLevel2 = level2Categories.Where(e => e.IllnessCategoryId == level1Category.Id);
                ExtractLevel2(data, filteredLevel2, level1Category, level3Categories, medicines, level4Categories, level5Categories);
            }
        }
        
        //Level2
        private static void ExtractLevel2(ApiRequestResult data, IEnumerable<Level2Category> filteredLevel2, Level1Category level1Category, List<Level3Category> level3Categories, List<Medicine> medicines, List<Level4Category> level4Categories, List<Level5Category> level5Categories)
        {
            var disabledLevel2Categories = data.Data?.Disabled?.Level2Categories;

            foreach (Level2Category level2Category in filteredLevel2)
            {
                // Inheriting first lets a disabled parent override the list. If the parent is
                // disabled, the child is disabled even when unlisted. If the parent is enabled and
                // a list is present, the child is disabled only when its MedicineGenerated appears
                // there. With no list, the child simply copies the parent.
                level2Category.IsDisabled = level1Category.IsDisabled;
                if (disabledLevel2Categories != null && !level1Category.IsDisabled)
                {
                    level2Category.IsDisabled = disabledLevel2Categories.Any(e =>
                        e.GeneratedMedicine == level2Category.MedicineGenerated);
                }
                
                // Deferred: Any below and the loop in ExtractLevel3 each enumerate it separately.
                var filteredLevel3 = level3Categories.Where(e => e.MedicineId == level2Category.Id);
                
                level2Category.Category = level1Category.Category;
                // A level-2 category has children when any level-3 category's MedicineId equals
                // its Id.
                level2Category.IsHasChild = filteredLevel3.Any();

                if (!level2Category.IsHasChild)
                {
                    // Looks up the existing level-2 entry by parent id and Id, so a rerun updates it
                    // instead of adding a duplicate; ids are unique only within a level.
                    var lastData = medicines.Where(e => e.SearchType == SearchEnum.Level2Category).Where(e => e.MedicineId == level2Category.IllnessCategoryId).FirstOrDefault(e => e.Id == level2Category.Id);

                    if (lastData == null)
                    {
                        medicines.Add(new Medicine
                        {
                            Id = level2Category.Id,
                            MedicineId = level2Category.IllnessCategoryId,
                            MedicineGenerated = level2Category.MedicineGenerated,
                            Name = level2Category.Name,
                            CategoryName = level1Category.Category,
                            SearchType = SearchEnum.Level2Category,
                            IsDisabled = level2Category.IsDisabled
                        });
                    }
                    else
                    {
                        // Only the display fields and the disabled flag are refreshed; Id,
                        // MedicineId and MedicineGenerated stay as first stored.
                        lastData.Name = level2Category.Name;
                        lastData.CategoryName = level1Category.Category;
                        lastData.IsDisabled = level2Category.IsDisabled;
                    }
                }
                else
                {
                    ExtractLevel3(data, filteredLevel3, level2Category, level4Categories, medicines, level5Categories);
                }
            }
        }

        //Level3
        private static void ExtractLevel3(ApiRequestResult data, IEnumerable<Level3Category> filteredLevel3, Level2Category level2Category, List<Level4Category> level4Categories, List<Medicine> medicines, List<Level5Category> level5Categories)
        {
            var disabledLevel3Categories = data.Data?.Disabled?.Level3Categories;

            foreach (Level3Category level3Category in filteredLevel3)
            {
                level3Category.IsDisabled = level2Category.IsDisabled;
                if (disabledLevel3Categories != null && !level2Category.IsDisabled)
                {
                    level3Category.IsDisabled = disabledLevel3Categories.Any(e =>
                        e.GeneratedMedicine == level3Category.MedicineGenerated);
                }
                
                var filteredLevel4 = level4Categories.Where(e => e.MedicineId == level3Category.Id);
                level3Category.IsHasChild = filteredLevel4.Any();

                if (!level3Category.IsHasChild)
                {
                    // Level-3 entries are matched by parent id, generated value and Id, without
                    // checking SearchType.
                    var lastData = medicines.Where(e => e.MedicineId == level3Category.MedicineId).Where(e => e.MedicineGenerated == level3Category.MedicineGenerated).FirstOrDefault(e => e.Id == level3Category.Id);

                    if (lastData == null)
                    {
                        medicines.Add(new Medicine
                        {
                            Id = level3Category.Id,
                            MedicineId = level3Category.MedicineId,
                            MedicineGenerated = level3Category.MedicineGenerated,
                            Name = level3Category.Name,
                            CategoryName = level3Category.UpperCategoryName,
                            SearchType = SearchEnum.Level3Category,
                            IsDisabled = level3Category.IsDisabled
                        });
                    }
                    else
                    {
                        lastData.Name = level3Category.Name;
                        lastData.CategoryName = level3Category.UpperCategoryName;
                        lastData.IsDisabled = level3Category.IsDisabled;
                    }
                }
                else
                {
                    ExtractLevel4(data, filteredLevel4, level3Category, level5Categories, medicines);
                }
            }
        }

        //Level4
        private static void ExtractLevel4(ApiRequestResult data, IEnumerable<Level4Category> filteredLevel4, Level3Category level3Category, List<Level5Category> level5Categories, List<Medicine> medicines)
        {
            var disabledLevel4Categories = data.Data?.Disabled?.Level4Categories;
            foreach (Level4Category level4Category in filteredLevel4)
            {
                level4Category.IsDisabled = level3Category.IsDisabled;
                if (disabledLevel4Categories != null && !level3Category.IsDisabled)
                {
                    level4Category.IsDisabled = disabledLevel4Categories.Any(e =>
                        e.GeneratedMedicine == level4Category.MedicineGenerated);
                }
                
                // Level-5 children are matched by the level-4 MedicineId (its parent's id) plus
                // the level-4 Name, not by the level-4 Id. So level-4 categories that share a
                // parent and a name also share the same level-5 children.
                var filteredLevel5 = level5Categories
                    .Where(e => e.MedicineId == level4Category.MedicineId)
                    .Where(e => e.CategoryName == level4Category.Name);
                level4Category.IsHasChild = filteredLevel5.Any();

                if (!level4Category.IsHasChild)
                {
                    // Level-4 entries are matched only by generated value and Id.
                    var lastData = medicines.Where(e => e.MedicineGenerated == level4Category.MedicineGenerated).FirstOrDefault(e => e.Id == level4Category.Id);

                    if (lastData == null)
                    {
                        medicines.Add(new Medicine
                        {
                            Id = level4Category.Id,
                            MedicineId = level4Category.MedicineId,
                            MedicineGenerated = level4Category.MedicineGenerated,
                            Name = level4Category.Name,
                            CategoryName = level4Category.CategoryName,
                            SearchType = SearchEnum.Level4Category,
                            IsDisabled = level4Category.IsDisabled
                        });
                    }
                    else
                    {
                        lastData.Name = level4Category.Name;
                        lastData.CategoryName = level4Category.CategoryName;
                        lastData.IsDisabled = level4Category.IsDisabled;
                    }
                }
                else
                {
                    ExtractLevel5(data, filteredLevel5, level4Category, medicines);
                }
            }
        }

        //Level5
        private static void ExtractLevel5(ApiRequestResult data, IEnumerable<Level5Category> filteredLevel5, Level4Category level4Category, List<Medicine> medicines)
        {
            var disabledLevel5Categories = data.Data?.Disabled?.Level5Categories;

            foreach (Level5Category level5Category in filteredLevel5)
            {
                // Same inheritance rule as the upper levels: the parent's disabled state wins, and
                // the list is consulted only under an enabled parent.
                level5Category.IsDisabled = level4Category.IsDisabled;
                if (disabledLevel5Categories != null && !level4Category.IsDisabled)
                {
                    level5Category.IsDisabled = disabledLevel5Categories.Any(e =>
                        e.GeneratedMedicine == level5Category.MedicineGenerated);
                }
                
                // Level 5 has no children, so every category reached here gets an entry, looked up
                // by generated value and Id.
                var lastData = medicines.Where(e => e.MedicineGenerated == level5Category.MedicineGenerated).FirstOrDefault(e => e.Id == level5Category.Id);

                if (lastData == null)
                {
                    medicines.Add(new Medicine
                    {
                        Id = level5Category.Id,
                        MedicineId = level5Category.MedicineId,
                        MedicineGenerated = level5Category.MedicineGenerated,
                        Name = level5Category.Name,
                        CategoryName = level5Category.CategoryName,
                        SearchType = SearchEnum.Level5Category,
                        IsDisabled = level5Category.IsDisabled
                    });
                }
                else
                {
                    lastData.Name = level5Category.Name;
                    lastData.CategoryName = level5Category.CategoryName;
                    lastData.IsDisabled = level5Category.IsDisabled;
                }
            }
        }

        /// <summary>
        /// Copies whatever the barrel holds under the key into the caller's list. A null result
        /// leaves the list empty, so a first run starts from nothing.
        /// </summary>
        private void AddExistingList<T>(List<T> list, string barrelConstant)
        {
            var existingList = _barrel.Get<IList<T>>(barrelConstant);
            if (existingList != null)
            {
                list.AddRange(existingList);
            }
        }
        
        private void SaveList<T>(List<T> list, string barrelConstant)
        {
            // Replaces the whole stored list under the key, and the 30-day expiry restarts on each
            // save.
            _barrel.Add(barrelConstant, list, TimeSpan.FromDays(30));
        }
    }
}
