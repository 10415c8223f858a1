/*
 * Builds a small formulary of DTOs for tests and writes it into a barrel. Tree returns a new
 * five-level SubData on each call. Result wraps up to three such trees as the added, updated and
 * disabled parts of an ApiRequestResult. Save hands each level's added and updated lists to that
 * level's repository, then passes all three trees through Result to AggregateMedicineRepository.
 */
using System.Collections.Generic;
using BriviTec.Mobile.Models.Dtos;
using BriviTec.Mobile.Repositories;
using MonkeyCache;

namespace BriviTec.Mobile.Tests
{
    /// <summary>
    /// A small formulary with a leaf at every level: Salts (level 2), Cefalexin (level 3), Capsule
    /// (level 4) and 125 mg (level 5, under Suspension).
    /// </summary>
    internal static class Formulary
    {
        /// <summary>
        /// Rows at levels 2 to 5 name the row above them by id (IllnessCategoryId or MedicineId).
        /// Levels 4 and 5 also repeat that row's Name in CategoryName: Amoxicillin for both level 4
        /// rows, and Suspension for the single level 5 row.
        /// </summary>
        public static SubData Tree() => new SubData
        {
            Level1Categories = new List<Level1Category> { new Level1Category { Id = 1, Category = "Infections", MedicineGenerated = "L1-1" } },
            Level2Categories = new List<Level2Category>
            {
                new Level2Category { Id = 1, Name = "Antibacterials", IllnessCategoryId = 1, MedicineGenerated = "L2-1" },
                new Level2Category { Id = 2, Name = "Salts", IllnessCategoryId = 1, MedicineGenerated = "L2-2" }
            },
            Level3Categories = new List<Level3Category>
            {
                new Level3Category { Id = 1, Name = "Amoxicillin", MedicineId = 1, MedicineGenerated = "MED-1" },
                new Level3Category { Id = 2, Name = "Cefalexin", MedicineId = 1, MedicineGenerated = "MED-2" }
            },
            Level4Categories = new List<Level4Category>
            {
                new Level4Category { Id = 1, Name = "Capsule", MedicineId = 1, CategoryName = "Amoxicillin", MedicineGenerated = "SUB-1" },
                new Level4Category { Id = 2, Name = "Suspension", MedicineId = 1, CategoryName = "Amoxicillin", MedicineGenerated = "SUB-2" }
            },
            Level5Categories = new List<Level5Category>
            {
                new Level5Category { Id = 1, Name = "125 mg", MedicineId = 1, CategoryName = "Suspension", MedicineGenerated = "SUB2-1" }
            }
        };

        /// <summary>
        /// Any of the three trees may be left null; each call builds a new result, so no two
        /// callers share one.
        /// </summary>
        public static ApiRequestResult Result(SubData added = null, SubData updated = null, SubData disabled = null)
            => new ApiRequestResult { Data = new Data { Added = added, Updated = updated, Disabled = disabled } };

        /// <summary>
        /// Saves the lists as the sync does: each level's repository, then the medicines' walk.
        /// </summary>
        public static void Save(IBarrel barrel, SubData added, SubData updated = null, SubData disabled = null)
        {
            // The level repositories always get null as their third argument. Disabled lists reach
            // only the aggregate save in the last step, through Result. With added null, the
            // null-conditionals pass null lists rather than throwing.
            new Level1CategoryRepository(barrel).Save(added?.Level1Categories, updated?.Level1Categories, null);
            new Level2CategoryRepository(barrel).Save(added?.Level2Categories, updated?.Level2Categories, null);
            new Level3CategoryRepository(barrel).Save(added?.Level3Categories, updated?.Level3Categories, null);
            new Level4CategoryRepository(barrel).Save(added?.Level4Categories, updated?.Level4Categories, null);
            new Level5CategoryRepository(barrel).Save(added?.Level5Categories, updated?.Level5Categories, null);
            new AggregateMedicineRepository(barrel).Save(Result(added, updated, disabled));
        }
    }
}
