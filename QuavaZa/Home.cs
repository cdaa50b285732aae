/*
 * Builds and drives the main window of a downloader. The constructor publishes the form through a
 * static field, loads settings and paints the background. On load, StartupSequence localizes the
 * texts, lays out the home page, restores the URL history and the saved download tasks, makes sure
 * the download and temp folders exist, and starts worker threads for updates, tools, news and
 * cleanup. History is an insertion-ordered dictionary of keys: AddHistory moves a key to the end,
 * SaveHistory writes it as JSON and rebuilds the list box newest first, and a click on an item
 * sends its key back to the URL handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Common;
using System.Threading;
using DSkin.Controls;
using System.Reflection;
using DSkin.DirectUI;
using Microsoft.Win32;
using DSkin.Forms;
using System.Diagnostics;
using UpdateMsg;
using Dal;
using Dal.bi;
namespace QuavaZa
{
    public partial class Home : DSkinForm
    {
        /// <summary>
        /// Holds the most recently constructed Home, set first thing in the constructor, so other
        /// code can reach the window without being handed a reference.
        /// </summary>
        public static Home Access = null;
        private User CurrentUser;
        /// <summary>
        /// Read once, when the field is initialized, from a fresh User; StartupSequence uses it to
        /// decide whether to change the login label and start loading user info.
        /// </summary>
        private bool isLoggedIn = new User().IsLogin;
        /// <summary>
        /// Keys are the history entries and values are optional text shown after them; insertion
        /// order is the order of use, oldest first, and AddHistory keeps at most 100 entries.
        /// </summary>
        private Dictionary<string, string> historyItems = new Dictionary<string, string>();
        int downloadCount = 0;
        private string lastClipboardText = "";
        private bool isLoaded = false;
        private IContainer components = null;
        private DSkinPen borderPen;
        private DSkinTabPage statusTab;
        private DSkinTextBox UrlTextBox;
        public DSkinTabControl Tab_Main;
        public DSkinTabPage Tab_Home;
        private DSkinTabPage tabSettings;
        public DSkinTabControl Tab_DownloadMain;
        public DSkinTabPage Tab_Downloading;
        private DSkinTabPage CompletedTab;
        private DSkinFlowLayoutPanel completedPanel;
        private DSkinLabel ffmpegStatusLabel;
        private WebBrowser InfoBrowser;
        private DSkinCheckBox AutoTaskCheckBox;
        private DSkinCheckBox taskBlankCheckBox;
        private DSkinButton helpButton;
        private DSkinButton downloadDirButton;
        private DSkinLabel DownloadDirLabel;
        private DSkinCheckBox BarrageCheckBox;
        private System.Windows.Forms.Timer queueTimer;
        private DSkinCheckBox showTipsCheckBox;
        private DSkinCheckBox playSoundCheckBox;
        private System.Windows.Forms.Timer clipboardTimer;
        private DSkinLabel ClearUrlLabel;
        private DSkinListBox historyListBox;
        private DuiLabel historySampleLabel;
        private DSkinCheckBox AutoOpenOption;
        private DSkinCheckBox monitorClipCheckBox;
        private NotifyIcon trayIcon;
        private DSkinButton customBackgroundButton;
        private DSkinLabel defaultBackgroundLabel;
        private DSkinCheckBox lowProfileCheckBox;
        private DSkinLabel loginLabel;
        private DSkinLabel userNameLabel;
        private DSkinLabel historyHintLabel;
        private System.Windows.Forms.Timer jitterTimer;
        private DSkinCheckBox extractAudioCheckBox;
        private TextBox DebugTextBox;
        private DSkinCheckBox speedModeCheckBox;
        private System.Windows.Forms.Timer batchTimer;
        public DSkinFlowLayoutPanel Download_Downloading;
        private DSkinLabel pauseAllLabel;
        private DSkinLabel resumeAllLabel;
        private DSkinLabel deleteAllLabel;
        private DSkinLabel noticeLinkLabel;
        private DSkinCheckBox curlDownCheckBox;
        private DSkinContextMenuStrip tabMenu;
        private ToolStripMenuItem closeAllTabsMenuItem;
        private DSkinPanel settingsPanel;
        private DSkinLabel generalTitleLabel;
        private DSkinLabel sizeTitleLabel;
        private DSkinLabel timeLabel;
        private DSkinLabel speedLabel;
        private DSkinLabel limitLabel;
        private DSkinLabel threadLabel;
        private DSkinLabel progressLabel;
        private DSkinLabel proxyTitleLabel;
        private DSkinLabel fileLabel;
        private DSkinLabel thirdPartyLabel;
        private DSkinCheckBox maxSpeedCheckBox;
        private DSkinTextBox maxSpeedBox;
        private DSkinLabel speedLimitUnitLabel;
        private DSkinLabel projectLinkLabel;
        private Control.NavigationTest navigationTest;
        private System.Windows.Forms.Timer navigationTestTimer;
        public Home()
        {
            // Because this is set before anything else, Access already refers to this form while
            // InitializeComponent, LoadSettings and ApplyBackground run.
            Access = this;
            InitializeComponent();
            // The names the part items look the two download lists up by.
            Download_Downloading.Name = "DowntabpageIng";
            completedPanel.Name = "DowntabpageEd";
            LoadSettings();
            ApplyBackground();
        }
        private void OnFormLoad(object sender, EventArgs e)
        {
            // The debug text box is shown only when PubliConfig.Debug is on.
            if (PubliConfig.Debug)
            {
                DebugTextBox.Visible = true;
            }
            StartupSequence();
            // Focus goes to the URL box after startup, so typing or pasting lands in it straight
            // away.
            UrlTextBox.Select();
        }
        private void StartupSequence()
        {

            // One try covers every step, so an exception in an early step skips all the later
            // ones, including folder creation and the worker threads, and only the error box is
            // shown.
            try
            {
                navigationTest.Start();
                ApplyLocalizedTexts();
                InfoBrowser.Navigate(PubliConfig.CNZZUrl + StringResolver.GetStr(4020) + Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
                // The result is ignored here; on a FIPS failure that the user agrees to fix, the
                // call may restart the program and exit the process.
                CheckFipsCompliance();
                LoadHistory();
                ClearTempDirectory();
                LayoutControls();
                SetWindowTitle();
                LoadDownloadTasks();
                NewC.KillProcess(StringResolver.GetStr(4034));
                // These run after ClearTempDirectory, which deletes a folder under TempDir, so
                // TempDir itself is recreated if it is missing.
                if (!Directory.Exists(PubliConfig.DownloadDir)) Directory.CreateDirectory(PubliConfig.DownloadDir);
                if (!Directory.Exists(PubliConfig.TempDir)) Directory.CreateDirectory(PubliConfig.TempDir);

                // These are foreground threads, the Thread default, so each one keeps the process
                // alive until it finishes, even after the window closes.
                new System.Threading.Thread(new System.Threading.ThreadStart(CheckForUpdate)).Start();
                new Thread(new ThreadStart(LoadBackground)).Start();
                new Thread(new ThreadStart(CheckExternalTools)).Start();
                new Thread(new ThreadStart(CleanOldStartupFiles)).Start();
                new Thread(new ThreadStart(CleanTempDir)).Start();
                new Thread(new ThreadStart(PollNews)).Start();
                // The || short-circuits, so the hash is computed only when the file exists; a
                // missing file or any hash mismatch shows the status text and starts the download.
                if (!File.Exists(PubliConfig.FFMPEGFilePath) || NewC.GetMD5HashFromFile(PubliConfig.FFMPEGFilePath) != PubliConfig.FFMPEGFileMD5)
                {
                    ffmpegStatusLabel.Text = Language.GetMsg(StringResolver.GetStr(4062));
                    new Thread(new ThreadStart(DownloadFfmpeg)).Start();
                }
                DownloadDirLabel.Top = downloadDirButton.Top + 10;
                // In low-profile mode the underline is solid white; otherwise it is white at alpha
                // 80 of 255.
                UrlTextBox.Borders.BottomColor = PubliConfig.LowProfile ? Color.White : Color.FromArgb(80, Color.White);
                if (isLoggedIn)
                {
                    loginLabel.Text = Language.GetMsg(StringResolver.GetStr(4114));
                    new Thread(new ThreadStart(LoadUserInfo)).Start();
                }
                // The limit is the box value divided by 1024, and it applies only while the
                // checkbox is ticked: "2048" ticked gives 2, and unticked gives 0. Text that
                // doesn't parse, such as an empty box, throws and is swallowed, which leaves
                // NewMaxSpeed unchanged.
                try
                {
                    double tempdouble = Convert.ToDouble(maxSpeedBox.Text);
                    PubliConfig.NewMaxSpeed = maxSpeedCheckBox.Checked ? (float)tempdouble / 1024f : 0f;
                }
                catch { }
                
            }
            catch (Exception ex)
            {
                // The exception's message is appended to a translated prefix.
                ShowMessageBox(Common.Language.GetMsg(StringResolver.GetStr(4150)) + ex.Message, StringResolver.GetStr(4184), true);
            }
        }
        private void ApplyLocalizedTexts()
        {
            // Each text is fetched by resource id and then passed through Language.GetMsg for the
            // current language.
            UrlTextBox.WaterText = Common.Language.GetMsg(StringResolver.GetStr(4198));
            historyHintLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(4228));
            Tab_Home.Text = Common.Language.GetMsg(StringResolver.GetStr(4278));
            statusTab.Text = Common.Language.GetMsg(StringResolver.GetStr(4308));
            tabSettings.Text = Common.Language.GetMsg(StringResolver.GetStr(4346));
            Tab_Downloading.Text = Common.Language.GetMsg(StringResolver.GetStr(4382));
            CompletedTab.Text = Common.Language.GetMsg(StringResolver.GetStr(4436));
            this.loginLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(4484));
            AutoTaskCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4536));
            taskBlankCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4576));
            BarrageCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4620));
            showTipsCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4668));
            playSoundCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4718));
            monitorClipCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4782));
            AutoOpenOption.Text = Common.Language.GetMsg(StringResolver.GetStr(4838));
            speedModeCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4912));
            lowProfileCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(4964));
            extractAudioCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(5018));
            curlDownCheckBox.Text = Common.Language.GetMsg(StringResolver.GetStr(5066));
            speedLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5124));
            generalTitleLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5166));
            threadLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5210));
            proxyTitleLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5256));
            thirdPartyLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5300));
            downloadDirButton.Text = Common.Language.GetMsg(StringResolver.GetStr(5338));
            customBackgroundButton.Text = Common.Language.GetMsg(StringResolver.GetStr(5386));
            defaultBackgroundLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5432));
            resumeAllLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5488));
            pauseAllLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5540));
            deleteAllLabel.Text = Common.Language.GetMsg(StringResolver.GetStr(5592));
        }
        /// <summary>
        /// Returns true unless the user declines the fix, the helper can't be obtained, or the
        /// helper fails. An exception whose message doesn't contain "fips" in any letter case is
        /// swallowed and also returns true.
        /// </summary>
        private bool CheckFipsCompliance()
        {
            try
            {
                // The hash result is unused; the call is made only to see whether hashing throws.
                NewC.Get_MD5(StringResolver.GetStr(5640), false);
            }
            catch (Exception ex)
            {
                if (ex.Message.ToLower().Contains("fips"))
                {
                    if (MessageBox.Show(Common.Language.GetMsg(StringResolver.GetStr(5660)), Common.Language.GetMsg(StringResolver.GetStr(5696)), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        Process p = new Process();
                        int trid = 0;
                        // The counter is bumped before it is checked, so the helper is downloaded
                        // at most five times; if the file is still missing at the sixth check, an
                        // error is shown and false is returned.
                        while (!File.Exists(PubliConfig.CloseFIPSPath))
                        {
                            if (++trid > 5)
                            {
                                MessageBox.Show(Common.Language.GetMsg(StringResolver.GetStr(5734)), Common.Language.GetMsg(StringResolver.GetStr(5790)), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return false;
                            }
                            NewC.DownFile(PubliConfig.CloseFIPSUrl, PubliConfig.CloseFIPSPath);
                        }
                        p.StartInfo.FileName = PubliConfig.CloseFIPSPath;
                        p.Start();
                        p.WaitForExit();
                        if (p.ExitCode == 0)
                        {
                            MessageBox.Show(Common.Language.GetMsg(StringResolver.GetStr(5848)));
                            System.Diagnostics.Process.Start(Application.ExecutablePath);
                            // The tray icon is hidden before Environment.Exit, which doesn't
                            // return, so no stale icon stays in the notification area.
                            this.trayIcon.Visible = false;
                            Environment.Exit(0);
                            return true;
                        }
                        else
                        { MessageBox.Show(Common.Language.GetMsg(StringResolver.GetStr(5896))); return false; }
                    }
                    else
                        return false;
                }
            }
            return true;
        }
        private void ApplyBackground()
        {
            try
            {
                // Low-profile mode drops the image and uses plain gray.
                if (PubliConfig.LowProfile)
                {
                    this.BackColor = Color.Gray;
                    this.BackgroundImage = null;
                }
                else
                {
                    if (System.IO.File.Exists(PubliConfig.BgImagePath))
                    {
                        // The image is loaded from a copy because Image.FromFile keeps its file
                        // locked, which leaves the original path free to be overwritten. Any
                        // failure is swallowed and the current background is kept.
                        File.Copy(PubliConfig.BgImagePath, PubliConfig.BgImagePath + StringResolver.GetStr(5948), true);
                        this.BackgroundImage = System.Drawing.Image.FromFile(PubliConfig.BgImagePath + StringResolver.GetStr(5948));
                    }
                }
          
            }
            catch { }
        }
        private void SetWindowTitle()
        {
            // The format gets two arguments: the translated name and the three-part version.
            this.Text = string.Format(StringResolver.GetStr(5962), Common.Language.GetMsg(StringResolver.GetStr(5996)), Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
        }

        private void ClearTempDirectory()
        {
            try
            {
                // Deletes one subfolder of TempDir with all its contents; if the folder is
                // missing, Directory.Delete throws and the exception is swallowed.
                string dir = PubliConfig.TempDir + StringResolver.GetStr(6020);
                Directory.Delete(dir, true);
            }
            catch { }
           
        }
        private void LayoutControls()
        {
            // The URL box is centred horizontally and raised 5% above vertical centre. For a 600
            // px tab and a 30 px box the top is (600 - 30) / 2 - 30 = 255.
            UrlTextBox.Left = (Tab_Home.Width - UrlTextBox.Width) / 2;
            ClearUrlLabel.Top = UrlTextBox.Top = (Tab_Home.Height - UrlTextBox.Height) / 2 - (int)(Tab_Home.Height * 0.05);
            // The history list sits 5 px under the URL box and matches its left edge and width, so
            // the two read as one control.
            historyListBox.Top = UrlTextBox.Top + UrlTextBox.Height + 5;
            historyListBox.Width = UrlTextBox.Width;
            historyListBox.Left = UrlTextBox.Left;
            historyListBox.Template = typeof(DSkinListItemTemplate);
            // The login label sits 65 px in from the form's right edge, and the user name sits 3
            // px to its left.
            loginLabel.Left = this.Width - loginLabel.Width - 65;

            userNameLabel.Left = loginLabel.Left - userNameLabel.Width - 3;
            historyHintLabel.Top = historyListBox.Top;
            historyHintLabel.Left = historyListBox.Left + historyListBox.Width + 10;
            noticeLinkLabel.Left = this.Width - noticeLinkLabel.Width - 6;
        }
        //设置开机启动
        private void ToggleStartup(bool auto)
        {
            // Only a Yes writes the registry value; a No puts the checkbox into the given state
            // without touching the registry.
            if (MessageBox.Show(Common.Language.GetMsg(StringResolver.GetStr(6030)), Common.Language.GetMsg(StringResolver.GetStr(262)), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {

                try
                {
                    RegistryKey rk = Registry.CurrentUser;
                    // CreateSubKey makes sure the key exists, and it is then reopened with write
                    // access, because the RegistryKey it returns is closed right away.
                    rk.CreateSubKey(StringResolver.GetStr(6064)).Close();
                    RegistryKey run = rk.OpenSubKey(StringResolver.GetStr(6064), true);
                    // The value is named after the executable's path, so each install location
                    // gets its own entry.
                    run.SetValue(Application.ExecutablePath, auto ? "" : StringResolver.GetStr(6200));
                    run.Close();
                    rk.Close();
                    MessageBox.Show(Common.Language.GetMsg(StringResolver.GetStr(6232)));
                }
                catch
                {
                    MessageBox.Show(Common.Language.GetMsg(StringResolver.GetStr(6278)), Common.Language.GetMsg(StringResolver.GetStr(262)));
                }
            }
            else
            {
                // Tag is 1 only while Checked is being set, so anything run by that change can
                // tell it apart from a user click.
                AutoTaskCheckBox.Tag = 1;
                AutoTaskCheckBox.Checked = auto;
                AutoTaskCheckBox.Tag = null;
            }
        }
        private void AddHistory(int id, string type)
        {
            try
            {
                // The key combines type and id, so the same id under two types gives two entries.
                string key = string.Format(StringResolver.GetStr(6328), type, id);
                if (historyItems.ContainsKey(key))
                {
                    historyItems.Remove(key);
                }
                // A new dictionary has no slot freed by a removal for the item to fill, so the
                // item goes last and the order stays the order of use.
                historyItems = new Dictionary<string, string>(historyItems);
                historyItems.Add(key, "");
                // Dictionary enumeration yields insertion order here, so the first key is the
                // oldest; the break stops enumeration right after the removal, because moving on
                // would throw on a modified collection. At 101 entries, one removal brings it back
                // to 100.
                if (historyItems.Count > 100)
                {
                    foreach (string var in historyItems.Keys)
                    {
                        historyItems.Remove(var);
                        break;
                    }
                }

                SaveHistory();
            }
            catch { }
        }
        /// <summary>
        /// After writing, the list box is rebuilt from the in-memory dictionary rather than from
        /// the file. If the write throws, the rebuild is skipped.
        /// </summary>
        private void SaveHistory()
        {
            try
            {
                string json = Common.JsonToDictionary.ObjectToJSON(historyItems);
                System.IO.File.WriteAllText(PubliConfig.HistoryPath, json, Encoding.UTF8);
                LoadHistory(historyItems);
            }
            catch { }
        }
        /// <summary>
        /// With ht given, the file is not read. If there is neither a file nor ht, the list stays
        /// empty and the hint is not shown.
        /// </summary>
        private void LoadHistory(Dictionary<string, string> ht = null)
        {
            try
            {
                historyListBox.Items.Clear();
                if (File.Exists(PubliConfig.HistoryPath) || (ht != null))
                {
                    if (ht != null) historyItems = ht;
                    else
                    {

                        string getstr = System.IO.File.ReadAllText(PubliConfig.HistoryPath, Encoding.UTF8);
                        try
                        {
                            // The file is read first as a key-to-text dictionary; if that fails,
                            // it is read as a plain list of keys.
                            historyItems = Common.JsonToDictionary.JSONToObject<Dictionary<string, string>>(getstr);
                        }
                        catch
                        {
                            // List entries are added on top of the current dictionary with empty
                            // values; a key already present makes Add throw, the outer catch ends
                            // loading, and the list box stays empty.
                            List<string> aryAlias = Common.JsonToDictionary.JSONToObject<List<string>>(getstr);
                            foreach (string name in aryAlias)
                            {
                                historyItems.Add(name, "");
                            }
                        }
                    }
                    string[] keystr = new string[historyItems.Count];
                    historyItems.Keys.CopyTo(keystr, 0);
                    // Keys are walked from last to first, so the most recently used entry is shown
                    // at the top.
                    for (int i = keystr.Length - 1; i >= 0; i--)
                    {
                        DuiLabel lab = new DuiLabel();
                        // The stored text follows a separator only when it is non-empty.
                        lab.Text = keystr[i] + ((historyItems[keystr[i]] != "") ? StringResolver.GetStr(6344) + historyItems[keystr[i]] : "");
                        lab.Tag = keystr[i];
                        lab.AutoSize = true;
                        lab.CanFocus = true;
                        lab.MouseClick += new EventHandler<DuiMouseEventArgs>(OnHistoryItemClick);
                        lab.Font = new Font(StringResolver.GetStr(0), 12F);
                        lab.ForeColor = Color.White;
                        lab.Cursor = Cursors.Hand;
                        historyListBox.Items.Add(lab);
                    }
                    historyHintLabel.BringToFront();
                    historyHintLabel.Visible = true;
                }
            }
            catch { }
        }
        /// <summary>
        /// Each saved download gets a 1053 by 100 control in the downloading panel. It is added to
        /// the panel before Init runs, and a failure on one entry skips only that entry.
        /// </summary>
        private void LoadDownloadTasks()
        {
            try
            {
                foreach (Mode.JJ_DownInfo info in Common.DownListInfo.downListInfo)
                {
                    try
                    {
                        Control.Download d = new Control.Download()
                        {
                            DownInfo = info,
                            Size = new System.Drawing.Size(1053, 100),
                            Parent = this.Download_Downloading,
                            Loadding = true
                        };
                        Download_Downloading.Controls.Add(d);
                        d.Init();
                    }
                    catch { }

                }
            }
            catch { }
            // Set outside both try blocks, so Start becomes true even when reading the task list
            // itself fails.
            Common.DownListInfo.Start = true;
        }
        private void OnHistoryItemClick(object sender, DuiMouseEventArgs e)
        {
            // The key, not the shown text with its title, is what reopens the item.
            HandleUrlInput(((DuiLabel)sender).Tag.ToString(), true);
        }
    }
}
