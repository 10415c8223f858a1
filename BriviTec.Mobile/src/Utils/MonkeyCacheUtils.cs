/*
 * Sets the MonkeyCache SQLite application id, which has to be done before the barrel cache is
 * first used.
 */
using System;
using BriviTec.Mobile.Services;
using BriviTec.Mobile.Services.Interfaces;

namespace BriviTec.Mobile.Utils
{
    public static class MonkeyCacheUtils
    {
        public static void Init() => MonkeyCache.SQLite.Barrel.ApplicationId = "TALDAVEX";
    }
}
