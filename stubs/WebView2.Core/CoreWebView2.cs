// Run-time stand-in for Microsoft.Web.WebView2.Core (the browser engine can't run here): only the
// members 021_WebView2Control calls. It keeps the settings it is given and fetches nothing.
using System;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();

        public CoreWebView2CookieManager CookieManager { get; } = new CoreWebView2CookieManager();

        /// <summary>The page's title: here the address shown, as nothing is fetched.</summary>
        public string DocumentTitle { get; set; } = "";
    }

    public class CoreWebView2Settings
    {
        public bool AreDevToolsEnabled { get; set; } = true;

        public bool AreDefaultContextMenusEnabled { get; set; } = true;
    }

    public class CoreWebView2CookieManager
    {
        /// <summary>How often the cookies were cleared; the stand-in holds none.</summary>
        public int DeletedAll { get; private set; }

        public void DeleteAllCookies()
        {
            DeletedAll++;
        }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess => true;
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
    }

    public class CoreWebView2SourceChangedEventArgs : EventArgs
    {
    }
}
