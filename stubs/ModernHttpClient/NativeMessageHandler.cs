// Stand-in for modernhttpclient's NativeMessageHandler: plain .NET HTTP. On a device the native
// handler outlives the HttpClients that wrap it, so disposing a client leaves it usable here too.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        protected override void Dispose(bool disposing)
        {
        }
    }
}
