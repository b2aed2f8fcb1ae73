// Stand-in for Xamarin.Essentials' Launcher on a device: shows each URI handed to it, and throws,
// as Android does, where no app on the device takes the URI's scheme.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>
        /// The URI schemes that an app on this device takes.
        /// </summary>
        public static List<string> Schemes = new List<string>() { "whatsapp" };

        public static Task OpenAsync(string uri)
        {
            if (!Schemes.Contains(uri.Substring(0, Math.Max(0, uri.IndexOf(':')))))
                throw new Exception("No app on the device takes " + uri);
            Console.WriteLine("launcher: " + uri);
            return Task.CompletedTask;
        }
    }
}
