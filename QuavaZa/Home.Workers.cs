/*
 * Partial of the main form that holds its background jobs and most of its event handlers. The jobs
 * are the update check, the ffmpeg download with an MD5 check, background image loading, user info
 * loading, old file cleanup and an endless news ticker. They block with Thread.Sleep and reach
 * controls mostly through Invoke with a RefreshCallback bound to a small context object. The
 * handlers copy checkbox states into PubliConfig and call SaveSettings unless the sender's Tag is
 * set. They also keep the download tab captions counted, start queued downloads and watch the
 * clipboard and a show.dat marker file on a timer.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Common;
using Control;
using DSkin.Controls;
using Dal.bi;
using System.Text;
using System.Threading;
using Mode;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace QuavaZa
{
    public partial class Home : DSkin.Forms.DSkinForm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckForUpdate()
        {
            // Waits five seconds before any network work, so a startup call delays the check.
            Thread.Sleep(5000);
            try
            {
                UpdateChecker checker = new UpdateChecker();
                string fileName = Application.StartupPath + "\\dlaskdowndate";
                RefreshCallback callback;
                string mystring;
                // The dlaskdowndate file holds the NewC.ConvertDateTimeInt value of the last time
                // an update was offered. If fewer than 600 of those units have passed, the method
                // returns without going online.
                if (File.Exists(fileName))
                {
                    long num = Convert.ToInt64(File.ReadAllText(fileName));
                    if (NewC.ConvertDateTimeInt(DateTime.Now) - num < 600L)
                    {
                        return;
                    }
                }
                checker.WebC = new WebClient();
                checker.WebC.Encoding = Encoding.UTF8;
                // The update manifest is parsed into a dictionary that CheckForUpdates reads on
                // the UI thread.
                mystring = checker.WebC.DownloadString(PubliConfig.UpdataUrl);
                checker.Dic = JsonToDictionary.ToDictionary(mystring);
                checker.UseUpdate = false;
                callback = checker.CheckForUpdates;
                // Invoke runs synchronously on the UI thread, so by the next line UseUpdate
                // already holds whatever CheckForUpdates set. The prompt therefore can only follow
                // a positive check.
                Invoke(callback);
                if (checker.UseUpdate)
                {
                    // The timestamp is written only when an update is found, so the 600-unit quiet
                    // period starts after an offer, not after every check.
                    File.WriteAllText(Application.StartupPath + "\\dlaskdowndate", NewC.ConvertDateTimeInt(DateTime.Now).ToString());
                    callback = checker.PromptAndDownloadUpdate;
                    Invoke(callback);
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether network, parse or unreadable timestamp file, ends in a
                // message box. DefaultDesktopOnly lets it show even though this code does not run
                // on the UI thread.
                MessageBox.Show(ex.Message, Language.GetMsg("CheckUpdata"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DownloadFfmpeg()
        {
            // The context carries the form and a message to the UI thread. An empty Msg means no
            // exception happened.
            FfmpegCheckContext ffmpegCheck = new FfmpegCheckContext();
            ffmpegCheck.Host = this;
            ffmpegCheck.Msg = "";
            int num = 0;
            RefreshCallback callback;
            try
            {
                // Downloads and hashes until the file matches PubliConfig.FFMPEGFileMD5, comparing
                // both hashes upper-cased. num starts at 0 and is checked before it is raised, so
                // the seventh mismatch, with num at 6, shows the error and stops.
                while (true)
                {
                    NewC.DownFile(PubliConfig.FFMPEGUrlPath, PubliConfig.FFMPEGFilePath);
                    string hash = NewC.GetMD5HashFromFile(PubliConfig.FFMPEGFilePath).ToUpper();
                    // An empty hash returns at once, so ApplyStatusMessage is not invoked on this
                    // path, and it is not invoked after the retry error either.
                    if (hash == "")
                        return;
                    if (File.Exists(PubliConfig.FFMPEGFilePath) && hash == PubliConfig.FFMPEGFileMD5.ToUpper())
                    {
                        break;
                    }
                    if (num > 5)
                    {
                        ShowMessageBox(Language.GetMsg("FFMPEGErrorMessage"), Language.GetMsg("Error"), true);
                        return;
                    }
                    num++;
                }
            }
            catch (Exception ex)
            {
                // An exception from the download or hashing leaves the loop, and its text is
                // passed to ApplyStatusMessage below.
                ffmpegCheck.Msg = ex.Message;
            }
            callback = ffmpegCheck.ApplyStatusMessage;
            Invoke(callback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadBackground()
        {
            try
            {
                // Low-profile mode skips both the custom and the downloaded background.
                if (PubliConfig.LowProfile)
                {
                    return;
                }
                if (File.Exists(PubliConfig.DIYBgPath))
                {
                    // Image.FromFile keeps the file open until disposed. Copying it into a new
                    // Bitmap and disposing the original releases the custom background file while
                    // the copy is displayed.
                    System.Drawing.Image image = System.Drawing.Image.FromFile(PubliConfig.DIYBgPath);
                    System.Drawing.Image backgroundImage = new Bitmap(image);
                    image.Dispose();
                    BackgroundImage = backgroundImage;
                }
                else
                {
                    // The background info reply is expected as "address,version". A reply without
                    // a comma makes array[1] throw, and the empty catch swallows it.
                    string[] array = Regex.Split(new WebClient().DownloadString(PubliConfig.BgInfoUrl), ",");
                    string address = array[0];
                    string text = array[1];
                    if (address == "")
                        return;
                    // The image is downloaded again only when no stored version exists or the
                    // stored text differs from the reply's version. The new version is saved after
                    // the file is written.
                    if (!File.Exists(PubliConfig.BgConfigPath) || text != File.ReadAllText(PubliConfig.BgConfigPath))
                    {
                        new WebClient().DownloadFile(address, PubliConfig.BgImagePath);
                        File.WriteAllText(PubliConfig.BgConfigPath, text);
                        RefreshCallback callback = LoadBackgroundImage;
                        Invoke(callback);
                    }
                    else if (File.Exists(PubliConfig.BgConfigPath))
                    {
                        // The version matches, so the already downloaded image is reapplied
                        // without a download.
                        RefreshCallback callback = RefreshBackgroundImage;
                        Invoke(callback);
                    }
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadUserInfo()
        {
            try
            {
                // The user info is fetched here, and UpdateUserInfo then applies it to the
                // controls on the UI thread. CurrentUser and isLoggedIn are set from this thread
                // before that call.
                UserInfoContext userInfo = new UserInfoContext();
                userInfo.Host = this;
                CurrentUser = new User();
                userInfo.UInfo = CurrentUser.getUserInfo();
                isLoggedIn = CurrentUser.IsLogin;
                RefreshCallback callback = userInfo.UpdateUserInfo;
                Invoke(callback);
                // isLoaded is cleared only after the UI update returns, and it stays unchanged if
                // getUserInfo throws.
                isLoaded = false;
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CleanOldStartupFiles()
        {
            try
            {
                DateTime now = DateTime.Now;
                // A missing translogs folder makes GetFiles throw, and the outer catch ends the
                // cleanup silently.
                FileInfo[] files = new DirectoryInfo(Application.StartupPath + "\\translogs\\").GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    try
                    {
                        // 259200 seconds is three days. A log last written four days ago gives
                        // about 345600, which is over the limit, so it is deleted. The inner catch
                        // keeps a locked file from stopping the rest.
                        if ((now - fileInfo.LastWriteTime).TotalSeconds > 259200.0)
                            fileInfo.Delete();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CleanTempDir()
        {
            try
            {
                DateTime now = DateTime.Now;
                // Same pattern as the log cleanup, applied to PubliConfig.TempDir with a longer
                // limit.
                FileInfo[] files = new DirectoryInfo(PubliConfig.TempDir).GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    // package.ffmpeg is skipped by a case-insensitive name compare, so it is never
                    // aged out here.
                    if (fileInfo.Name.ToLower() == "package.ffmpeg")
                    {
                        continue;
                    }
                    try
                    {
                        // 604800 seconds is seven days of no writes.
                        if ((now - fileInfo.LastWriteTime).TotalSeconds > 604800.0)
                            fileInfo.Delete();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PollNews()
        {
            try
            {
                // num counts passes over the news list. The list is fetched once before the loop
                // and then again inside it.
                int num = 0;
                string text = NewC.GET_HTTP(PubliConfig.NewsUrl, "", false);
                string[] array = Regex.Split(text, "\r\n");
                while (true)
                {
                    // num++ > 10 compares before raising, so the refetch happens on every twelfth
                    // pass, counting the first.
                    if (num++ > 10)
                    {
                        num = 0;
                        // A random fraction is appended to the URL, so each refetch asks for a
                        // different address.
                        text = NewC.GET_HTTP(PubliConfig.NewsUrl + new Random().NextDouble().ToString(), "", false);
                        array = Regex.Split(text, "\r\n");
                    }
                    // Each line is read as "title,message,r|g|b[,delay ms]". For example,
                    // "Hi,Text,255|0|0,3000" shows red text for three seconds.
                    foreach (string text2 in array)
                    {
                        try
                        {
                            NewsItemContext newsItem = new NewsItemContext();
                            newsItem.Host = this;
                            newsItem.Title = text2.Split(',')[0];
                            newsItem.Msg = text2.Split(',')[1];
                            string text3 = text2.Split(',')[2];
                            int millisecondsTimeout = 5000;
                            try
                            {
                                // A missing or non-numeric fourth field leaves the 5000 ms
                                // default.
                                millisecondsTimeout = Convert.ToInt32(text2.Split(',')[3]);
                            }
                            catch
                            {
                            }
                            // A short line, a bad color field or a component outside 0 to 255
                            // throws here or in Color.FromArgb. The catch then waits five seconds
                            // and moves to the next line.
                            int r = Convert.ToInt32(text3.Split('|')[0]);
                            int g = Convert.ToInt32(text3.Split('|')[1]);
                            int b = Convert.ToInt32(text3.Split('|')[2]);
                            newsItem.C = Color.FromArgb(r, g, b);
                            RefreshCallback callback = newsItem.ApplyNoticeLabel;
                            Invoke(callback);
                            // Sleeping on this thread sets how long each notice stays up before
                            // the next is invoked.
                            Thread.Sleep(millisecondsTimeout);
                        }
                        catch
                        {
                            Thread.Sleep(5000);
                        }
                    }
                    // An empty list still waits, so the endless loop does not spin without a
                    // pause.
                    if (array.Length == 0)
                        Thread.Sleep(5000);
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPanelItem(System.Windows.Forms.Control control, object P, string title, bool anim = false)
        {
            // int.MaxValue is a starting value that any real count replaces during the minimum
            // search.
            int num = int.MaxValue;
            DSkinFlowLayoutPanel dSkinFlowLayoutPanel = new DSkinFlowLayoutPanel();
            // The Tag of the tab's "fp" panel must hold a panel-to-count dictionary. The new item
            // goes into the panel with the lowest count, and that count is raised by one, which
            // spreads items evenly across panels. With an empty dictionary, num stays
            // int.MaxValue, and the item lands in a fresh panel that is never shown.
            foreach (KeyValuePair<DSkinFlowLayoutPanel, int> item in (Dictionary<DSkinFlowLayoutPanel, int>)control.Controls.Find("fp", true)[0].Tag)
            {
                if (item.Value < num)
                    num = item.Value;
            }
            // The second pass picks the first panel, in dictionary order, whose count equals the
            // minimum found above.
            foreach (KeyValuePair<DSkinFlowLayoutPanel, int> item2 in (Dictionary<DSkinFlowLayoutPanel, int>)control.Controls.Find("fp", true)[0].Tag)
            {
                if (item2.Value == num)
                {
                    dSkinFlowLayoutPanel = item2.Key;
                    ((Dictionary<DSkinFlowLayoutPanel, int>)control.Controls.Find("fp", true)[0].Tag)[item2.Key]++;
                    break;
                }
            }
            // anim chooses between the AnimeP and PInfo item controls. Both get P as their Tag.
            System.Windows.Forms.Control obj;
            if (!anim)
            {
                obj = new PInfo();
            }
            else
            {
                obj = new AnimeP();
            }
            obj.Tag = P;
            // Only direct children whose exact type is DSkinLabel get the click handler. Labels
            // nested deeper or derived from it are skipped.
            foreach (object child in obj.Controls)
            {
                if (child.GetType() == typeof(DSkinLabel))
                {
                    (child as DSkinLabel).Click += OnInfoLabelClick;
                }
            }
            // Find throws on an empty result if the item has no control named "title".
            obj.Controls.Find("title", true)[0].Text = title;
            dSkinFlowLayoutPanel.AutoSize = true;
            if (PubliConfig.Debug)
            {
                DebugTextBox.Text = $"width={dSkinFlowLayoutPanel.Width}" + DebugTextBox.Text;
            }
            // The panel is made six pixels taller than one item.
            dSkinFlowLayoutPanel.Height = obj.Height + 6;
            obj.Enabled = true;
            dSkinFlowLayoutPanel.Controls.Add(obj);
        }

        /// <summary>
        /// Places a PInfo item into the least-filled panel the same way AddPanelItem does, but
        /// always shows the fixed waiting caption instead of a passed title.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddMessageItem(System.Windows.Forms.Control control, object P, string title)
        {
            int num = int.MaxValue;
            DSkinFlowLayoutPanel dSkinFlowLayoutPanel = new DSkinFlowLayoutPanel();
            foreach (KeyValuePair<DSkinFlowLayoutPanel, int> item in (Dictionary<DSkinFlowLayoutPanel, int>)control.Controls.Find("fp", true)[0].Tag)
            {
                if (item.Value < num)
                    num = item.Value;
            }
            foreach (KeyValuePair<DSkinFlowLayoutPanel, int> item2 in (Dictionary<DSkinFlowLayoutPanel, int>)control.Controls.Find("fp", true)[0].Tag)
            {
                if (item2.Value == num)
                {
                    dSkinFlowLayoutPanel = item2.Key;
                    ((Dictionary<DSkinFlowLayoutPanel, int>)control.Controls.Find("fp", true)[0].Tag)[item2.Key]++;
                    break;
                }
            }
            System.Windows.Forms.Control obj = new PInfo();
            obj.Tag = P;
            foreach (object child in obj.Controls)
            {
                if (child.GetType() == typeof(DSkinLabel))
                {
                    (child as DSkinLabel).Click += OnInfoLabelClick;
                }
            }
            obj.Controls.Find("title", true)[0].Text = "等待中";
            // Panels holding fewer than four controls get a fixed size: the form width minus one
            // item width, and one item height plus six. From four on, the panel sizes itself.
            if (dSkinFlowLayoutPanel.Controls.Count < 4)
            {
                dSkinFlowLayoutPanel.AutoSize = false;
                dSkinFlowLayoutPanel.Width = base.Width - obj.Width;
                dSkinFlowLayoutPanel.Height = obj.Height + 6;
            }
            else
                dSkinFlowLayoutPanel.AutoSize = true;
            obj.Enabled = true;
            dSkinFlowLayoutPanel.Controls.Add(obj);
            dSkinFlowLayoutPanel.Invalidate();
        }

        /// <summary>
        /// The clicked label's Tag must be a BilibiliPInfo. A null sender, a null Tag or another
        /// type throws, and the empty catch ignores it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenBilibiliVideo(object sender, EventArgs e)
        {
            try
            {
                OpenVideoTab(((sender as DSkinLabel).Tag as BilibiliPInfo).Av);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnInfoLabelClick(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSpareEvent(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSpareEvent2(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// downloadCount goes from 0 up to PubliConfig.JitterNumber, one step per tick, then resets
        /// to 0. A JitterNumber of 3 gives a reset on every fourth tick.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnJitterTick(object O, EventArgs E)
        {
            if (!(downloadCount < PubliConfig.JitterNumber))
            {
                statusTab.Text = Language.GetMsg("BiliHotMark");
                downloadCount = 0;
                // The tab caption is drawn by the tab control, so it is invalidated after each
                // text change.
                Tab_Main.Invalidate();
            }
            else
            {
                downloadCount++;
                if (statusTab.Text.StartsWith("."))
                    statusTab.Text = Language.GetMsg("BiliHotMark");
                else
                    statusTab.Text = Language.GetMsg("BiliHotMark");
                Tab_Main.Invalidate();
            }
        }

        /// <summary>
        /// Counts only children whose exact type is Download. Three downloads show as
        /// "Downloading(3)", and none shows the plain caption.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDownloadingListChanged(object O, ControlEventArgs E)
        {
            int num = 0;
            foreach (object control in Download_Downloading.Controls)
            {
                if (control.GetType() == typeof(Download))
                    num++;
            }
            if (num == 0)
                Tab_Downloading.Text = Language.GetMsg("Downloading");
            else
                Tab_Downloading.Text = $"{Language.GetMsg("Downloading")}({num})";
            Tab_DownloadMain.Invalidate();
        }

        /// <summary>
        /// Same counting as the downloading tab, applied to the completed panel and its caption.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCompletedListChanged(object O, ControlEventArgs E)
        {
            int num = 0;
            foreach (object control in completedPanel.Controls)
            {
                if (control.GetType() == typeof(Download))
                    num++;
            }
            if (num == 0)
                CompletedTab.Text = Language.GetMsg("DownloadEnd");
            else
                CompletedTab.Text = $"{Language.GetMsg("DownloadEnd")}({num})";
            Tab_DownloadMain.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUrlKeyDown(object sender, KeyEventArgs e)
        {
            // Enter submits the typed address with true as the second argument. The clipboard
            // timer passes false for PubliConfig.OpenUrl.
            if (e.KeyCode == Keys.Return)
            {
                HandleUrlInput(UrlTextBox.Text, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutoTaskCheckChanged(object sender, EventArgs e)
        {
            // A non-null Tag on the checkbox skips both the startup toggle and the save.
            if ((sender as System.Windows.Forms.Control).Tag != null)
                return;
            // ToggleStartup receives the inverse of the checkbox state.
            ToggleStartup(!AutoTaskCheckBox.Checked);
            SaveSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBlankTaskCheckChanged(object sender, EventArgs e)
        {
            // The config field is updated before the Tag check, so a tagged sender changes the
            // setting but does not save it. The same order holds in the barrage, tips, sound and
            // clipboard handlers below.
            PubliConfig.TaskBlank = !(sender as DSkinCheckBox).Checked;
            if ((sender as System.Windows.Forms.Control).Tag != null)
                return;
            SaveSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnChooseDownloadDir(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is kept in the label's Tag because OnOpenDownloadDir opens
                // whatever that Tag holds.
                DownloadDirLabel.Tag = folderBrowserDialog.SelectedPath;
                PubliConfig.DownloadDir = folderBrowserDialog.SelectedPath;
                // The caption shows the folder and its current size, which NewC measures when the
                // folder is chosen.
                DownloadDirLabel.Text = $"保存目录：{folderBrowserDialog.SelectedPath} (占用{NewC.FormatFileSize(NewC.GetDirLength(folderBrowserDialog.SelectedPath))})";
                SaveSettings();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOpenDownloadDir(object sender, EventArgs e)
        {
            try
            {
                // Starting a folder path through the shell opens it. A null Tag or a failed start
                // is ignored.
                Process.Start((sender as DSkinLabel).Tag.ToString());
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNavigateBrowser(object sender, EventArgs e)
        {
            // Loads the help page into the embedded browser, using the scheme from
            // PubliConfig.HttpProt.
            InfoBrowser.Navigate($"{PubliConfig.HttpProt}://sb.fenrevia.com/bilibilihelp");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOpenHelpClick(object sender, EventArgs e)
        {
            Process.Start("https://github.com/Galtevel/QuavaZaN", "https://quavaza.com");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBarrageChanged(object sender, EventArgs e)
        {
            PubliConfig.GetBarrage = BarrageCheckBox.Checked;
            if ((sender as System.Windows.Forms.Control).Tag != null)
                return;
            SaveSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is only questioned while at least one Download control is in the downloading
            // list.
            int num = 0;
            foreach (object control in Download_Downloading.Controls)
            {
                if (control.GetType() == typeof(Download))
                    num++;
            }
            if (num > 0)
            {
                e.Cancel = true;
                CloseMessage closeMessage = new CloseMessage();
                closeMessage.ShowDialog();
                // The dialog's type decides the outcome: -1 exits, 1 minimizes, and any other
                // value leaves the form open because Cancel is already true.
                switch (closeMessage.type)
                {
                    case -1:
                        Hide();
                        trayIcon.Visible = false;
                        // ffmpeg child processes are killed before Environment.Exit, so a running
                        // conversion does not outlive the app. The tray icon is hidden first, so
                        // no icon is left in the notification area.
                        NewC.KillProcess("ffmpeg");
                        trayIcon.Visible = false;
                        Environment.Exit(0);
                        break;
                    case 1:
                        base.WindowState = FormWindowState.Minimized;
                        break;
                }
            }
            else
            {
                trayIcon.Visible = false;
                Environment.Exit(0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnShowTipsChanged(object sender, EventArgs e)
        {
            PubliConfig.ShowDownTips = (sender as DSkinCheckBox).Checked;
            if ((sender as System.Windows.Forms.Control).Tag != null)
                return;
            SaveSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPlaySoundChanged(object sender, EventArgs e)
        {
            PubliConfig.PlayDownedSound = (sender as DSkinCheckBox).Checked;
            if ((sender as System.Windows.Forms.Control).Tag != null)
                return;
            SaveSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMonitorClipChanged(object sender, EventArgs e)
        {
            // The auto-open option appears only while clipboard watching is on.
            if ((sender as DSkinCheckBox).Checked)
                AutoOpenOption.Show();
            else
                AutoOpenOption.Hide();
            PubliConfig.MonitorClip = (sender as DSkinCheckBox).Checked;
            if ((sender as System.Windows.Forms.Control).Tag != null)
                return;
            SaveSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAutoOpenChanged(object sender, EventArgs e)
        {
            PubliConfig.MonitorClip_AutoOpen = (sender as DSkinCheckBox).Checked;
            if ((sender as System.Windows.Forms.Control).Tag != null)
                return;
            SaveSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTrayIconClick(object sender, MouseEventArgs e)
        {
            RestoreWindow();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStartNextDownload(object sender, EventArgs e)
        {
            // Nothing starts while the running task count has reached PubliConfig.MaxTask.
            if (!(PubliConfig.NowTask < PubliConfig.MaxTask))
                return;
            // Starts only the first waiting Download in list order, so each call adds at most one
            // task.
            foreach (object control in Download_Downloading.Controls)
            {
                if (control.GetType() == typeof(Download))
                {
                    Download download = control as Download;
                    if (!download.isWait)
                    {
                        continue;
                    }
                    download.Start();
                    return;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnClipboardTick(object sender, EventArgs e)
        {
            // PubliConfig.OpenUrl is a handoff slot. It is processed once and then emptied, so the
            // next tick does not open it again.
            if (PubliConfig.OpenUrl != string.Empty)
            {
                HandleUrlInput(PubliConfig.OpenUrl, false);
                PubliConfig.OpenUrl = string.Empty;
            }
            if (PubliConfig.MonitorClip)
            {
                try
                {
                    string text = Clipboard.GetText();
                    // Comparing with lastClipboardText means the same copied text is handled only
                    // once, even though the timer reads the clipboard on every tick.
                    if (text != lastClipboardText)
                    {
                        lastClipboardText = text;
                        // ValidateUrl returns an empty string for text it does not accept, and
                        // such text is ignored.
                        string text2 = ValidateUrl(lastClipboardText);
                        if (text2 != string.Empty)
                        {
                            UrlTextBox.Text = text2;
                            if (PubliConfig.MonitorClip_AutoOpen)
                            {
                                HandleUrlInput(UrlTextBox.Text, true);
                                RestoreWindow();
                            }
                            else
                            {
                                // Without auto-open, the recognized address is only placed in the
                                // box and announced in a balloon tip.
                                ShowBalloonTip(Language.GetMsg("AutoGetVideoID"), text2);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            try
            {
                // A show.dat file in the startup folder asks the window to come forward. It is
                // deleted first, so it is acted on once per file.
                if (File.Exists(Application.StartupPath + "\\show.dat"))
                {
                    File.Delete(Application.StartupPath + "\\show.dat");
                    Show();
                    // TopMost is set and then cleared to bring the window in front once without
                    // keeping it always on top.
                    base.TopMost = true;
                    base.WindowState = FormWindowState.Normal;
                    Activate();
                    base.TopMost = false;
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnClearUrlClick(object sender, EventArgs e)
        {
            UrlTextBox.Text = string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUrlTextChanged(object sender, EventArgs e)
        {
            // The clear label is visible only while the address box has text.
            if (UrlTextBox.Text != string.Empty)
                ClearUrlLabel.Show();
            else
                ClearUrlLabel.Hide();
        }
    }
}
