/*
 * Starts a local Python HTTP server on a free loopback port and routes all web traffic through it
 * as a proxy. It also points the program's configured folders and helper-tool paths at a fresh
 * temporary folder. As an xUnit collection fixture, one instance is shared by every test in the
 * "site" collection. Set and Recorded reach the server by the host stub.local, so they depend on
 * the proxy the constructor installs. Dispose kills the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace QuavaZa.Tests
{
    /// <summary>
    /// Starts the site stand-in (stubs/site/server.py) once and sends every request of the
    /// process, and of the programs it starts, to it through the proxy setting.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Proxy;
        private readonly Process server;

        public Site()
        {
            // Port 0 makes the OS choose a free port. The listener is stopped at once so the
            // server can bind that port number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Proxy = "http://127.0.0.1:" + port;
            server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(Root, "stubs", "site", "server.py")}\" {port}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first output line, which is taken as the sign
            // that it is listening, before any request goes out.
            server.StandardOutput.ReadLine();
            // Child processes such as curl inherit the http_proxy variable, while DefaultWebProxy
            // covers WebRequest and WebClient in this process.
            Environment.SetEnvironmentVariable("http_proxy", Proxy);
            WebRequest.DefaultWebProxy = new WebProxy(Proxy);
            string home = NewDir();
            // home already ends with a separator. Config, Temp and bin keep a trailing separator,
            // but Download and Language do not.
            Common.PubliConfig.ConfigDir = home + "Config" + Path.DirectorySeparatorChar;
            Common.PubliConfig.TempDir = home + "Temp" + Path.DirectorySeparatorChar;
            Common.PubliConfig.DownloadDir = home + "Download";
            Common.PubliConfig.OrderExeDir = home + "bin" + Path.DirectorySeparatorChar;
            Common.PubliConfig.LanguageDir = home + "Language";
            foreach (var dir in new[] { Common.PubliConfig.ConfigDir, Common.PubliConfig.TempDir, Common.PubliConfig.DownloadDir, Common.PubliConfig.OrderExeDir })
                Directory.CreateDirectory(dir);
            Directory.CreateDirectory(Common.PubliConfig.LanguageDir);
            File.Copy(Path.Combine(Root, "QuavaZa", "Language", "zh-cn.json"), Path.Combine(Common.PubliConfig.LanguageDir, "zh-cn.json"));
            File.Copy("/usr/bin/curl", Common.PubliConfig.CurlPath);
            File.Copy("/usr/bin/ffmpeg", Common.PubliConfig.FFMPEGFilePath);
            // The helper programs the stand-in serves are this machine's own.
            Common.PubliConfig.FFMPEGFileMD5 = Common.NewC.GetMD5HashFromFile("/usr/bin/ffmpeg");
            Common.PubliConfig.CurlMd5 = Common.NewC.GetMD5HashFromFile("/usr/bin/curl").ToUpper();
            Common.PubliConfig.CurlSSLMd5 = Common.NewC.GetMD5HashFromFile("/etc/ssl/certs/ca-certificates.crt").ToUpper();
            Common.PubliConfig.MonitorClip = Common.PubliConfig.PlayDownedSound = false;
            // The update check holds off for 600 s after this stamp.
            File.WriteAllText(System.Windows.Forms.Application.StartupPath + "/dlaskdowndate", Common.NewC.ConvertDateTimeInt(DateTime.Now).ToString());
        }

        public void Dispose()
        {
            // Any error from Kill, such as the process having already exited, is swallowed so
            // disposal itself never throws.
            try { server.Kill(); } catch { }
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "site", "server.py"))) dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>Changes the stand-in's data at a dotted path to a JSON value.</summary>
        public static void Set(string path, string json)
        {
            // Both values are URL-escaped, so a path like a.b and JSON like {"x":1} pass intact.
            // The reply is discarded.
            new WebClient().DownloadString("http://stub.local/set?path=" + Uri.EscapeDataString(path) + "&value=" + Uri.EscapeDataString(json));
        }

        /// <summary>What the program reported to the stand-in.</summary>
        public static string Recorded()
        {
            return new WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString("http://stub.local/recorded");
        }

        /// <summary>A new empty folder for one test.</summary>
        public static string NewDir()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets its own
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), "quavaza-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir + Path.DirectorySeparatorChar;
        }
    }

    /// <summary>
    /// Test classes marked [Collection("site")] share one Site and are not run in parallel with one
    /// another.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
