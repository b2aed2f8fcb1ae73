/*
 * Exposes two methods to page script. Each ignores its string argument and shows a short toast on
 * the activity given to the constructor.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Interop;
using Xamarin.Essentials;
using MyControls;

namespace dorvavex
{
    public class MyJSInterface : Java.Lang.Object
    {
        private MainActivity context;

        public MyJSInterface(MainActivity context)
        {
            this.context = context;
        }


        /// <summary>
        /// The Export attribute makes the method visible to Java, so page script can call it.
        /// </summary>
        [JavascriptInterface][Export]
        public void Run(string clientvalue)
        {
            Toast.MakeText(context, "Hello from C# RUN Calisti", ToastLength.Short).Show();
        }

        [JavascriptInterface][Export]
        public void ShowToast(string uyeid)
        {
            Toast.MakeText(context, "Hello from C#" , ToastLength.Short).Show();
        }
    }
}
