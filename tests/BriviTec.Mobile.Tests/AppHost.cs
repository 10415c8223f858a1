using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using BriviTec.Mobile.Droid;
using PnfApi;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BriviTec.Mobile.Tests
{
    /// <summary>
    /// Runs the app as its host does: a fresh app data folder, the PNF API stand-in on a free
    /// loopback port with a copy of its data file, and MainActivity launched on the Android stand-in.
    /// What the device stand-ins print (toasts, alerts) is kept for the test to read.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        private static readonly StringWriter Buffer = new StringWriter();
        private static readonly TextWriter Output = CaptureConsole();
        private readonly int _outputStart;

        public AppHost()
        {
            var folder = Fresh.DataFolder();

            DataFile = Path.Combine(folder, "formulary.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "formulary.json"), DataFile);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new PnfApiServer($"http://127.0.0.1:{port}/api/", DataFile);
            Server.Start();
            Environment.SetEnvironmentVariable("PNF_API_BASE_URI", Server.Prefix);
            _outputStart = Read().Length;
        }

        public PnfApiServer Server { get; }

        public string DataFile { get; }

        public FormsAppCompatActivity Activity { get; private set; }

        public Page Showing => Activity.ShowingPage;

        /// <summary>
        /// What the device stand-ins printed since this host was made.
        /// </summary>
        public string Printed => Read().Substring(_outputStart);

        public void Launch()
            => Activity = (FormsAppCompatActivity)ActivityLauncher.LaunchMainActivity(typeof(MainActivity).Assembly);

        public T WaitFor<T>(Func<T> probe, string what) where T : class
        {
            T result = null;
            WaitUntil(() => (result = probe()) != null, what);
            return result;
        }

        public TPage WaitForPage<TPage>() where TPage : Page
            => WaitFor(() => Showing as TPage, $"{typeof(TPage).Name} to show (showing {Showing?.GetType().Name})");

        public void WaitUntil(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow.AddSeconds(15);
            while (!Safe(condition))
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException($"Waited in vain for {what}. Printed:\n{Printed}");
                Thread.Sleep(20);
            }
        }

        public static IEnumerable<Element> Descendants(Element element)
            => ((IElementController)element).LogicalChildren.SelectMany(e => new[] { e }.Concat(Descendants(e)));

        public static void Tap(Page page, string buttonText)
            => ((IButtonController)Descendants(page).OfType<Button>().Single(e => e.Text == buttonText)).SendClicked();

        /// <summary>
        /// Taps the first row the predicate accepts, once the list holds one, as a user's tap does.
        /// </summary>
        public void TapRow<TItem>(ListView list, Func<TItem, bool> predicate)
        {
            var index = -1;
            WaitUntil(() => (index = list.ItemsSource?.Cast<TItem>().ToList().FindIndex(e => predicate(e)) ?? -1) >= 0,
                "the row to tap");
            list.NotifyRowTapped(index, null);
        }

        public static IList<TItem> Rows<TItem>(ListView list) => list.ItemsSource?.Cast<TItem>().ToList() ?? new List<TItem>();

        public void Dispose() => Server.Dispose();

        private static bool Safe(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static TextWriter CaptureConsole()
        {
            var output = TextWriter.Synchronized(Buffer);
            Console.SetOut(output);
            return output;
        }

        /// <summary>
        /// The synchronised writer locks itself while writing, so reading under the same lock is safe.
        /// </summary>
        private static string Read()
        {
            lock (Output)
                return Buffer.ToString();
        }
    }
}
