// Stand-in for the PNF web API server: command-line entry point.
// Usage: dotnet run --project stubs/PnfApi -- [prefix] [dataFile]
namespace PnfApi
{
    internal static class Program
    {
        private const string DefaultPrefix = "http://127.0.0.1:5080/api/";

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : DefaultPrefix;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "formulary.json");

            using var server = new PnfApiServer(prefix, dataFile);
            using var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };

            server.Start();
            Console.WriteLine($"PNF API stand-in listening on {server.Prefix} (data file {Path.GetFullPath(dataFile)}); Ctrl+C stops it.");
            stop.Wait();
        }
    }
}
