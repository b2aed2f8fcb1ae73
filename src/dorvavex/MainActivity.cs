using System;

using Android.App;
using Android.OS;
using Android.Webkit;

namespace dorvavex
{
    /// <summary>
    /// The in-app browser: HelloWebViewClient decides every link and page scripts reach
    /// MyJSInterface as "CSharp".
    /// </summary>
    [Activity(Label = "zenlarel.com - Ekonomik Uçak Bileti")]
    public class MainActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            WebView webView = new WebView(this);
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebViewClient(new HelloWebViewClient(this));
            webView.AddJavascriptInterface(new MyJSInterface(this), "CSharp");
            SetContentView(webView);
            webView.LoadUrl("https://zenlarel.com");
        }
    }
}
