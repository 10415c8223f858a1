using System;
using System.IO;
using System.Reflection;
using BriviTec.Mobile.Extensions;
using BriviTec.Mobile.Services;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.Utils;
using MonkeyCache;

namespace BriviTec.Mobile.Tests
{
    /// <summary>
    /// What the tests of single parts start from: a fresh app data folder and the app's own mapping.
    /// </summary>
    internal static class Fresh
    {
        public static string DataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "pnf-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return folder;
        }

        public static IBarrel Barrel()
        {
            DataFolder();
            MonkeyCacheUtils.Init();
            return MonkeyCache.SQLite.Barrel.Current;
        }

        /// <summary>
        /// AutoMapper takes its configuration once a process, so this goes through the app's own
        /// guarded start-up step.
        /// </summary>
        public static IAutoMapperService Mapper()
        {
            typeof(PrismApplicationExtension).GetMethod("InitializeAutoMapper", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, null);
            return new AutoMapperService();
        }
    }
}
