// Stand-in for the Java bridge types of Xamarin.Android.
using System;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute
    {
    }
}
