/*
 * Starts the main window after a few startup checks, or instead converts a file named on the
 * command line. Main refuses to run from under the temp folder and stops when more than one
 * QuavaZa_Update process is running. Any argument goes to ffmpeg, and Main then returns. With no
 * arguments, Main installs two exception handlers, prepares directories, moves bundled files and
 * runs Home. OnThreadException keeps an error.txt stamp across runs, so its repair step is skipped
 * while the stamp is recent.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.IO;
using System.Diagnostics;


namespace Launcher
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                string startupPath = Application.StartupPath;
                string tempPath = Path.GetTempPath();
                // StartsWith is a plain prefix test on the path text, so starting from any folder
                // under the user's temp path is refused, and the message asks the user to extract
                // the files first.
                if (startupPath.StartsWith(tempPath))
                {
                    System.Windows.Forms.MessageBox.Show("此文件还在编译包里面。还没释放出来！", "释放文件后，再打开此文件", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }
                // i counts the matching processes, and for every process after the first, a .lk
                // marker file is written next to that process's executable.
                int i = 0;
                foreach(Process process in Process.GetProcessesByName("QuavaZa_Update"))
                {
                    if(i++ > 0)
                    {
                        try
                        {
                            // MainModule can throw for a process that cannot be inspected; the
                            // empty catch skips that process without ending the loop.
                            File.WriteAllText(new FileInfo(process.MainModule.FileName).DirectoryName + "/我占用了.lk", "");
                        }
                        catch { }
                    }
                }
                // With two or more matching processes, e.g. i = 2, Main returns before any
                // argument handling or UI; with zero or one it carries on.
                if (i > 1) { return; }


                // Any argument selects conversion mode: only args[0] is read, and Main returns
                // afterwards whether or not the conversion started.
                if (args.Length != 0)
                {
                    try
                    {
                        FileInfo f = new FileInfo(args[0]);
                        if (f.Exists)
                        {
                            string ff = f.FullName;
                            // ChangeExtension builds the output path in the input's folder, e.g.
                            // C:\v\a.flv becomes C:\v\a.mp4.
                            ff = Path.ChangeExtension(ff, ".mp4");
                            Process p = new Process();
                            p.StartInfo.FileName = Common.PubliConfig.FFMPEGFilePath;
                            // "-c:v copy -c:a copy" copies both streams without re-encoding, so
                            // only the container changes; both paths are quoted so that spaces
                            // survive.
                            p.StartInfo.Arguments = string.Format("-i \"{0}\" -c:v copy -c:a copy \"{1}\"", f.FullName, ff);
                            // The process is started but not waited on, so Main returns while
                            // ffmpeg may still be running.
                            p.Start();
                        }
                    }
                    catch { }
                    return;
                }

                // CatchException sends UI-thread exceptions to OnThreadException instead of the
                // default dialog; WinForms requires this before the first window is created, hence
                // before Application.Run.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
                // Exceptions on other threads bypass ThreadException and arrive at
                // OnUnhandledException instead.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
                // Directories are created before files are moved because File.Copy fails on a
                // missing target folder, and MoveFile would then silently leave the file behind.
                EnsureDirectories();
                MoveBundledFiles();
                // Both rendering settings must be applied before any window exists, or WinForms
                // throws.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new global::QuavaZa.Home());
            }
            catch (Exception ex)
            {
                // This catch covers failures during startup and inside Application.Run, and only
                // ex.Message reaches the user.
                string error = "";
                string header = "运行异常界面" + DateTime.Now.ToString() + "\r\n";
                if (ex != null)
                {
                    error = string.Format(header + "{0}\r\nMessage:{1}\r\nStackTrace:{2}", ex.GetType().Name, ex.Message, ex.StackTrace);
                }
                else
                {
                    error = string.Format("System.Exception:{0}", ex);
                }
                MessageBox.Show("界面 捕获到未处理异常:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles exceptions from the UI thread. The message is lowercased and stripped of CRLFs,
        /// then checked for each repair marker. On a match, it shows the error, starts the updater
        /// from the startup folder (downloading it first if absent), stamps error.txt and ends the
        /// process. Otherwise it only shows the message, and the application keeps running.
        /// </summary>
        static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            string error = "";
            string header = "运行异常界面" + DateTime.Now.ToString() + "\r\n";
            Exception ex = e.Exception;
            if (ex != null)
            {
                error = string.Format(header+"{0}\r\nMessage:{1}\r\nStackTrace:{2}", ex.GetType().Name, ex.Message, ex.StackTrace);
            }
            else
            {
                error = string.Format("System.Exception:{0}", e);
            }
            string errorStampPath = Application.StartupPath + "/error.txt";
            // Matching is by substring on lowercase text, so a message containing "GDI+" matches
            // the marker "gdi+".
            string[] repairMarkers = new[] { "webclient", "gdi+", "外部", "types", "private.uri", "invalidoperationexcept", "8000ffff", "80004005" };
            if (File.Exists(errorStampPath))
            {
                // error.txt holds the ConvertDateTimeInt value from the last repair. If now is
                // less than 600 past it (e.g. stored 1000, now 1300 gives 300), the marker list is
                // emptied, so the error is only shown.
                if (Common.NewC.ConvertDateTimeInt(DateTime.Now) - Convert.ToInt32(File.ReadAllText(errorStampPath)) < 600)
                {
                    repairMarkers = new string[] { };
                }
            }
            foreach (string l in repairMarkers)
            {
                if (ex.Message.ToLower().Replace("\r\n", "").Contains(l))
                {
                    string updatepath = Application.StartupPath + "/QuavaZa_Update.exe";
                    System.Windows.Forms.MessageBox.Show("程序运行出错！ 错误信息：" + ex.Message + "\r\n点击确定，开始下载修复", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (File.Exists(updatepath))
                    {
                        System.Diagnostics.Process.Start(updatepath);
                    }
                    else
                    {
                        // The random query value makes each request URL distinct.
                        string address = "http://download.quavaza.com/QuavaZa_Update.exe?q=" + new Random().NextDouble().ToString();
                        WebClient w = new WebClient();
                        // DownloadFile blocks the UI thread until the file is saved, and any
                        // failure here throws out of the handler.
                        w.DownloadFile(address, updatepath);
                        System.Diagnostics.Process.Start(updatepath);
                    }
                    // The stamp is written only after the updater has started, and
                    // Environment.Exit then ends the process, so no second marker is ever tested.
                    File.WriteAllText(errorStampPath, Common.NewC.ConvertDateTimeInt(DateTime.Now).ToString());
                    Environment.Exit(0);

                }
            }

            System.Windows.Forms.MessageBox.Show("程序运行出错！ 错误信息：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Reports exceptions from non-UI threads without any repair step; the runtime still ends
        /// the process after this handler returns when the exception is terminating.
        /// </summary>
        static void OnUnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            string error = "";
            Exception ex = e.ExceptionObject as Exception;
            string header = "运行异常界面" + DateTime.Now.ToString() + "\r\n";
            if (ex != null)
            {
                error = string.Format(header + "Message:{0}\r\nStackTrace:{1}", ex.Message, ex.StackTrace);
            }
            else
            {
                error = string.Format("System.Exception:{0}", e);
            }
            MessageBox.Show("运行出现异常，错误信息：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Creates the config and OrderExeDir folders when they are absent; any failure is
        /// swallowed, so startup continues without them.
        /// </summary>
        static void EnsureDirectories()
        {
            try
            {

                if (!System.IO.Directory.Exists(Common.PubliConfig.ConfigDir)) System.IO.Directory.CreateDirectory(Common.PubliConfig.ConfigDir);
                if (!System.IO.Directory.Exists(Common.PubliConfig.OrderExeDir)) System.IO.Directory.CreateDirectory(Common.PubliConfig.OrderExeDir);
            }
            catch { }
        }

        /// <summary>
        /// Each file shipped next to the launcher is relocated once, because after the move the
        /// File.Exists check fails on later starts. The outer catch only sees errors from reading
        /// PubliConfig paths, and such an error skips the remaining moves.
        /// </summary>
        static void MoveBundledFiles()
        {
            try
            {
                if (File.Exists(Application.StartupPath + @"/ffmpeg.exe")) MoveFile(Application.StartupPath + @"/ffmpeg.exe", Common.PubliConfig.FFMPEGFilePath);
                if (File.Exists(Application.StartupPath + @"/curl-ca-bundle.crt")) MoveFile(Application.StartupPath + @"/curl-ca-bundle.crt", Common.PubliConfig.CurlSSLPath);
                if (File.Exists(Application.StartupPath + @"/myconfig.bgc")) MoveFile(Application.StartupPath + @"/myconfig.bgc", Common.PubliConfig.BgConfigPath);
                if (File.Exists(Application.StartupPath + @"/myconfig.bgi")) MoveFile(Application.StartupPath + @"/myconfig.bgi", Common.PubliConfig.BgImagePath);
                if (File.Exists(Application.StartupPath + @"/QuavaZa_Update.exe")) MoveFile(Application.StartupPath + @"/QuavaZa_Update.exe", Application.StartupPath + @"/" + "插件" + @"/QuavaZa_Update.exe");
                if (File.Exists(Application.StartupPath + @"/IronPython.Modules.dll")) MoveFile(Application.StartupPath + @"/IronPython.Modules.dll", Common.PubliConfig.IronPython_Modules);
                if (File.Exists(Application.StartupPath + @"/Microsoft.Dynamic.dll")) MoveFile(Application.StartupPath + @"/Microsoft.Dynamic.dll", Common.PubliConfig.Microsoft_Dynamic);
                if (File.Exists(Application.StartupPath + @"/Microsoft.Scripting.AspNet.dll")) MoveFile(Application.StartupPath + @"/Microsoft.Scripting.AspNet.dll", Common.PubliConfig.Microsoft_Scripting_AspNet);
                if (File.Exists(Application.StartupPath + @"/Microsoft.Scripting.dll")) MoveFile(Application.StartupPath + @"/Microsoft.Scripting.dll", Common.PubliConfig.Microsoft_Scripting);
                if (File.Exists(Application.StartupPath + @"/Microsoft.Scripting.Metadata.dll")) MoveFile(Application.StartupPath + @"/Microsoft.Scripting.Metadata.dll", Common.PubliConfig.Microsoft_Scripting_Metadata);
                if (File.Exists(Application.StartupPath + @"/danmaku2ass_cl_3.3.1_build4.exe")) MoveFile(Application.StartupPath + @"/danmaku2ass_cl_3.3.1_build4.exe", Common.PubliConfig.Danmu2AssFilePath);
                if (File.Exists(Application.StartupPath + @"/curl.exe")) MoveFile(Application.StartupPath + @"/curl.exe", Common.PubliConfig.CurlPath);
                if (File.Exists(Application.StartupPath + @"/QuavaZa.exe.inis")) MoveFile(Application.StartupPath + @"/QuavaZa.exe.inis", Common.PubliConfig.ConfigFilePath);
            }
            catch { }
        }

        /// <summary>
        /// Uses copy-with-overwrite then delete instead of File.Move, which fails when the target
        /// exists; if the copy throws, the delete never runs, so the source stays for the next
        /// start.
        /// </summary>
        static void MoveFile(string source, string target)
        {
            try
            {
                File.Copy(source, target, true); File.Delete(source);
            }
            catch { }
        }
    }
}
