// Stand-in for the Android API (activities, context, intents): shows on standard output what a
// device would show of the app's screens.
using System;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
    }

    public class Activity : Context
    {
        /// <summary>
        /// The activity on the screen.
        /// </summary>
        public static Activity Foreground { get; private set; }
        public object ContentView { get; private set; }

        /// <summary>
        /// On Android, an override that skips base.OnCreate throws SuperNotCalledException. This
        /// empty body makes no such check.
        /// </summary>
        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        public void SetContentView(int layoutResID)
        {
            ContentView = layoutResID;
            // The layout's name, from the app's generated Resource class.
            Type layout = GetType().Assembly.GetType(GetType().Assembly.GetCustomAttribute<ResourceDesignerAttribute>().FullName + "+Layout");
            foreach (FieldInfo f in layout.GetFields())
                if ((int)f.GetValue(null) == layoutResID)
                    Console.WriteLine("content: layout " + f.Name);
        }

        public void SetContentView(View view)
        {
            ContentView = view;
            Console.WriteLine("content: " + view.GetType().Name);
        }

        /// <summary>
        /// Created, then on the screen, then resumed, as on a device.
        /// </summary>
        internal static void Launch(Type type)
        {
            Activity activity = (Activity)Activator.CreateInstance(type);
            Console.WriteLine("screen: {0} \"{1}\"", type.Name, type.GetCustomAttribute<ActivityAttribute>().Label);
            activity.OnCreate(null);
            Foreground = activity;
            activity.OnResume();
        }
    }

    public class Application
    {
        public static Context Context { get; } = new Context();
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        /// <summary>
        /// Launch runs at once, so the new activity's OnCreate and OnResume have finished when this
        /// returns. On Android, StartActivity only queues the start, and OnStart runs between those
        /// two.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Android.App.Activity.Launch(intent.Component);
        }
    }

    public class Intent : Java.Lang.Object
    {
        internal Type Component;

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Runtime
{
    /// <summary>
    /// Names the app's generated Resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public string FullName { get; }
        public bool IsApplication { get; set; }

        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private string uri;

        public static Uri Parse(string uriString)
        {
            return new Uri() { uri = uriString };
        }

        public override string ToString()
        {
            return uri;
        }
    }
}
