// Stand-in for an Android device with the dorvavex app installed: starts the activity marked
// MainLauncher as the launcher does, then reads the user's actions from standard input, one a
// line: a URL is a link tapped in the page, and Name.Method(argument) a page script's call.
// With --no-apps no app on the device takes a URI handed to the launcher.
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Webkit;
using Xamarin.Essentials;

if (Array.IndexOf(args, "--no-apps") != -1)
    Launcher.Schemes.Clear();
foreach (Type t in Assembly.Load("dorvavex").GetTypes())
{
    ActivityAttribute a = t.GetCustomAttribute<ActivityAttribute>();
    if (a != null && a.MainLauncher)
        Application.Context.StartActivity(new Intent(Application.Context, t));
}

Regex call = new Regex(@"^(\w+)\.(\w+)\((.*)\)$");
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0)
        continue;
    // An action waits for a screen with a web view.
    WebView view = null;
    for (int i = 0; i < 100 && (view = Activity.Foreground?.ContentView as WebView) == null; i++)
        Thread.Sleep(100);
    Match m = call.Match(line);
    if (view == null)
        Console.WriteLine("no page on the screen");
    else if (m.Success)
        view.RunScript(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
    else
        view.Tap(line);
}
