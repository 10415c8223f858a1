// Stand-in for Acr.UserDialogs: the device's loading dialogs, alerts and toasts are not rebuilt, so
// each is shown as a line on standard output.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
        void Hide();
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null);

        /// <summary>
        /// Completes as if the user tapped OK.
        /// </summary>
        Task AlertAsync(string message, string title = null);

        void Toast(string message);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; private set; }

        public static void Init(Android.App.Activity activity) => Instance = new UserDialogs();

        public IProgressDialog Loading(string title = null)
        {
            Console.WriteLine($"[Loading] {title}");
            return new ProgressDialog(title);
        }

        public Task AlertAsync(string message, string title = null)
        {
            Console.WriteLine($"[Alert] {title}: {message}");
            return Task.CompletedTask;
        }

        public void Toast(string message) => Console.WriteLine($"[Toast] {message}");

        private class ProgressDialog : IProgressDialog
        {
            private readonly string _title;

            public ProgressDialog(string title)
            {
                _title = title;
            }

            public void Hide() => Console.WriteLine($"[Loading hidden] {_title}");

            public void Dispose() => Hide();
        }
    }
}
