/*
 * Starts Device.dll as a child process for each test, writes user actions to its standard input
 * and checks what it prints after the main screen's page. Session first asserts the fixed start-up
 * lines, then sends all actions, closes input and collects output until the process exits. A
 * 30-second timer kills a process that stops responding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace dorvavex.Tests
{
    /// <summary>
    /// Runs the app on the device stand-in as its README command does.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// The line printed once the main page loads, which ends the start-up phase in Session.
        /// </summary>
        private const string Site = "page: https://zenlarel.com";
        /// <summary>
        /// Two different messaging links produce this same line, so the launched address does not
        /// depend on the link.
        /// </summary>
        private const string WhatsApp = "launcher: whatsapp://send?phone=900000000000&text=Merhaba. Uçak bileti ile ilgili bilgi istiyorum.";

        /// <summary>
        /// What the device shows after the main screen's page: the user types once the site is up.
        /// </summary>
        private static List<string> Session(string options, params string[] actions)
        {
            Process p = Process.Start(new ProcessStartInfo("dotnet", "Device.dll " + options) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true });
            // Disposing the timer when Session returns stops it from firing later. A kill closes
            // the output stream, so a pending read returns null and the assertions fail instead of
            // hanging.
            using (new Timer(_ => p.Kill(), null, 30000, Timeout.Infinite))
            {
                List<string> lines = new List<string>();
                string line;
                // If output ends before the site line, line is null and the next assertion fails.
                while ((line = p.StandardOutput.ReadLine()) != null && line != Site)
                    lines.Add(line);
                Assert.Equal(Site, line);
                Assert.Equal(new[] { "screen: SplashActivity \"zenlarel.com - Ekonomik Uçak Bileti\"", "content: layout splashLayout", "screen: MainActivity \"zenlarel.com - Ekonomik Uçak Bileti\"", "content: WebView" }, lines);
                lines.Clear();
                foreach (string a in actions)
                    p.StandardInput.WriteLine(a);
                // The loop below ends only when the process closes its output, so the device has
                // to exit once its input ends.
                p.StandardInput.Close();
                while ((line = p.StandardOutput.ReadLine()) != null)
                    lines.Add(line);
                p.WaitForExit();
                return lines;
            }
        }

        [Fact]
        public void SplashThenMainScreenWithTheSite()
        {
            Stopwatch sw = Stopwatch.StartNew();
            Assert.Empty(Session(""));
            // The whole run, start-up included, is expected to take at least 2000 ms.
            Assert.True(sw.ElapsedMilliseconds >= 2000);
        }

        [Fact]
        public void WhatsAppLinksGoToTheLauncherWithTheFixedUri()
        {
            Assert.Equal(new[] { WhatsApp, WhatsApp }, Session("", "https://wa.me/905551112233?text=x", "whatsapp://send?phone=1"));
        }

        [Fact]
        public void OrdinaryLinkLoadsInTheView()
        {
            Assert.Equal(new[] { "page: https://zenlarel.com/ucak-bileti" }, Session("", "https://zenlarel.com/ucak-bileti"));
        }

        [Fact]
        public void PageScriptsShowToasts()
        {
            // Calls made from page script are expected to reach C# code and show these toasts.
            Assert.Equal(new[] { "toast: Hello from C#", "toast: Hello from C# RUN Calisti" }, Session("", "CSharp.ShowToast(1)", "CSharp.Run(x)"));
        }

        [Fact]
        public void LauncherFailingGoesBack()
        {
            // With "--no-apps" the launch fails and the view returns to the page before /a, which
            // prints the site line again.
            Assert.Equal(new[] { "page: https://zenlarel.com/a", Site }, Session("--no-apps", "https://zenlarel.com/a", "https://wa.me/1"));
        }
    }
}
