/*
 * Handles the main window's user events: it sets or resets a custom background, keeps settings
 * checkboxes and fields in step with static PubliConfig values, and runs login, logout and bulk
 * actions on download tasks and tabs. SaveSettings and LoadSettings round-trip the settings panel
 * through a JSON dictionary file. Entries in that file are keyed by control name. Many handlers
 * share a convention: a non-null Tag on the sender marks a change made by code, and the handler
 * then skips saving, prompts and side effects. Most handlers swallow exceptions, so a failed step
 * leaves the window unchanged rather than raising.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DSkin;
using DSkin.Controls;
using DSkin.Forms;
using Common;
namespace QuavaZa
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public partial class Home : DSkinForm
    {
        #region 自定义事件
        /// <summary>
        /// 自定义背景
        /// </summary>
        void SetCustomBackground(object sender, EventArgs e)
        {
      // The form's current size is the limit: an image is resized only when both its width and
      // height exceed it. An image larger in just one dimension is kept at full size.
      　　  int minH = Height;                                              //最小高度
            int minW = Width;                                               //最小宽度
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Title = Language.GetMsg("base73");       //标题
                // The filter string is built by inserting one localized text into another as its
                // format argument.
                dialog.Filter = string.Format(Language.GetMsg("base72"),Language.GetMsg("base74"));    //过滤
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // GDI+ keeps the picked file open while this Image lives, so it is disposed
                    // below once its pixels have been copied.
                    Image img = Image.FromFile(dialog.FileName);
                    if (img.Width > minW && img.Height > minH)
                    {
                        double tmpW = img.Width;
                        double tmpH = img.Height;
                        #region 过大图片缩小并设置白色背景
                        // Square or landscape images are fitted by width, portrait ones by height,
                        // keeping the aspect ratio. On an 800x500 form, a 1600x900 image gives
                        // tmpW 800 and tmpH (int)(900*800/1600) = 450.
                        if (img.Width > img.Height || img.Width == img.Height)
                        {
                            if (img.Width > minW)
                            {
                                tmpW = minW;
                                tmpH = (int)(img.Height * ((double)minW / (double)img.Width));
                            }
                        }
                        else
                        {
                            if (img.Height > minH)
                            {
                                tmpH = minH;
                                tmpW = (int)(img.Width * ((double)minH / (double)img.Height));
                            }
                        }
                        // The canvas has the scaled size. The source is drawn across it with
                        // high-quality bicubic interpolation.
                        Image img2 = new Bitmap((int)tmpW, (int)tmpH);
                        //绘图
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img2);
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        // Clearing to white first means any transparent areas of the picked image
                        // end up white, not black.
                        g.Clear(Color.White);
                        g.DrawImage(img, new Rectangle(0, 0, img2.Width, img2.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                        g.Dispose();
                        // The original is released and replaced, so the code below works on img
                        // whether or not it was scaled.
                        img.Dispose();
                        img = img2;
                        #endregion
                    }
                    // The pixels are copied into a fresh Bitmap, so the darkening loop edits this
                    // copy and img can be disposed independently.
                    Bitmap newImg = new Bitmap(img);

                    //图片变暗处理
                    for (int x = 0; x < newImg.Width; x++)
                    {
                        for (int y = 0; y < newImg.Height; y++)
                        {
                            Color color = newImg.GetPixel(x, y);
                            // Each channel is halved with integer division, so (200, 101, 50)
                            // becomes (100, 50, 25). Color.FromArgb with three values makes the
                            // pixel fully opaque.
                            int r = color.R / 2;//255/2=127
                            int g = color.G / 2;
                            int b = color.B / 2;
                            newImg.SetPixel(x, y, Color.FromArgb(r, g, b));
                        }
                    }
                    img.Dispose();
                    // The darkened copy overwrites the file at DIYBgPath. LoadBackground runs
                    // after it, so it reads the new file.
                    newImg.Save(PubliConfig.DIYBgPath);
                    newImg.Dispose();
                    LoadBackground();
                }
            }
            catch { }
        }

        /// <summary>
        /// 恢复默认背景
        /// </summary>
        void ResetBackground(object sender, EventArgs e)
        {
            try
            {
                // With the custom file gone, LoadBackground is called to show whatever background
                // it selects when that file is absent. Any exception is swallowed.
                File.Delete(PubliConfig.DIYBgPath);
                LoadBackground();
            }
            catch { }
        }

        
        /// <summary>
        /// 切换焦点区域
        /// </summary>
        void OnMainTabChanged(object sender, EventArgs e)
        {
            try
            {
                // The layout is refreshed on every tab switch, before focus is moved to the new
                // page.
                LayoutControls();
                switch (Tab_Main.SelectedIndex)
                {
                    case 0://首页
                        break;
                    case 1://下载列表
                        // Passing nulls reuses the download tab handler only to show or hide its
                        // buttons and set focus for the current sub-tab.
                        OnDownloadTabChanged(null, null);
                        break;
                    case 2://设置页
                        settingsPanel.Focus();
                        break;
                    default:
                        try
                        {
                            // Every index other than 0–2 looks on page 3 for a control named
                            // webNavTest. If the page or control is absent, the inner catch
                            // ignores the failure.
                            Tab_Main.TabPages[3].Controls.Find("webNavTest", true)[0].Focus();
                        }
                        catch { }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// 始终使用网页
        /// </summary>
        void OnLowProfileChanged(object sender, EventArgs e)
        {
            // The config value follows the checkbox even for changes made by code. Only saving and
            // the notice are skipped when Tag is set.
            PubliConfig.LowProfile = (sender as DSkinCheckBox).Checked;
            if((sender as System.Windows.Forms.Control).Tag != null) return;
            SaveSettings();
            if (PubliConfig.LowProfile)
            {
                MessageBox.Show(Language.GetMsg("base81"), Language.GetMsg("base80"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show(Language.GetMsg("base82"), Language.GetMsg("base80"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 登录或者退出登录
        /// </summary>
        void OnLoginClicked(object sender, EventArgs e)
        {
            try
            {
                // isLoaded blocks a second click while a login is in progress. It is set before
                // the dialog opens and cleared here only when no cookie was obtained.
                if (isLoaded) return;
                if (!isLoggedIn)
                {
                    isLoaded = true;
                    QuavaZa.Login DownloadFrm = new QuavaZa.Login();
                    DownloadFrm.ShowDialog();
                    // A non-empty cookie after the modal Login form closes counts as a successful
                    // login. User info is then loaded on a separate thread, so the window is not
                    // held up.
                    if (PubliConfig.BilibiliCookie != "")
                    {
                        new Thread(new ThreadStart(this.LoadUserInfo)).Start();
                    }
                    else
                    {
                        isLoaded = false;
                    }
                }
                else
                {
                    // Logging out clears the label, the in-memory cookie and the cookie file, then
                    // marks the user as logged out.
                    loginLabel.Text = Language.GetMsg("base83");
                    userNameLabel.Text = "";
                    PubliConfig.BilibiliCookie = "";
                    File.Delete(PubliConfig.BilibiliCookieFilePath);
                    isLoggedIn=false;
                }
            }
            catch { }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        void SaveSettings()
        {
            try
            {
                //复选框
                Dictionary<string, object> ConfigList = new Dictionary<string, object>();
                // Only direct children of settingsPanel are visited. Each one is matched by exact
                // type, so subclasses of these controls are not saved.
                foreach (object item in settingsPanel.Controls)
                {
                    if (item.GetType() == typeof(DSkinCheckBox))
                    {
                        DSkinCheckBox tmp = item as DSkinCheckBox;
                        // Dictionary.Add throws on a repeated name. That failure would be caught
                        // below and shown as a message, and nothing would be written.
                        ConfigList.Add(tmp.Name, tmp.Checked);
                    }
                    if (item.GetType() == typeof(DSkinLabel))
                    {
                        DSkinLabel tmp = item as DSkinLabel;
                        if (tmp.Name == DownloadDirLabel.Name)
                        {
                            // An untouched download folder label has no Tag, so the current
                            // PubliConfig.DownloadDir is stored there first and then saved.
                            if (tmp.Tag == null)
                            {
                                tmp.Tag = PubliConfig.DownloadDir;
                            }
                            ConfigList.Add(tmp.Name, tmp.Tag.ToString());
                        }
                    }
                    if (item.GetType() == typeof(DSkinTextBox))
                    {
                        DSkinTextBox tmp = item as DSkinTextBox;
                        if (tmp.Name == maxSpeedBox.Name)
                        {
                            // Only the speed box is saved, and its raw text is kept. Conversion
                            // happens in the speed handlers.
                            ConfigList.Add(tmp.Name, tmp.Text);
                        }
                    }
                }
                // The whole file is rewritten each time, so the saved JSON always mirrors the
                // panel's current values.
                File.WriteAllText(PubliConfig.ConfigFilePath, Common.JsonToDictionary.ObjectToJSON(ConfigList), Encoding.UTF8);
            }
            catch (System.Exception ex)
            {
                // Unlike most handlers here, a save failure is reported to the user and not
                // swallowed.
                ShowMessageBox(ex.Message, Language.GetMsg("base21"), true);
            }
        }

        /// <summary>
        /// 加载配置
        /// </summary>
        void LoadSettings()
        {
            //复选框
            if (File.Exists(PubliConfig.ConfigFilePath))
            {
                // Reading or parsing the file is not inside the per-entry try. A failure here
                // leaves this method uncaught.
                Dictionary<string, object> ds = JsonToDictionary.JSONToObject<Dictionary<string, object>>(File.ReadAllText(PubliConfig.ConfigFilePath));
                foreach (KeyValuePair<string, object> item in ds)
                {
                    try
                    {
                        // Find searches nested controls by name. An entry with no matching control
                        // throws on [0], and the catch below skips just that entry.
                        System.Windows.Forms.Control obj = settingsPanel.Controls.Find(item.Key, true)[0];
                        if (obj.GetType() == typeof(DSkinCheckBox))
                        {
                            // Setting Tag around the change tells the checkbox handlers the change
                            // comes from code, so they neither save nor prompt. Tag is reset to
                            // null afterwards so later clicks count as user actions.
                            obj.Tag = false;
                            (obj as DSkinCheckBox).Checked = (bool)item.Value;
                            obj.Tag = null;
                        }
                        if (obj.GetType() == typeof(DSkinLabel))
                        {
                            DSkinLabel tmp = obj as DSkinLabel;
                            string name = tmp.Name;
                            if (name == DownloadDirLabel.Name)
                            {
                                // An empty stored folder keeps the current default. Otherwise the
                                // stored path becomes the download folder. In both cases the label
                                // shows the path and its size.
                                if (item.Value.ToString() == "")
                                {
                                    DownloadDirLabel.Tag = PubliConfig.DownloadDir;
                                    DownloadDirLabel.Text = string.Format(Language.GetMsg("base47"), PubliConfig.DownloadDir, Common.NewC.FormatFileSize(Common.NewC.GetDirLength(PubliConfig.DownloadDir)));
                                }
                                else
                                {
                                    DownloadDirLabel.Tag = item.Value.ToString();
                                    PubliConfig.DownloadDir = item.Value.ToString();
                                    DownloadDirLabel.Text = string.Format(Language.GetMsg("base47"), PubliConfig.DownloadDir, Common.NewC.FormatFileSize(Common.NewC.GetDirLength(PubliConfig.DownloadDir)));
                                }
                            }
                        }
                        if (obj.GetType() == typeof(DSkinTextBox))
                        {
                            DSkinTextBox tmp = obj as DSkinTextBox;
                            string name = tmp.Name;
                            if (name == maxSpeedBox.Name)
                            {
                                // Its TextChanged handler saves through the checkbox unless the
                                // checkbox's Tag marks the change as programmatic.
                                maxSpeedCheckBox.Tag = false;
                                maxSpeedBox.Text = item.Value.ToString();
                                maxSpeedCheckBox.Tag = null;
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// 删除所有历史记录
        /// </summary>
        void ClearHistory(object sender, EventArgs e)
        {
            // Clearing deletes the history file and empties both the list box and the in-memory
            // dictionary, so neither view keeps old entries.
            if (System.Windows.Forms.MessageBox.Show(Language.GetMsg("base84"), Language.GetMsg("base85"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                historyListBox.Items.Clear();
                File.Delete(PubliConfig.HistoryPath);
                historyItems = new Dictionary<string, string>();
                historyHintLabel.Visible = false;
            }
        }

        /// <summary>
        /// 提取音频设置
        /// </summary>
        void OnExtractAudioClicked(object sender, EventArgs e)
        {
            // A change made by code leaves before the notice and the helper process start.
            if ((sender as System.Windows.Forms.Control).Tag != null) return;
            MessageBox.Show(Language.GetMsg(StringResolver.JxwlqcXLXv(8240)), Language.GetMsg("base85"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Process extractProcess = new Process();
            extractProcess.StartInfo.FileName = PubliConfig.ExtractAudioFilePath;
            // The helper program at ExtractAudioFilePath is started with one of two fixed
            // arguments, chosen by whether the box is now checked.
            extractProcess.StartInfo.Arguments = extractAudioCheckBox.Checked ? StringResolver.JxwlqcXLXv(8306) : StringResolver.JxwlqcXLXv(8282);
            extractProcess.Start();
            // Settings are saved after the process starts. If Start throws, nothing is saved.
            SaveSettings();
        }

        /// <summary>
        /// 速度模式切换
        /// </summary>
        void OnSpeedModeChanged(object sender, EventArgs e)
        {
            // PubliConfig.speedMode is always the inverse of the checkbox. A change made by code
            // just mirrors it, with no prompt or save.
            if ((sender as System.Windows.Forms.Control).Tag != null)
            {
                PubliConfig.speedMode = !speedModeCheckBox.Checked;
            }
            else
            {
                // Checking the box takes effect only after a Yes in the confirmation.
                if (speedModeCheckBox.Checked && MessageBox.Show(Language.GetMsg(StringResolver.JxwlqcXLXv(8326)), Language.GetMsg("base85"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    PubliConfig.speedMode = !speedModeCheckBox.Checked;
                }
                else
                {
                    // Unchecking, or answering No, leaves the box unchecked and speedMode true.
                    // Tag suppresses the prompt when this handler runs again for the forced
                    // change.
                    speedModeCheckBox.Tag = false;
                    speedModeCheckBox.Checked = false;
                    PubliConfig.speedMode = true;
                    speedModeCheckBox.Tag = null;
                }
                SaveSettings();
            }
        }


        /// <summary>
        /// 批量下载
        /// </summary>
        void ShowPendingBatch(object sender, EventArgs e)
        {
            // Does nothing while Dump.batchList is empty, so repeated calls open the form only for
            // new batches.
            if (Dump.batchList.Count > 0)
            {
                string batchTitle = Common.Dump.batchTitle;
                // Title and list are taken out of the shared Dump fields and cleared before the
                // form opens, so a later call does not reopen the same batch.
                Common.Dump.batchTitle = "";
                List<object> batchDownLoadList = new List<object>();
                foreach (object item in Common.Dump.batchList)
                {
                    batchDownLoadList.Add(item);
                }
                Dump.batchList.Clear();
                QuavaZa.BatchDownload bdFrm = new QuavaZa.BatchDownload();
                bdFrm.Title = batchTitle;
                bdFrm.List = batchDownLoadList;
                // The form is shown non-modally, and this method returns at once.
                bdFrm.Show();
            }
        }

        /// <summary>
        /// 切换下载类型
        /// </summary>
        void OnDownloadTabChanged(object sender, EventArgs e)
        {
            // Sub-tab 0 is the in-progress list, the only one where resume-all and pause-all
            // apply.
            if (Tab_DownloadMain.SelectedIndex == 0)
            {
                this.resumeAllLabel.Show();
                this.pauseAllLabel.Show();
                this.Download_Downloading.Focus();
            }
            else
            {
                this.resumeAllLabel.Hide();
                this.pauseAllLabel.Hide();
                this.completedPanel.Focus();
            }
        }


        /// <summary>
        /// 统一操作任务
        /// </summary>
        void ApplyDownloadAction(int type)
        {
            // type picks the action: 0 resumes, 1 pauses, 2 deletes in-progress tasks and 3
            // deletes completed ones. Other values match no case and do nothing.
            if (type == 2)
            {
                // Both delete prompts make Cancel the default button. Anything but OK aborts
                // before a task is touched.
                if (MessageBox.Show(Language.GetMsg("base86"), Language.GetMsg("base87"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    return;
                }
            }
            if (type == 3)
            {
                if (MessageBox.Show(Language.GetMsg("base88"), Language.GetMsg("base87"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    return;
                }
                // Each completed task gets Del(false), and only Download controls are handled. The
                // panel is then cleared of all its controls.
                foreach (object item in completedPanel.Controls)
                {
                    if (item.GetType() != typeof(Control.Download)) continue;
                    Control.Download DLC = item as Control.Download;
                    DLC.Del(false);
                }
                completedPanel.Controls.Clear();
            }
            else
            {
                // A copy: deleting takes the items off the list being walked.
                foreach (object item in new System.Collections.ArrayList(Download_Downloading.Controls))
                {
                    if (item.GetType() != typeof(Control.Download)) continue;
                    Control.Download DLC = item as Control.Download;
                    // PauseOrStart toggles state. Checking isPause first makes resume and pause
                    // act only on tasks not already in the target state.
                    switch (type)
                    {
                        //全部开始
                        case 0:
                            if (DLC.isPause) DLC.PauseOrStart(null, null);
                            break;
                        //全部暂停
                        case 1:
                            if (!DLC.isPause) DLC.PauseOrStart(null, null);
                            break;
                        //全部删除
                        case 2:
                            DLC.DelDownloadingTask(null, null);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 全部开始
        /// </summary>
        void ResumeAll(object sender, EventArgs e)
        {
            ApplyDownloadAction(0);
        }

        /// <summary>
        /// 全部暂停
        /// </summary>
        void PauseAll(object sender, EventArgs e)
        {
            ApplyDownloadAction(1);
        }

        /// <summary>
        /// 删除所有
        /// </summary>
        void DeleteAll(object sender, EventArgs e)
        {
            // The visible sub-tab decides the target: in-progress tasks (action 2) or completed
            // ones (action 3).
            if (Tab_DownloadMain.SelectedIndex == 0)
            {
                ApplyDownloadAction(2);
            }
            else
            {
                ApplyDownloadAction(3);
            }
        }

        /// <summary>
        /// 首页使用curl下载
        /// </summary>
        void OnCurlDownTypeChanged(object sender, EventArgs e)
        {
            // As with the other checkboxes, the config value is set first. Only saving is skipped
            // for changes made by code.
            PubliConfig.CurlDownType = curlDownCheckBox.Checked;
            if ((sender as System.Windows.Forms.Control).Tag != null) return;
            SaveSettings();
        }

        /// <summary>
        /// 链接点击事件
        /// </summary>
        void OnLinkClicked(object sender, EventArgs e)
        {
            try
            {
                // A Tag starting with "http" is opened with Process.Start. Any other text is shown
                // as a message. A null Tag throws, and the outer catch ignores it.
                if (noticeLinkLabel.Tag.ToString().StartsWith("http"))
                {
                    try
                    {
                        Process.Start(noticeLinkLabel.Tag.ToString());
                    }
                    catch
                    {
                        Process.Start(string.Format("http://{0}", noticeLinkLabel.Tag.ToString()));
                    }
                }
                else
                {
                    ShowMessageBox(noticeLinkLabel.Tag.ToString(), Language.GetMsg("base78"), false);
                }
            }
            catch { }
        }

        /// <summary>
        /// 移除单个TAB主界面
        /// </summary>
        void OnTabDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                int pageIndex = Tab_Main.SelectedIndex;
                // Only pages showing a close button can be removed by double-click. A failed
                // lookup is ignored.
                if (((DSkinTabPage)Tab_Main.TabPages[pageIndex]).CloseButtonVisble)//判断关闭显示
                {
                    Tab_Main.TabPages.RemoveAt(pageIndex);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 移除全部TAB主界面
        /// </summary>
        void CloseAllClosableTabs(object sender, EventArgs e)
        {
            try
            {
                // The pages are copied into an ArrayList because removing pages from the
                // collection being walked would break the enumeration.
                foreach (DSkinTabPage item in new System.Collections.ArrayList(Tab_Main.TabPages))
                {
                    try
                    {
                        if (item.CloseButtonVisble)//判断关闭显示
                        {
                            Tab_Main.TabPages.Remove(item);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }


        /// <summary>
        /// 鼠标右键菜单
        /// </summary>
        void OnTabRightClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                //仅在tabcontol
                if (!(e.Y > Tab_Main.TabPages[0].Height))
                {
                    // The menu opens only for right-clicks whose Y is within the first page's
                    // height. It appears at the click position relative to Tab_Main.
                    this.tabMenu.Show(Tab_Main, new System.Drawing.Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// 限速开关
        /// </summary>
        void OnSpeedLimitToggled(object sender, EventArgs e)
        {
            try
            {
                // Box and unit visibility follow the checkbox even when Tag marks the change as
                // one made by code.
                this.maxSpeedBox.Visible = this.maxSpeedCheckBox.Checked;
                this.speedLimitUnitLabel.Visible = this.maxSpeedCheckBox.Checked;
                if ((sender as System.Windows.Forms.Control).Tag != null) return;
                // An unchecked box stores 0 no matter what the text is, so the text is read only
                // when the box is checked.
                double tmp = this.maxSpeedCheckBox.Checked ? Convert.ToDouble(maxSpeedBox.Text) : 0;
                // The box value is divided by 1024 before it is stored, so 2048 becomes 2 and 512
                // becomes 0.5.
                PubliConfig.NewMaxSpeed = this.maxSpeedCheckBox.Checked ? (float)tmp / 1024 : 0;
                SaveSettings();
            }
            catch
            {
                (sender as System.Windows.Forms.Control).Tag = true;
                // When the text is not a number, the checkbox is flipped back with Tag set. The
                // handler call this flip triggers then stops after the visibility update, and only
                // this call shows the error.
                maxSpeedCheckBox.Checked = !maxSpeedCheckBox.Checked;
                (sender as System.Windows.Forms.Control).Tag = null;
                ShowMessageBox(Language.GetMsg("base89"),Language.GetMsg("base79"), true);
            }
        }

        /// <summary>
        /// 限速值改变
        /// </summary>
        void OnSpeedLimitTextChanged(object sender, EventArgs e)
        {
            try
            {
                if (maxSpeedBox.Text == "") return;
                // The number is parsed only to validate it. Bad text such as "abc" goes to the
                // catch before any setting changes.
                double tmp = Convert.ToDouble(maxSpeedBox.Text);
                // The checkbox is passed as sender, so its Tag decides whether this call saves or
                // stops early.
                OnSpeedLimitToggled(maxSpeedCheckBox, e);
            }
            catch
            {
                ShowMessageBox(Language.GetMsg("base89"), Language.GetMsg("base79"), true);
            }
        }
        
        /// <summary>
        /// 定时器事件
        /// </summary>
        void OnNavigationTestTimeout(object sender, EventArgs e)
        {
            // Ten seconds after start the navigation test has had its time: it is disposed and the
            // timer stopped.
            navigationTest.Dispose();
            // Disabling the timer keeps another tick from disposing the object a second time.
            navigationTestTimer.Enabled = false;
        }
        #endregion

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components. It is disposed only on an explicit
            // dispose, and base.Dispose runs in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
