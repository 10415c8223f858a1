// Stand-in for modernhttpclient's NativeMessageHandler: plain .NET HTTP.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
