// Stand-in for Android's web view and toasts: shows on standard output each page loaded and each
// toast. A tapped link goes to the view's client as on a device; a page script's call reaches only
// a [JavascriptInterface] method of an object added under that name, with JavaScript enabled.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    internal class WebResourceRequest : IWebResourceRequest
    {
        public Android.Net.Uri Url { get; set; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        /// <summary>
        /// As on a device, the request form hands on to the URL form, and false lets the view load.
        /// </summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return ShouldOverrideUrlLoading(view, request.Url.ToString());
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }
    }

    public class WebView : View
    {
        private List<string> history = new List<string>();
        private WebViewClient client;
        private Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebSettings Settings { get; } = new WebSettings();

        public WebView(Context context) : base(context)
        {
        }

        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client;
        }

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName)
        {
            interfaces[interfaceName] = obj;
        }

        public void LoadUrl(string url)
        {
            history.Add(url);
            Console.WriteLine("page: " + url);
        }

        public void StopLoading()
        {
        }

        public void GoBack()
        {
            if (history.Count < 2)
                return;
            history.RemoveAt(history.Count - 1);
            Console.WriteLine("page: " + history[history.Count - 1]);
        }

        /// <summary>
        /// A link that the user taps in the page.
        /// </summary>
        public void Tap(string url)
        {
            if (client == null || !client.ShouldOverrideUrlLoading(this, new WebResourceRequest() { Url = Android.Net.Uri.Parse(url) }))
                LoadUrl(url);
        }

        /// <summary>
        /// A page script's call of name.method(argument).
        /// </summary>
        public void RunScript(string name, string method, string argument)
        {
            Java.Lang.Object obj;
            MethodInfo m = null;
            if (Settings.JavaScriptEnabled && interfaces.TryGetValue(name, out obj))
                m = obj.GetType().GetMethod(method);
            if (m == null || m.GetCustomAttribute<JavascriptInterfaceAttribute>() == null)
                Console.WriteLine("script error: {0}.{1} is not a function", name, method);
            else
                m.Invoke(interfaces[name], new object[] { argument });
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast : Java.Lang.Object
    {
        private string text;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast() { text = text };
        }

        public void Show()
        {
            Console.WriteLine("toast: " + text);
        }
    }
}
