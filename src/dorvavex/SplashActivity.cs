/*
 * Splash screen shown at app launch: it shows the splash layout, and each time it resumes it
 * starts a background task that waits two seconds and then opens MainActivity. NoHistory keeps the
 * splash off the back stack.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;

namespace dorvavex
{
    [Activity(Label = "zenlarel.com - Ekonomik Uçak Bileti", MainLauncher = true, NoHistory = true, Theme = "@style/Theme.Splash")]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.splashLayout);
        }
        protected override void OnResume()
        {
            base.OnResume();
            System.Threading.Tasks.Task startupWork = new System.Threading.Tasks.Task(() => { SimulateStartup(); });
            startupWork.Start();
        }
        private async void SimulateStartup()
        {
            await System.Threading.Tasks.Task.Delay(2000); // Simulate a bit of startup work.
            StartActivity(new Intent(global::Android.App.Application.Context, typeof(MainActivity)));
        }
    }
}
