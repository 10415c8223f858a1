// Stand-in for Xam.Plugin.WebView: FormsWebView holds its Source and ContentType; a native renderer
// would draw it on a device. A LocalFile source names a file in the app's assets.
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public enum WebViewContentType
    {
        Internet,
        LocalFile,
        StringData
    }

    public class FormsWebView : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(FormsWebView));

        public static readonly BindableProperty ContentTypeProperty =
            BindableProperty.Create(nameof(ContentType), typeof(WebViewContentType), typeof(FormsWebView), WebViewContentType.Internet);

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public WebViewContentType ContentType
        {
            get => (WebViewContentType)GetValue(ContentTypeProperty);
            set => SetValue(ContentTypeProperty, value);
        }
    }
}

namespace Xam.Plugin.WebView.Droid
{
    public static class FormsWebViewRenderer
    {
        /// <summary>
        /// Registers the native renderer on a device; here nothing draws.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
