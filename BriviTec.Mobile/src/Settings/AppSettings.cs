/*
 * Exposes two persisted values, the authenticated flag and the generated app id, stored through
 * Plugin.Settings with each property's name as its key. When a key has never been written, the
 * flag reads false and the id reads as an empty string.
 */
using System.Collections.Generic;
using BriviTec.Mobile.Settings.Interfaces;
using Plugin.Settings.Abstractions;

namespace BriviTec.Mobile.Settings
{
    public class AppSettings : IAppSettings
    {
        readonly ISettings _settings;

        public AppSettings(ISettings settings)
        {
            _settings = settings;
        }

        public bool IsAuthenticated
        {
            get => _settings.GetValueOrDefault(nameof(IsAuthenticated), false);
            set => _settings.AddOrUpdateValue(nameof(IsAuthenticated), value);
        }

        public string GeneratedAppId
        {
            get => _settings.GetValueOrDefault(nameof(GeneratedAppId), string.Empty);
            set => _settings.AddOrUpdateValue(nameof(GeneratedAppId), value);
        }
    }
}
