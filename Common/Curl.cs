using System.Diagnostics;
using System.IO;

namespace Common
{
    /// <summary>Downloads through the curl program at PubliConfig.CurlPath.</summary>
    public static class Curl
    {
        /// <summary>
        /// Fetches a whole file and waits for it. overwrite false continues a partial file.
        /// </summary>
        public static bool DownFile(string url, string file, bool overwrite)
        {
            return Run(string.Format("-s -f -L {0}-o \"{1}\" \"{2}\"", overwrite ? "" : "-C - ", Native(file), url)) == 0;
        }

        /// <summary>
        /// Fetches the bytes range[0]..range[1] of url into blockFile; false when the job failed.
        /// finishPath is where the block was written.
        /// </summary>
        public static bool DownFile(string url, string blockFile, long[] range, int av, double p, int type, out string finishPath, string tempFile)
        {
            finishPath = blockFile;
            int code = Run(string.Format("-s -f -L -r {0}-{1} -o \"{2}\" \"{3}\"", range[0], range[1], Native(blockFile), url));
            FileInfo block = new FileInfo(blockFile);
            bool ok = code == 0 && block.Exists && block.Length == range[1] - range[0] + 1;
            NewC.SetLog(av, p, type, string.Format("curl {0}-{1}: {2}", range[0], range[1], ok ? "ok" : "exit " + code));
            return ok;
        }

        /// <summary>The path with the separators of this system, for a program outside (curl, ffmpeg).</summary>
        public static string Native(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        private static int Run(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(PubliConfig.CurlPath, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
