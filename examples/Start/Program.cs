// The start: launches MainActivity on the Android stand-in, as Android does when the app is opened,
// and prints which page shows.
using System;
using Android.App;
using BriviTec.Mobile.Droid;
using Xamarin.Forms.Platform.Android;

namespace Start
{
    public static class Program
    {
        public static void Main()
        {
            var activity = (FormsAppCompatActivity)ActivityLauncher.LaunchMainActivity(typeof(MainActivity).Assembly);
            var mainPage = Xamarin.Forms.Application.Current.MainPage;
            Console.WriteLine($"Main page: {mainPage?.GetType().Name}; showing: {activity.ShowingPage?.GetType().Name}");
        }
    }
}
