/*
 * Handles every link navigation in a WebView. Links starting with the wa.me or whatsapp prefixes
 * are stopped and replaced by a fixed whatsapp send link opened through the system launcher. All
 * other URLs are reloaded into the same view.
 */
using System;
using Android.Webkit;
using Xamarin.Essentials;

namespace dorvavex
{
    public class HelloWebViewClient : WebViewClient
    {
        public MainActivity mActivity;

        public HelloWebViewClient(MainActivity mActivity)
        {
            this.mActivity = mActivity;
        }

        /** For API 24+ */
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            string url = request.Url.ToString();
            checkurl(url, view);
            // Returning true cancels the WebView's own handling, so the page changes only through
            // checkurl.
            return true;
        }

        /** For API 23 or earlier */
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            checkurl(url, view);
            return true;
        }

        private void checkurl(string url, WebView view)
        {
            if (MyControls.StringHelper.StartsWith(url, "https://wa.me") || MyControls.StringHelper.StartsWith(url,"whatsapp"))
            {
                view.StopLoading();
                try
                {
                    string uriname = "whatsapp://send?phone=900000000000&text=Merhaba. Uçak bileti ile ilgili bilgi istiyorum.";
                    Launcher.OpenAsync(uriname);
                }
                catch (Exception)
                {
                    // If opening the link throws, the view goes back one step in its history.
                    view.GoBack();
                }
            }
            else
            {
                view.LoadUrl(url);
            }
        }
    }
}
