// Headless stand-in for Android.App.ActivityAttribute (Mono.Android): the manifest settings of an
// activity, read by ActivityLauncher to find the main launcher.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }
}
