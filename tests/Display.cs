using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Pyramid.Tests
{
    /// <summary>
    /// Gives the windows of the tests an X display: the one set in DISPLAY, else an Xvfb of their own.
    /// </summary>
    static class Display
    {
        static Process xvfb;

        public static void Ensure()
        {
            lock (typeof(Display))
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) || Environment.OSVersion.Platform != PlatformID.Unix)
                    return;
                for (int n = 90; n < 120; n++)
                {
                    if (File.Exists("/tmp/.X" + n + "-lock"))
                        continue;
                    xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + n + " -screen 0 1024x768x24 -nolisten tcp") { UseShellExecute = false });
                    for (int i = 0; i < 50 && !File.Exists("/tmp/.X11-unix/X" + n); i++)
                        Thread.Sleep(100);
                    Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
                    AppDomain.CurrentDomain.ProcessExit += delegate { try { xvfb.Kill(); } catch (InvalidOperationException) { } };
                    return;
                }
            }
        }
    }
}
