/*
 * Manages the main window's tabs for videos, seasons and episodes. HandleUrlInput turns typed or
 * pasted text into an id and a kind, records it in history and calls one of the Open methods. Each
 * Open method reuses a tab whose Tag already carries the id, or builds a new page with a fixed
 * layout. It then starts a background thread that fetches the data with bounded retries and hands
 * the fill back to the UI thread through Invoke. Video loads start a second thread that caches the
 * uploader's picture, and episode loads first resolve the av number and store it on the tab's Tag
 * so later lookups by av find that tab. The rest covers setting named controls, tray balloon
 * notices, restoring the window, and re-downloading two external tool files whose MD5 differs from
 * the configured value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DSkin;
using DSkin.Controls;
using DSkin.DirectUI;
using DSkin.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;

namespace QuavaZa
{
    public partial class Home : DSkinForm
    {
        #region 内部方法

        /// <summary>
        /// 通过指定的av号获得相应TabPage
        /// </summary>
        /// <param name="av"></param>
        /// <returns></returns>
        DSkinTabPage FindVideoTab(int av)
        {
            // Returns the first page whose Tag is a Mode.BilibiliVideo with this Av or a
            // Mode.BilibiliSP with this SpID, or null when none matches. The check uses exact
            // types, so a subclass of either never matches, and any exception during the scan also
            // yields null. The loaders call it just before updating a tab, so a tab closed in the
            // meantime gives null.
            try
            {
                foreach (DSkinTabPage t in this.Tab_Main.TabPages)
                {
                    // A tab opened by episode id has no matching Av in its Tag until LoadMovieTab
                    // stores the resolved number, so it is found here only after that.
                    if (t.Tag != null && ((t.Tag.GetType() == typeof(Mode.BilibiliVideo) && (t.Tag as Mode.BilibiliVideo).Av == av) || (t.Tag.GetType() == typeof(Mode.BilibiliSP) && (t.Tag as Mode.BilibiliSP).SpID == av)))
                    {
                        return t;
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// 通过指定的标签，显示图片字符串、标签文本等
        /// </summary>
        /// <param name="p"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="type"></param>
        void SetControlValue(System.Windows.Forms.Control p, string name, object value = null, string type = "Text")
        {
            // Looks up a control by name under p and sets one property chosen by type. Every
            // failure is rethrown to the caller: a null p, an unknown name, or a control that Find
            // cannot locate (the [0] index then throws).
            try
            {
                // "Main" rows are labels of the tab's info panel, "Line" rows its separators,
                // which draw nothing here, and "SP" is a season's batch list.
                if (type == "Line") return;
                if (type == "Main")
                {
                    // "Main" labels live inside the tab's p1 panel, so the search root moves there
                    // first; a name missing from the map below throws KeyNotFoundException.
                    p = p.Controls.Find("p1", true)[0];
                    // The title goes to the heading the batch download names its folder by.
                    name = new Dictionary<string, string> { { "视频名", "buf" }, { "简介", "state" }, { "分类", "buyText" }, { "UP", "buyName" } }[name];
                    type = "Text";
                }
                if (type == "SP")
                {
                    name = "p1";
                    type = "batchList";
                }
                // Searches recursively from the current root; for "SP" the target is the tab's p1
                // panel itself.
                p = p.Controls.Find(name, true)[0];
                switch (type)
                {
                    case "Text":
                        // value must be non-null here, since ToString is called on it.
                        p.Text = value.ToString();
                        break;
                    case "Image":
                        ((DSkinPictureBox)(p is Control.Image ? p.Controls.Find("pic", false)[0] : p)).Image = System.Drawing.Image.FromFile(value.ToString());
                        break;
                    case "Visible":
                        // Only the exact string "True" shows the control, which is what a bool
                        // true gives through ToString; a string "true" hides it.
                        p.Visible = (value.ToString() == "True");
                        break;
                    // The list is assigned only when the found control is exactly Control.Panel. A
                    // subclass or another control type is left unchanged. Its "link" label, which
                    // hands the list on, and its cover label "url" show once there is one.
                    case "batchList":
                        if (p.GetType() == typeof(Control.Panel))
                        {
                            (p as Control.Panel).batchList = value as List<object>;
                            p.Controls.Find("link", false)[0].Visible = true;
                            p.Controls.Find("url", false)[0].Visible = true;
                        }
                        break;
                    // Any type not listed here does nothing.
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 使用windows自带MessageBox弹出消息框
        /// </summary>
        /// <param name="text"></param>
        /// <param name="title"></param>
        /// <param name="isError"></param>
        void ShowMessageBox(string text, string title, bool isError = false)
        {
            // Shows a modal box with a single OK button, with an error icon when isError is set
            // and an information icon otherwise.
            System.Windows.Forms.MessageBox.Show(text, title, System.Windows.Forms.MessageBoxButtons.OK, isError?System.Windows.Forms.MessageBoxIcon.Error:System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        void OnFormResize(object sender, EventArgs e)
        {
            // Lays the controls out again on every resize, before the state checks below.
            LayoutControls();
            // Minimizing hides the form entirely; RestoreWindow is what shows it again.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
            if (this.WindowState == FormWindowState.Maximized)
            {
                // A maximized window is put back to Normal at once, so the form never stays
                // maximized.
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Opens or reuses the tab for an av number and starts loading it in the background; the
        /// method returns as soon as the loader thread is started.
        /// </summary>
        void OpenVideoTab(int av)
        {
            foreach (DSkinTabPage d in this.Tab_Main.TabPages)
            {
                // The same number also matches a season tab whose SpID equals it; that tab is then
                // reused and nothing new is built.
                if (d.Tag != null && ((d.Tag.GetType() == typeof(Mode.BilibiliVideo) && (d.Tag as Mode.BilibiliVideo).Av == av) || (d.Tag.GetType() == typeof(Mode.BilibiliSP) && (d.Tag as Mode.BilibiliSP).SpID == av)))
                {
                    // With TaskBlank off, neither the found tab nor a new one is selected, so the
                    // current tab stays in front.
                    if(Common.PubliConfig.TaskBlank)this.Tab_Main.SelectedTab = d;
                    return;
                }
            }
            DSkinTabPage t = new DSkinTabPage();
            t.Text = string.Format("AV{0}", av);

            // The layout is built here and filled later by name. The flow panel "fp" fills the
            // page and scrolls, and it holds the info panel "p1", the cover "image_left" and three
            // part rows. SetControlValue finds these by name, so renaming them breaks the fill.
            DSkinFlowLayoutPanel fp = new DSkinFlowLayoutPanel();
            fp.Name = "fp";
            fp.Dock = System.Windows.Forms.DockStyle.Fill;
            fp.AutoScroll = true;

            Control.Panel p1 = new Control.Panel();
            p1.Name = "p1";
            p1.Size = new System.Drawing.Size(982, 100);
            fp.Controls.Add(p1);

            Control.Image img = new Control.Image();
            img.Name = "image_left";
            img.Size = new System.Drawing.Size(100, 100);
            fp.Controls.Add(img);

            // Each part row is keyed in this dictionary with a starting value of 0, and the
            // dictionary is kept on fp.Tag.
            var dlPanels = new Dictionary<DSkinFlowLayoutPanel, int>();// 各种ext字典

            var p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            fp.Tag = dlPanels;

            t.Controls.Add(fp);
            // FindVideoTab and the duplicate check above match on this Tag, so it is set before
            // the loader thread starts and looks the tab up.
            t.Tag = new Mode.BilibiliVideo() { Av = av };
            this.Tab_Main.Controls.Add(t);
            if (Common.PubliConfig.TaskBlank) this.Tab_Main.SelectedTab = t;

            ParameterizedThreadStart pts = new ParameterizedThreadStart(LoadVideoTab);
            Thread ts = new Thread(pts);
            // The av is passed boxed as the thread argument, and LoadVideoTab unboxes it with a
            // cast to int.
            ts.Start(av);
        }

        /// <summary>
        /// 通过番剧编号添加一个Tab
        /// </summary>
        /// <param name="id"></param>
        void OpenAnimeTab(int id)
        {
            // Follows the same flow as OpenVideoTab for a season id. The new tab is titled "SP"
            // plus the id, tagged with a Mode.BilibiliSP and filled by LoadAnimeTab.
            foreach (DSkinTabPage d in this.Tab_Main.TabPages)
            {
                // A video tab whose Av equals the id is also taken as a match and reused.
                if (d.Tag != null && ((d.Tag.GetType() == typeof(Mode.BilibiliVideo) && (d.Tag as Mode.BilibiliVideo).Av == id) || (d.Tag.GetType() == typeof(Mode.BilibiliSP) && (d.Tag as Mode.BilibiliSP).SpID == id)))
                {
                    if (Common.PubliConfig.TaskBlank) this.Tab_Main.SelectedTab = d;
                    return;
                }
            }
            DSkinTabPage t = new DSkinTabPage();
            t.Text = string.Format("SP{0}", id);

            DSkinFlowLayoutPanel fp = new DSkinFlowLayoutPanel();
            fp.Name = "fp";
            fp.Dock = System.Windows.Forms.DockStyle.Fill;
            fp.AutoScroll = true;

            Control.Panel p1 = new Control.Panel();
            p1.Name = "p1";
            p1.Size = new System.Drawing.Size(982, 100);
            fp.Controls.Add(p1);

            Control.Image img = new Control.Image();
            img.Name = "image_left";
            img.Size = new System.Drawing.Size(100, 100);
            fp.Controls.Add(img);

            var dlPanels = new Dictionary<DSkinFlowLayoutPanel, int>();// 各种ext字典

            var p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            fp.Tag = dlPanels;

            t.Controls.Add(fp);
            t.Tag = new Mode.BilibiliSP() { SpID = id };
            this.Tab_Main.Controls.Add(t);
            if (Common.PubliConfig.TaskBlank) this.Tab_Main.SelectedTab = t;

            ParameterizedThreadStart pts = new ParameterizedThreadStart(LoadAnimeTab);
            Thread ts = new Thread(pts);
            ts.Start(id);
        }

        /// <summary>
        /// 通过指定的ep号添加TabPage
        /// </summary>
        /// <param name="id"></param>
        void OpenMovieTab(int id)
        {
            // Matches on MovieID rather than Av, because the Tag built below carries only the
            // episode id until LoadMovieTab resolves the av.
            foreach (DSkinTabPage d in this.Tab_Main.TabPages)
            {
                if (d.Tag != null && ((d.Tag.GetType() == typeof(Mode.BilibiliVideo) && (d.Tag as Mode.BilibiliVideo).MovieID == id) || (d.Tag.GetType() == typeof(Mode.BilibiliSP) && (d.Tag as Mode.BilibiliSP).SpID == id)))
                {
                    if (Common.PubliConfig.TaskBlank) this.Tab_Main.SelectedTab = d;
                    return;
                }
            }
            DSkinTabPage t = new DSkinTabPage();
            // The title is "EP" and the id, followed by the localized text for key t105 in
            // brackets.
            t.Text = string.Format("EP{0}({1})", id, Common.Language.GetMsg("t105"));

            DSkinFlowLayoutPanel fp = new DSkinFlowLayoutPanel();
            fp.Name = "fp";
            fp.Dock = System.Windows.Forms.DockStyle.Fill;
            fp.AutoScroll = true;

            Control.Panel p1 = new Control.Panel();
            p1.Name = "p1";
            p1.Size = new System.Drawing.Size(982, 100);
            fp.Controls.Add(p1);

            Control.Image img = new Control.Image();
            img.Name = "image_left";
            img.Size = new System.Drawing.Size(100, 100);
            fp.Controls.Add(img);

            var dlPanels = new Dictionary<DSkinFlowLayoutPanel, int>();// 各种ext字典

            var p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            p = CreatePartPanel();
            dlPanels.Add(p, 0);
            fp.Controls.Add(p);

            fp.Tag = dlPanels;

            t.Controls.Add(fp);
            // This same Tag object is passed to the loader, which writes the resolved av into it.
            t.Tag = new Mode.BilibiliVideo() { MovieID = id };
            this.Tab_Main.Controls.Add(t);
            if (Common.PubliConfig.TaskBlank) this.Tab_Main.SelectedTab = t;

            ParameterizedThreadStart pts = new ParameterizedThreadStart(LoadMovieTab);
            Thread ts = new Thread(pts);
            // The loader receives an object[] holding the episode id and then the Tag, in that
            // order.
            ts.Start(new object[] { id, t.Tag });
        }

        /// <summary>
        /// 识别字符串文字并执行添加TabPage动作
        /// </summary>
        /// <param name="s">字符串Av号、EP号、SS号、URL地址...</param>
        void HandleUrlInput(string s, bool fromWindowInput = false)
        {
            // Nothing is opened when CheckFipsCompliance returns false.
            if (!CheckFipsCompliance()) return;
            // Lowercasing first lets "AV123" or "EP5" meet the lowercase patterns below. Only the
            // exact http video prefix is stripped after that.
            s = s.ToLower();
            s = s.Replace("http://www.bilibili.com/video/", "");
            int Av = 0;
            bool isEP = false;
            bool isSp = false;
            // Every "av" is removed and the rest must parse as an int. For example, "av170001"
            // becomes 170001 and opens a video tab, while "av12x" fails and falls through to the
            // patterns.
            if (int.TryParse(s.Replace("av", ""), out Av))
            {
                AddHistory(Av, "av");
                OpenVideoTab(Av);
            }
            else
            {
                #region 判断EP

                // The patterns are tried in order, and the first one with any match decides the
                // kind. An anchored "ep" id is an episode, a bangumi/play/ep URL a season, an
                // anime/v URL an episode, a bare "ep" anywhere a plain video, and then "sp" a
                // season. Only the first match's digits are used. Because [0-9]* can match
                // nothing, a text such as "ep" alone matches with an empty group and is rejected
                // below.
                MatchCollection ms = Regex.Matches(s, "^ep([0-9]*)$");
                // An episode id on its own is a movie's.
                isEP = ms.Count > 0;
                if (ms.Count == 0)
                {
                    ms = Regex.Matches(s, @"bangumi/play/ep([0-9]*)");
                    isSp = true;
                }
                if (ms.Count == 0)
                {
                    // Each "." in this pattern matches any character, not only a dot.
                    ms = Regex.Matches(s, @"bangumi.bilibili.com/anime/v/([0-9]*)");
                    isSp = false;
                    isEP = true;
                }
                if (ms.Count == 0)
                {
                    ms = Regex.Matches(s, @"ep([0-9]*)");
                    isSp = isEP = false;
                }
                if (ms.Count == 0)
                {
                    // For example, "sp789" reaches this step and opens season tab 789.
                    ms = Regex.Matches(s, @"sp([0-9]*)");
                    isSp = true;
                    isEP = false;
                }
                if (ms.Count == 0)
                {
                    ms = Regex.Matches(s, @"ep([0-9]*)");
                    isSp = false;
                    isEP = true;
                }

                #endregion

                // Input without an id is dropped; the error box only appears for input typed into
                // the window.
                if (ms.Count == 0 || ms[0].Groups[1].Value == "")
                {
                    if (fromWindowInput) ShowMessageBox(Common.Language.GetMsg("t106"), Common.Language.GetMsg("t107"), true);
                    return;
                }
                //av转化
                Av = System.Convert.ToInt32(ms[0].Groups[1].Value);

                //EP转化
                if (isEP)
                {
                    // Each kind records history under its own prefix before its tab opens: "ep"
                    // for episodes, "sp" for seasons and "av" for videos.
                    AddHistory(Av, "ep");
                    OpenMovieTab(Av);
                }
                else if (isSp)
                {
                    AddHistory(Av, "sp");
                    OpenAnimeTab(Av);
                }
                else
                {
                    AddHistory(Av, "av");
                    OpenVideoTab(Av);
                }
            }
        }

        /// <summary>
        /// 检测剪贴板内容是否合法并返回处理后的URL地址
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        string ValidateUrl(string s)
        {
            // Returns the text unchanged when it is a bare av id or contains one of the two
            // bangumi URL forms, and "" otherwise. Unlike HandleUrlInput it does not lowercase, so
            // "AV123" fails while "av123" passes. Because the digits may be empty, "av" alone also
            // passes.
            MatchCollection ms = Regex.Matches(s, "^av([0-9]*)$");
            if (ms.Count == 0)
            {
                ms = Regex.Matches(s, @"bangumi/play/ep([0-9]*)");
            }
            if (ms.Count == 0)
            {
                ms = Regex.Matches(s, @"bangumi.bilibili.com/anime/v/([0-9]*)");
            }

            if (ms.Count == 0)
            {
                return "";
            }
            return s;
        }

        /// <summary>
        /// 成套组件生成
        /// </summary>
        /// <returns></returns>
        DSkinFlowLayoutPanel CreatePartPanel()
        {
            // Builds the row for one group of parts. Its contents stay on a single line and the
            // panel grows to fit them, starting from 800 by 100.
            DSkinFlowLayoutPanel p = new DSkinFlowLayoutPanel();
            p.AutoSize = true;
            p.WrapContents = false;
            p.Size = new System.Drawing.Size(800, 100);
            return p;
        }

        #region 托盘通知功能
        /// <summary>
        /// Sets the tray balloon's title and text with an information icon and shows it for 3000
        /// ms; a click on it acts on the address box.
        /// </summary>
        void ShowBalloonTip(string title,string text)
        {
            this.trayIcon.BalloonTipText = text;
            this.trayIcon.BalloonTipTitle = title;
            this.trayIcon.BalloonTipIcon = ToolTipIcon.Info;
            // Removing the handler before adding it keeps exactly one click handler however many
            // balloons are shown, so one click handles the input once.
            this.trayIcon.BalloonTipClicked -= new EventHandler(trayIcon_BalloonTipClicked);
            this.trayIcon.BalloonTipClicked += new EventHandler(trayIcon_BalloonTipClicked); 
            this.trayIcon.ShowBalloonTip(3000);
        }
        void trayIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            // Handles the current address box text as window input, so bad text shows the error
            // box, and then brings the window back.
            HandleUrlInput(this.UrlTextBox.Text, true);
            RestoreWindow();
        }
        void RestoreWindow()
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
            // Switching TopMost on and then off raises the window above the others without leaving
            // it pinned on top.
            this.TopMost = true;
            this.TopMost = false;
        }
        #endregion

        /// <summary>
        /// Checks two files in turn, first the SSL file and then the curl file. A file that is
        /// missing or whose MD5 differs from the configured value is downloaded again and
        /// rechecked.
        /// </summary>
        void CheckExternalTools()
        {
            int times = 0;
            // Any exception in either check ends the method without a message.
            try
            {
                var ssl = new FileInfo(Common.PubliConfig.CurlSSLPath);
                var md5 = Common.NewC.GetMD5HashFromFile(ssl.FullName).ToUpper();
                if (!ssl.Exists || md5 != Common.PubliConfig.CurlSSLMd5)
                {
                    while (true)
                    {
                        // Downloads are retried with no pause between them. The counter starts at
                        // 0 and rises on each failed check until it passes 5, so the seventh
                        // failed download in a row shows the error and returns, and the curl file
                        // is then not checked at all.
                        Common.NewC.DownFile(Common.PubliConfig.CurlSSLDownUrl, ssl.FullName);
                        if (!System.IO.File.Exists(Common.PubliConfig.CurlSSLPath) || Common.NewC.GetMD5HashFromFile(Common.PubliConfig.CurlSSLPath).ToUpper() != Common.PubliConfig.CurlSSLMd5.ToUpper())
                        {
                            //下载失败
                            if (times > 5)
                            {
                                ShowMessageBox(Common.Language.GetMsg("t108"), Common.Language.GetMsg("t107"), true);
                                return;
                            }
                            else
                            {
                                times++;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // The counter is reset so the curl file gets its own full set of attempts.
                times = 0;
                ssl = new FileInfo(Common.PubliConfig.CurlPath);
                md5 = Common.NewC.GetMD5HashFromFile(ssl.FullName).ToUpper();
                if (!ssl.Exists || md5 != Common.PubliConfig.CurlMd5)
                {
                    while (true)
                    {
                        Common.NewC.DownFile(Common.PubliConfig.CurlDownUrl, ssl.FullName);
                        if (!System.IO.File.Exists(Common.PubliConfig.CurlPath) || Common.NewC.GetMD5HashFromFile(Common.PubliConfig.CurlPath).ToUpper() != Common.PubliConfig.CurlMd5.ToUpper())
                        {
                            //下载失败
                            if (times > 5)
                            {
                                ShowMessageBox(Common.Language.GetMsg("t109"), Common.Language.GetMsg("t107"), true);
                                return;
                            }
                            else
                            {
                                times++;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {

            }
        }
        #endregion

        #region 方法集
        /// <summary>
        /// Runs on a worker thread started by OpenVideoTab, or directly on LoadMovieTab's thread.
        /// It fetches the video, records it in history, starts the cover download and then fills
        /// the tab on the UI thread.
        /// </summary>
        private void LoadVideoTab(object para)
        {
            var Av = (int)para;
            try
            {
                Mode.BilibiliVideo VideoInfo;
                // GetVideoInfo is retried while the title comes back empty. trys goes from 0 to 4
                // with a 2 second sleep after each empty result, so there are at most five calls
                // and eight seconds of waiting before the last result is used as it is.
                int trys = 0;
               while (true)
               {
                   VideoInfo = Dal.Bilibili.GetVideoInfo(Av, 1);
                   if (VideoInfo.Title != "" || trys > 3)
                   {
                       break;
                   }
                   System.Threading.Thread.Sleep(2000);
                   trys++;
               }

               // The title is stored under "av" plus the number even when it is still empty after
               // all retries.
               this.historyItems["av" + Av] = VideoInfo.Title;
               SaveHistory();

                ParameterizedThreadStart pts = new ParameterizedThreadStart(LoadCoverImage);
                Thread ts = new Thread(pts);
                // The cover loads on its own thread, which is passed a list of the av and the
                // fetched info in that order.
                ts.Start(new List<object>() { Av, VideoInfo });

                // Controls may only be changed on the UI thread, so all updates are marshalled
                // there through Invoke. The fill looks the tab up again at that point because it
                // may have been closed in the meantime; the parts go to the batch list too.
                VideoInfo.batchList = new List<object>(VideoInfo.DownLoadData);
                VideoLoadState state = new VideoLoadState { VideoInfo = VideoInfo, Context = new VideoLoadRequest { Av = Av, Host = this } };
                RefreshCallback mi = delegate
                {
                    state.FillVideoTab();
                    SetControlValue(FindVideoTab(Av), "p1", VideoInfo.batchList, "batchList");
                };
                // Invoke blocks this thread until the UI thread has run the fill.
                this.Invoke(mi);
            }
            catch (Exception e)
            {
                // Any failure, including one thrown by the fill and passed back through Invoke, is
                // shown as an error box with the full exception text.
                ShowMessageBox(e.ToString(), Common.Language.GetMsg("t143"), true);
            }
        }
        /// <summary>
        /// 获取SP信息
        /// </summary>
        /// <param name="para"></param>
        private void LoadAnimeTab(object para)
        {
            var sp = (int)para;
            try
            {
                Mode.BilibiliSP SPInfo;
                int trys = 0;
                // Uses the same retry bounds as LoadVideoTab, but history is written and saved
                // after every attempt, so a slow season can be saved up to five times.
                while (true)
                {
                    SPInfo = Dal.Bilibili.GetAnimeDownString(sp);
                    this.historyItems["sp" + sp] = SPInfo.Title;
                    SaveHistory();
                    if (SPInfo.Title != "" || trys > 3)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(2000);
                    trys++;
                }

                AnimeLoadState state = new AnimeLoadState { SPInfo = SPInfo, Context = new AnimeLoadRequest { AnimeID = sp, Host = this } };
                // The fill is bound to a state object holding the fetched info, the id and this
                // form, and it runs on the UI thread through Invoke.
                RefreshCallback mi = state.FillSeasonTab;
                this.Invoke(mi);
            }
            catch (Exception e)
            {
                ShowMessageBox(e.ToString(), Common.Language.GetMsg("t143"), true);
            }
        }
        /// <summary>
        /// 获取EP信息
        /// </summary>
        /// <param name="para"></param>
        private void LoadMovieTab(object para)
        {
            try
            {
                // para must be the object[] from OpenMovieTab: the episode id, then the tab's own
                // Tag.
                var movieID = (int)((object[])para)[0];
                var tg = (Mode.BilibiliVideo)((object[])para)[1];
                int Av = Dal.Bilibili.GetAvForMovieID(movieID);
                // Writing the av into the shared Tag lets FindVideoTab locate this episode tab by
                // av when LoadVideoTab fills it, so this assignment must come before that call.
                tg.Av = Av;
                // Runs synchronously on this same thread. LoadVideoTab handles its own errors, so
                // the catch here only sees failures of the casts or of resolving the av.
                LoadVideoTab(Av);
            }
            catch (Exception e)
            {
                ShowMessageBox(e.ToString(), Common.Language.GetMsg("t143"), true);
            }
        }

        /// <summary>
        /// 下载UP主头像并显示在标签页中
        /// </summary>
        /// <param name="para"></param>
        private void LoadCoverImage(object para)
        {
            try
            {
                // In low profile mode the picture is neither downloaded nor shown.
                if (Common.PubliConfig.LowProfile)
                return;
                int av = (int)((List<object>)para)[0];
                Mode.BilibiliVideo vi = ((List<object>)para)[1] as Mode.BilibiliVideo;
                string d = String.Format("{0}/Cache", System.Windows.Forms.Application.StartupPath);
                // Files are named by the uploader's UPID under Cache next to the executable. One
                // download therefore serves every video by the same uploader, and an existing file
                // is not fetched again.
                string _filename = String.Format("{0}/{1}.jpg", d, vi.UPID);
                if (!Directory.Exists(d)) Directory.CreateDirectory(d);
                if (!File.Exists(_filename)) using (WebClient client = new WebClient()) client.DownloadFile(vi.UpImage, _filename);
                // The tab is looked up after the download. If it was closed in the meantime this
                // gives null, SetControlValue throws inside Invoke, the exception comes back to
                // this thread and the empty catch drops it.
                var ming = FindVideoTab(av);

                RefreshCallback mi = delegate
                {
                    // Targets the Control.Image, so SetControlValue puts the picture into its
                    // "pic" child.
                    SetControlValue(ming, "image_left", _filename, "Image");
                };
                this.Invoke(mi);
            }
            catch 
            {

            }
            
        }
        #endregion
    }
}
