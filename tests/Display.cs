using System;
using System.Diagnostics;

namespace Pyramid.Tests
{
    /// <summary>
    /// Gives the windows of the tests an X display: the one set in DISPLAY, else an Xvfb of their own, which
    /// picks a free display number and ends when the test process does.
    /// </summary>
    static class Display
    {
        public static void Ensure()
        {
            lock (typeof(Display))
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) || Environment.OSVersion.Platform != PlatformID.Unix)
                    return;
                int parent = Process.GetCurrentProcess().Id;
                Process xvfb = Process.Start(new ProcessStartInfo("bash", "-c \"Xvfb -displayfd 1 -screen 0 1024x768x24 -nolisten tcp & x=$!; "
                    + "while kill -0 " + parent + " 2>/dev/null; do sleep 1; done; kill $x\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                string display = xvfb.StandardOutput.ReadLine();
                Environment.SetEnvironmentVariable("DISPLAY", ":" + display.Trim());
            }
        }
    }
}
