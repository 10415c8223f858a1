// Headless stand-in for the Android launcher (no Mono.Android counterpart): starts the activity
// marked [Activity(MainLauncher = true)], as the device does when the app icon is tapped.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Android.App
{
    public static class ActivityLauncher
    {
        /// <summary>
        /// Finds the main launcher activity in <paramref name="assembly"/>, creates it and runs its
        /// OnCreate with no saved state.
        /// </summary>
        public static Activity LaunchMainActivity(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            var launchers = assembly.GetTypes()
                .Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract)
                .Where(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                .ToList();
            if (launchers.Count != 1)
            {
                throw new InvalidOperationException(
                    $"Expected one activity with [Activity(MainLauncher = true)] in {assembly.GetName().Name}, found {launchers.Count}.");
            }

            var activity = (Activity)Activator.CreateInstance(launchers[0]);
            var onCreate = typeof(Activity).GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                onCreate.Invoke(activity, new object[] { null });
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return activity;
        }
    }
}
