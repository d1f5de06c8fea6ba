using System;
using System.Diagnostics;
using System.IO;
using Telvenex.Mind.Config;
using Xunit;

namespace Pyramid.Tests
{
    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<SqlServerStandIn>
    {
    }

    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer, built with the tests) on a free loopback port with a
    /// new data file, and points the program at it: the settings are written through SQLConfig into a
    /// registry folder of this run (MONO_REGISTRY_PATH). Tests of the collection "database" use it.
    /// </summary>
    public sealed class SqlServerStandIn : IDisposable
    {
        readonly Process server;
        readonly string dir = Path.Combine(Path.GetTempPath(), "pyramid-db-" + Guid.NewGuid().ToString("N"));

        public SqlServerStandIn()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "SqlServer")))
                root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
            string dll = Path.Combine(root, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServer.dll");
            Directory.CreateDirectory(dir);
            server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port 0 --data \"" + Path.Combine(dir, "Mind.db") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string line = server.StandardOutput.ReadLine();  // listening on 127.0.0.1:PORT
            if (line == null || !line.StartsWith("listening on "))
                throw new InvalidOperationException("the SQL Server stand-in did not start");

            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            SQLConfig settings = new SQLConfig();
            settings.appname = "Mind";
            settings.IntegratedAuthentication = false;
            settings.Server = line.Substring("listening on ".Length).Replace(':', ',');
            settings.Database = "Mind";
            settings.User = "sa";
            settings.Password = "";
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(dir, true);
        }
    }
}
