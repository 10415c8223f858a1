// Headless stand-in for Android.App.Activity (Mono.Android): only the lifecycle entry point and
// the theme a real activity would apply.
namespace Android.App
{
    public class Activity
    {
        /// <summary>
        /// The style resource id last passed to <see cref="SetTheme"/>; 0 until then.
        /// </summary>
        public int ThemeResId { get; private set; }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        public void SetTheme(int resId)
        {
            ThemeResId = resId;
        }
    }
}
