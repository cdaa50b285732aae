using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using DSkin.Common;
using DSkin.Controls;
using DSkin.DirectUI;
using DSkin.Forms;
using QuavaZa.Properties;

namespace QuavaZa
{
    public partial class Home : DSkinForm
    {
        /// <summary>
        /// Builds every control with layout suspended, resuming only after all children and
        /// handlers are attached.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Home));
            Tab_Main = new DSkinTabControl();
            Tab_Home = new DSkinTabPage();
            historyHintLabel = new DSkinLabel();
            ClearUrlLabel = new DSkinLabel();
            historyListBox = new DSkinListBox();
            historySampleLabel = new DuiLabel();
            helpButton = new DSkinButton();
            InfoBrowser = new WebBrowser();
            ffmpegStatusLabel = new DSkinLabel();
            UrlTextBox = new DSkinTextBox();
            statusTab = new DSkinTabPage();
            deleteAllLabel = new DSkinLabel();
            resumeAllLabel = new DSkinLabel();
            pauseAllLabel = new DSkinLabel();
            Tab_DownloadMain = new DSkinTabControl();
            Tab_Downloading = new DSkinTabPage();
            Download_Downloading = new DSkinFlowLayoutPanel();
            CompletedTab = new DSkinTabPage();
            completedPanel = new DSkinFlowLayoutPanel();
            tabSettings = new DSkinTabPage();
            settingsPanel = new DSkinPanel();
            projectLinkLabel = new DSkinLabel();
            speedLimitUnitLabel = new DSkinLabel();
            maxSpeedBox = new DSkinTextBox();
            maxSpeedCheckBox = new DSkinCheckBox();
            fileLabel = new DSkinLabel();
            thirdPartyLabel = new DSkinLabel();
            progressLabel = new DSkinLabel();
            proxyTitleLabel = new DSkinLabel();
            limitLabel = new DSkinLabel();
            threadLabel = new DSkinLabel();
            timeLabel = new DSkinLabel();
            speedLabel = new DSkinLabel();
            sizeTitleLabel = new DSkinLabel();
            generalTitleLabel = new DSkinLabel();
            AutoTaskCheckBox = new DSkinCheckBox();
            curlDownCheckBox = new DSkinCheckBox();
            taskBlankCheckBox = new DSkinCheckBox();
            speedModeCheckBox = new DSkinCheckBox();
            DownloadDirLabel = new DSkinLabel();
            extractAudioCheckBox = new DSkinCheckBox();
            downloadDirButton = new DSkinButton();
            lowProfileCheckBox = new DSkinCheckBox();
            customBackgroundButton = new DSkinButton();
            defaultBackgroundLabel = new DSkinLabel();
            BarrageCheckBox = new DSkinCheckBox();
            AutoOpenOption = new DSkinCheckBox();
            showTipsCheckBox = new DSkinCheckBox();
            playSoundCheckBox = new DSkinCheckBox();
            monitorClipCheckBox = new DSkinCheckBox();
            tabMenu = new DSkinContextMenuStrip();
            closeAllTabsMenuItem = new ToolStripMenuItem();
            borderPen = new DSkinPen(components);
            queueTimer = new Timer(components);
            clipboardTimer = new Timer(components);
            trayIcon = new NotifyIcon(components);
            loginLabel = new DSkinLabel();
            userNameLabel = new DSkinLabel();
            jitterTimer = new Timer(components);
            DebugTextBox = new TextBox();
            batchTimer = new Timer(components);
            noticeLinkLabel = new DSkinLabel();
            navigationTestTimer = new Timer(components);
            navigationTest = new global::Control.NavigationTest();
            Tab_Main.SuspendLayout();
            Tab_Home.SuspendLayout();
            ((ISupportInitialize)(historyListBox)).BeginInit();
            statusTab.SuspendLayout();
            Tab_DownloadMain.SuspendLayout();
            Tab_Downloading.SuspendLayout();
            CompletedTab.SuspendLayout();
            tabSettings.SuspendLayout();
            settingsPanel.SuspendLayout();
            tabMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // Tab_Main
            // 
            Tab_Main.BitmapCache = false;
            Tab_Main.Controls.Add(Tab_Home);
            Tab_Main.Controls.Add(statusTab);
            Tab_Main.Controls.Add(tabSettings);
            Tab_Main.Dock = DockStyle.Fill;
            Tab_Main.EnabledCloseButton = true;
            Tab_Main.Font = new Font(StringResolver.Get(1930), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            Tab_Main.HotTrack = true;
            Tab_Main.HoverBackColors = new Color[] { Color.Transparent, Color.FromArgb(100, 255, 255, 255) };
            Tab_Main.IcoStateSwitch = true;
            Tab_Main.ItemBackgroundImage = null;
            Tab_Main.ItemBackgroundImageHover = null;
            Tab_Main.ItemBackgroundImageSelected = null;
            Tab_Main.Location = new Point(4, 34);
            Tab_Main.Margin = new Padding(2, 3, 2, 3);
            Tab_Main.Name = StringResolver.Get(8644);
            Tab_Main.NormalBackColors = new Color[] { Color.FromArgb(100, 128, 128, 128), Color.FromArgb(100, 255, 255, 255) };
            Tab_Main.Padding = new Point(10, 10);
            Tab_Main.PageHoverTxtColor = Color.White;
            Tab_Main.PageImagePosition = ePageImagePosition.Left;
            Tab_Main.PageNormlTxtColor = Color.White;
            Tab_Main.SelectedBackColors = new Color[] { Color.FromArgb(100, 255, 255, 255), Color.FromArgb(200, 255, 255, 255) };
            Tab_Main.Size = new Size(1101, 648);
            Tab_Main.SizeMode = TabSizeMode.FillToRight;
            Tab_Main.TabIndex = 0;
            Tab_Main.UpdownBtnArrowNormalColor = Color.Black;
            Tab_Main.UpdownBtnArrowPressColor = Color.Gray;
            Tab_Main.UpdownBtnBackColor = Color.White;
            Tab_Main.UpdownBtnBorderColor = Color.Black;
            Tab_Main.SelectedIndexChanged += new EventHandler(OnMainTabChanged);
            Tab_Main.MouseClick += new MouseEventHandler(OnTabRightClick);
            Tab_Main.MouseDoubleClick += new MouseEventHandler(OnTabDoubleClick);
            // 
            // Tab_Home
            // 
            Tab_Home.BackColor = Color.Transparent;
            Tab_Home.CloseButtonVisble = false;
            Tab_Home.Controls.Add(historyHintLabel);
            Tab_Home.Controls.Add(ClearUrlLabel);
            Tab_Home.Controls.Add(historyListBox);
            Tab_Home.Controls.Add(helpButton);
            Tab_Home.Controls.Add(InfoBrowser);
            Tab_Home.Controls.Add(ffmpegStatusLabel);
            Tab_Home.Controls.Add(UrlTextBox);
            Tab_Home.Dock = DockStyle.Fill;
            Tab_Home.Font = new Font(StringResolver.Get(1930), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            Tab_Home.ForeColor = Color.White;
            Tab_Home.Location = new Point(0, 36);
            Tab_Home.Margin = new Padding(2, 3, 2, 3);
            Tab_Home.Name = StringResolver.Get(8664);
            Tab_Home.Size = new Size(1101, 612);
            Tab_Home.TabIndex = 0;
            Tab_Home.TabItemImage = null;
            Tab_Home.Text = StringResolver.Get(8684);
            // 
            // historyHintLabel
            // 
            historyHintLabel.Cursor = Cursors.Hand;
            historyHintLabel.Font = new Font(StringResolver.Get(0), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            historyHintLabel.ForeColor = Color.White;
            historyHintLabel.Location = new Point(783, 331);
            historyHintLabel.Name = StringResolver.Get(8692);
            historyHintLabel.Size = new Size(79, 18);
            historyHintLabel.TabIndex = 10;
            historyHintLabel.Text = StringResolver.Get(8724);
            historyHintLabel.Visible = false;
            historyHintLabel.Click += new EventHandler(ClearHistory);
            // 
            // ClearUrlLabel
            // 
            ClearUrlLabel.Font = new Font(StringResolver.Get(0), 14F, FontStyle.Bold);
            ClearUrlLabel.Location = new Point(836, 297);
            ClearUrlLabel.Name = StringResolver.Get(8740);
            ClearUrlLabel.Size = new Size(21, 27);
            ClearUrlLabel.TabIndex = 5;
            ClearUrlLabel.Text = StringResolver.Get(8774);
            ClearUrlLabel.Visible = false;
            ClearUrlLabel.Click += new EventHandler(OnClearUrlClick);
            // 
            // historyListBox
            // 
            historyListBox.BackColor = Color.Transparent;
            historyListBox.Items.Add(historySampleLabel);
            historyListBox.Location = new Point(246, 326);
            historyListBox.Name = StringResolver.Get(8780);
            historyListBox.ScrollBarWidth = 12;
            historyListBox.SelectionMode = SelectionModes.One;
            historyListBox.Size = new Size(614, 188);
            historyListBox.TabIndex = 4;
            historyListBox.Text = StringResolver.Get(1848);
            historyListBox.Value = 0D;
            // 
            // historySampleLabel
            // 
            historySampleLabel.AutoSize = true;
            historySampleLabel.DesignModeCanResize = false;
            historySampleLabel.EffectColor = Color.White;
            historySampleLabel.Font = new Font(StringResolver.Get(0), 12F);
            historySampleLabel.ForeColor = Color.White;
            historySampleLabel.IsMoveParentPaint = false;
            historySampleLabel.Location = new Point(0, 0);
            historySampleLabel.Name = StringResolver.Get(1878);
            historySampleLabel.Size = new Size(99, 24);
            historySampleLabel.Text = StringResolver.Get(8814);
            // 
            // helpButton
            // 
            helpButton.AdaptImage = true;
            helpButton.BaseColor = Color.Transparent;
            helpButton.ButtonBorderColor = Color.Gray;
            helpButton.ButtonBorderWidth = 1;
            helpButton.DialogResult = DialogResult.None;
            helpButton.HoverColor = Color.Empty;
            helpButton.HoverImage = null;
            helpButton.IsPureColor = false;
            helpButton.Location = new Point(993, 3);
            helpButton.Name = StringResolver.Get(8832);
            helpButton.NormalImage = null;
            helpButton.PressColor = Color.Empty;
            helpButton.PressedImage = null;
            helpButton.Radius = 0;
            helpButton.ShowButtonBorder = true;
            helpButton.Size = new Size(93, 32);
            helpButton.TabIndex = 3;
            helpButton.Text = StringResolver.Get(3648);
            helpButton.TextAlign = ContentAlignment.MiddleCenter;
            helpButton.TextPadding = 0;
            helpButton.Click += new EventHandler(OnNavigateBrowser);
            // 
            // InfoBrowser
            // 
            InfoBrowser.Location = new Point(28086, 203);
            InfoBrowser.Margin = new Padding(2, 3, 2, 3);
            InfoBrowser.MinimumSize = new Size(20, 20);
            InfoBrowser.Name = StringResolver.Get(8868);
            InfoBrowser.ScriptErrorsSuppressed = true;
            InfoBrowser.ScrollBarsEnabled = false;
            InfoBrowser.Size = new Size(20, 20);
            InfoBrowser.TabIndex = 2;
            InfoBrowser.Visible = false;
            // 
            // ffmpegStatusLabel
            // 
            ffmpegStatusLabel.Location = new Point(2, 595);
            ffmpegStatusLabel.Margin = new Padding(2, 3, 2, 3);
            ffmpegStatusLabel.Name = StringResolver.Get(8892);
            ffmpegStatusLabel.Size = new Size(2, 14);
            ffmpegStatusLabel.TabIndex = 1;
            // 
            // UrlTextBox
            // 
            UrlTextBox.BackColor = Color.WhiteSmoke;
            UrlTextBox.BitmapCache = false;
            UrlTextBox.Borders.BottomColor = Color.FromArgb(255, 128, 0);
            UrlTextBox.Borders.LeftColor = Color.Transparent;
            UrlTextBox.Borders.RightColor = Color.Transparent;
            UrlTextBox.Borders.TopColor = Color.Transparent;
            UrlTextBox.BorderStyle = BorderStyle.None;
            UrlTextBox.Font = new Font(StringResolver.Get(0), 22F, FontStyle.Regular, GraphicsUnit.Pixel);
            UrlTextBox.ForeColor = Color.White;
            UrlTextBox.Location = new Point(246, 295);
            UrlTextBox.Margin = new Padding(2, 3, 2, 3);
            UrlTextBox.Name = StringResolver.Get(8900);
            UrlTextBox.Size = new Size(614, 30);
            UrlTextBox.TabIndex = 0;
            UrlTextBox.TransparencyKey = Color.WhiteSmoke;
            UrlTextBox.WaterColor = Color.White;
            UrlTextBox.WaterFont = new Font(StringResolver.Get(0), 16F);
            UrlTextBox.WaterText = StringResolver.Get(8920);
            UrlTextBox.WaterTextOffset = new Point(0, 0);
            UrlTextBox.WordWrap = false;
            UrlTextBox.TextChanged += new EventHandler(OnUrlTextChanged);
            UrlTextBox.KeyDown += new KeyEventHandler(OnUrlKeyDown);
            // 
            // statusTab
            // 
            statusTab.BackColor = Color.Transparent;
            statusTab.CloseButtonVisble = false;
            statusTab.Controls.Add(deleteAllLabel);
            statusTab.Controls.Add(resumeAllLabel);
            statusTab.Controls.Add(pauseAllLabel);
            statusTab.Controls.Add(Tab_DownloadMain);
            statusTab.Dock = DockStyle.Fill;
            statusTab.Location = new Point(0, 36);
            statusTab.Margin = new Padding(2, 3, 2, 3);
            statusTab.Name = StringResolver.Get(8960);
            statusTab.Size = new Size(1101, 612);
            statusTab.TabIndex = 1;
            statusTab.TabItemImage = null;
            statusTab.Text = StringResolver.Get(8992);
            // 
            // deleteAllLabel
            // 
            deleteAllLabel.Cursor = Cursors.Hand;
            deleteAllLabel.Font = new Font(StringResolver.Get(0), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            deleteAllLabel.ForeColor = Color.White;
            deleteAllLabel.Location = new Point(1017, 19);
            deleteAllLabel.Name = StringResolver.Get(9010);
            deleteAllLabel.Size = new Size(54, 18);
            deleteAllLabel.TabIndex = 12;
            deleteAllLabel.Text = StringResolver.Get(9038);
            deleteAllLabel.Click += new EventHandler(DeleteAll);
            // 
            // resumeAllLabel
            // 
            resumeAllLabel.Cursor = Cursors.Hand;
            resumeAllLabel.Font = new Font(StringResolver.Get(0), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            resumeAllLabel.ForeColor = Color.White;
            resumeAllLabel.Location = new Point(897, 19);
            resumeAllLabel.Name = StringResolver.Get(9050);
            resumeAllLabel.Size = new Size(54, 18);
            resumeAllLabel.TabIndex = 11;
            resumeAllLabel.Text = StringResolver.Get(9082);
            resumeAllLabel.Click += new EventHandler(ResumeAll);
            // 
            // pauseAllLabel
            // 
            pauseAllLabel.Cursor = Cursors.Hand;
            pauseAllLabel.Font = new Font(StringResolver.Get(0), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            pauseAllLabel.ForeColor = Color.White;
            pauseAllLabel.Location = new Point(957, 19);
            pauseAllLabel.Name = StringResolver.Get(9094);
            pauseAllLabel.Size = new Size(54, 18);
            pauseAllLabel.TabIndex = 10;
            pauseAllLabel.Text = StringResolver.Get(9126);
            pauseAllLabel.Click += new EventHandler(PauseAll);
            // 
            // Tab_DownloadMain
            // 
            Tab_DownloadMain.BitmapCache = false;
            Tab_DownloadMain.Controls.Add(Tab_Downloading);
            Tab_DownloadMain.Controls.Add(CompletedTab);
            Tab_DownloadMain.EnabledCloseButton = true;
            Tab_DownloadMain.HotTrack = true;
            Tab_DownloadMain.HoverBackColors = new Color[] { Color.Transparent, Color.FromArgb(100, 255, 255, 255) };
            Tab_DownloadMain.IcoStateSwitch = true;
            Tab_DownloadMain.ItemBackgroundImage = null;
            Tab_DownloadMain.ItemBackgroundImageHover = null;
            Tab_DownloadMain.ItemBackgroundImageSelected = null;
            Tab_DownloadMain.Location = new Point(11, 17);
            Tab_DownloadMain.Margin = new Padding(2, 3, 2, 3);
            Tab_DownloadMain.Name = StringResolver.Get(9138);
            Tab_DownloadMain.NormalBackColors = new Color[] { Color.FromArgb(100, 128, 128, 128), Color.FromArgb(100, 255, 255, 255) };
            Tab_DownloadMain.Padding = new Point(10, 5);
            Tab_DownloadMain.PageHoverTxtColor = Color.White;
            Tab_DownloadMain.PageImagePosition = ePageImagePosition.Left;
            Tab_DownloadMain.PageNormlTxtColor = Color.White;
            Tab_DownloadMain.SelectedBackColors = new Color[] { Color.FromArgb(100, 255, 255, 255), Color.FromArgb(200, 255, 255, 255) };
            Tab_DownloadMain.Size = new Size(1076, 581);
            Tab_DownloadMain.SizeMode = TabSizeMode.FillToRight;
            Tab_DownloadMain.TabIndex = 1;
            Tab_DownloadMain.UpdownBtnArrowNormalColor = Color.Black;
            Tab_DownloadMain.UpdownBtnArrowPressColor = Color.Gray;
            Tab_DownloadMain.UpdownBtnBackColor = Color.White;
            Tab_DownloadMain.UpdownBtnBorderColor = Color.Black;
            Tab_DownloadMain.SelectedIndexChanged += new EventHandler(OnDownloadTabChanged);
            // 
            // Tab_Downloading
            // 
            Tab_Downloading.BackColor = Color.Transparent;
            Tab_Downloading.CloseButtonVisble = false;
            Tab_Downloading.Controls.Add(Download_Downloading);
            Tab_Downloading.Dock = DockStyle.Fill;
            Tab_Downloading.ForeColor = Color.White;
            Tab_Downloading.Location = new Point(0, 26);
            Tab_Downloading.Margin = new Padding(2, 3, 2, 3);
            Tab_Downloading.Name = StringResolver.Get(9174);
            Tab_Downloading.Size = new Size(1076, 555);
            Tab_Downloading.TabIndex = 0;
            Tab_Downloading.TabItemImage = null;
            Tab_Downloading.Text = StringResolver.Get(9208);
            // 
            // Download_Downloading
            // 
            Download_Downloading.AutoScroll = true;
            Download_Downloading.BackColor = Color.Transparent;
            Download_Downloading.BitmapCache = false;
            Download_Downloading.Dock = DockStyle.Fill;
            Download_Downloading.Location = new Point(0, 0);
            Download_Downloading.Margin = new Padding(2, 3, 2, 3);
            Download_Downloading.Name = StringResolver.Get(9218);
            Download_Downloading.RightBottom = ((Image)(resources.GetObject(StringResolver.Get(9262))));
            Download_Downloading.Size = new Size(1076, 555);
            Download_Downloading.TabIndex = 0;
            Download_Downloading.ControlAdded += new ControlEventHandler(OnDownloadingListChanged);
            Download_Downloading.ControlRemoved += new ControlEventHandler(OnDownloadingListChanged);
            // 
            // CompletedTab
            // 
            CompletedTab.BackColor = Color.Transparent;
            CompletedTab.CloseButtonVisble = false;
            CompletedTab.Controls.Add(completedPanel);
            CompletedTab.Dock = DockStyle.Fill;
            CompletedTab.Location = new Point(0, 26);
            CompletedTab.Margin = new Padding(2, 3, 2, 3);
            CompletedTab.Name = StringResolver.Get(9330);
            CompletedTab.Size = new Size(1076, 555);
            CompletedTab.TabIndex = 1;
            CompletedTab.TabItemImage = null;
            CompletedTab.Text = StringResolver.Get(9358);
            // 
            // completedPanel
            // 
            completedPanel.AutoScroll = true;
            completedPanel.BackColor = Color.Transparent;
            completedPanel.BitmapCache = false;
            completedPanel.Dock = DockStyle.Fill;
            completedPanel.Location = new Point(0, 0);
            completedPanel.Margin = new Padding(2, 3, 2, 3);
            completedPanel.Name = StringResolver.Get(9368);
            completedPanel.RightBottom = ((Image)(resources.GetObject(StringResolver.Get(9406))));
            completedPanel.Size = new Size(1076, 555);
            completedPanel.TabIndex = 1;
            completedPanel.ControlAdded += new ControlEventHandler(OnCompletedListChanged);
            completedPanel.ControlRemoved += new ControlEventHandler(OnCompletedListChanged);
            // 
            // tabSettings
            // 
            tabSettings.BackColor = Color.Transparent;
            tabSettings.CloseButtonVisble = false;
            tabSettings.Controls.Add(settingsPanel);
            tabSettings.Dock = DockStyle.Fill;
            tabSettings.Location = new Point(0, 36);
            tabSettings.Margin = new Padding(2, 3, 2, 3);
            tabSettings.Name = StringResolver.Get(9468);
            tabSettings.Size = new Size(1101, 612);
            tabSettings.TabIndex = 2;
            tabSettings.TabItemImage = null;
            tabSettings.Text = StringResolver.Get(9494);
            // 
            // settingsPanel
            // 
            settingsPanel.AutoScroll = true;
            settingsPanel.BackColor = Color.Transparent;
            settingsPanel.Controls.Add(projectLinkLabel);
            settingsPanel.Controls.Add(speedLimitUnitLabel);
            settingsPanel.Controls.Add(maxSpeedBox);
            settingsPanel.Controls.Add(maxSpeedCheckBox);
            settingsPanel.Controls.Add(fileLabel);
            settingsPanel.Controls.Add(thirdPartyLabel);
            settingsPanel.Controls.Add(progressLabel);
            settingsPanel.Controls.Add(proxyTitleLabel);
            settingsPanel.Controls.Add(limitLabel);
            settingsPanel.Controls.Add(threadLabel);
            settingsPanel.Controls.Add(timeLabel);
            settingsPanel.Controls.Add(speedLabel);
            settingsPanel.Controls.Add(sizeTitleLabel);
            settingsPanel.Controls.Add(generalTitleLabel);
            settingsPanel.Controls.Add(AutoTaskCheckBox);
            settingsPanel.Controls.Add(curlDownCheckBox);
            settingsPanel.Controls.Add(taskBlankCheckBox);
            settingsPanel.Controls.Add(speedModeCheckBox);
            settingsPanel.Controls.Add(DownloadDirLabel);
            settingsPanel.Controls.Add(extractAudioCheckBox);
            settingsPanel.Controls.Add(downloadDirButton);
            settingsPanel.Controls.Add(lowProfileCheckBox);
            settingsPanel.Controls.Add(customBackgroundButton);
            settingsPanel.Controls.Add(defaultBackgroundLabel);
            settingsPanel.Controls.Add(BarrageCheckBox);
            settingsPanel.Controls.Add(AutoOpenOption);
            settingsPanel.Controls.Add(showTipsCheckBox);
            settingsPanel.Controls.Add(playSoundCheckBox);
            settingsPanel.Controls.Add(monitorClipCheckBox);
            settingsPanel.Dock = DockStyle.Fill;
            settingsPanel.Location = new Point(0, 0);
            settingsPanel.Name = StringResolver.Get(9502);
            settingsPanel.RightBottom = ((Image)(resources.GetObject(StringResolver.Get(9532))));
            settingsPanel.Size = new Size(1101, 612);
            settingsPanel.TabIndex = 13;
            settingsPanel.Text = StringResolver.Get(2122);
            // 
            // projectLinkLabel
            // 
            projectLinkLabel.Font = new Font(StringResolver.Get(9586), 9F, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            projectLinkLabel.ForeColor = Color.White;
            projectLinkLabel.Location = new Point(952, 15);
            projectLinkLabel.Name = StringResolver.Get(9630);
            projectLinkLabel.Size = new Size(125, 16);
            projectLinkLabel.TabIndex = 26;
            projectLinkLabel.Text = StringResolver.Get(9672);
            projectLinkLabel.Click += new EventHandler(OnOpenHelpClick);
            // 
            // speedLimitUnitLabel
            // 
            speedLimitUnitLabel.Font = new Font(StringResolver.Get(0), 10.5F);
            speedLimitUnitLabel.ForeColor = Color.White;
            speedLimitUnitLabel.Location = new Point(304, 193);
            speedLimitUnitLabel.Name = StringResolver.Get(9714);
            speedLimitUnitLabel.Size = new Size(38, 21);
            speedLimitUnitLabel.TabIndex = 25;
            speedLimitUnitLabel.Text = StringResolver.Get(9742);
            speedLimitUnitLabel.Visible = false;
            // 
            // maxSpeedBox
            // 
            maxSpeedBox.BackColor = Color.WhiteSmoke;
            maxSpeedBox.BitmapCache = false;
            maxSpeedBox.Borders.BottomColor = Color.FromArgb(255, 128, 0);
            maxSpeedBox.Borders.LeftColor = Color.Transparent;
            maxSpeedBox.Borders.RightColor = Color.Transparent;
            maxSpeedBox.Borders.TopColor = Color.Transparent;
            maxSpeedBox.BorderStyle = BorderStyle.None;
            maxSpeedBox.Font = new Font(StringResolver.Get(0), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            maxSpeedBox.ForeColor = Color.White;
            maxSpeedBox.Location = new Point(259, 193);
            maxSpeedBox.Margin = new Padding(2, 3, 2, 3);
            maxSpeedBox.Name = StringResolver.Get(8120);
            maxSpeedBox.Size = new Size(43, 22);
            maxSpeedBox.TabIndex = 24;
            maxSpeedBox.Text = StringResolver.Get(9754);
            maxSpeedBox.TransparencyKey = Color.WhiteSmoke;
            maxSpeedBox.Visible = false;
            maxSpeedBox.WaterColor = Color.White;
            maxSpeedBox.WaterFont = new Font(StringResolver.Get(0), 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            maxSpeedBox.WaterText = "";
            maxSpeedBox.WaterTextOffset = new Point(0, 0);
            maxSpeedBox.WordWrap = false;
            maxSpeedBox.TextChanged += new EventHandler(OnSpeedLimitTextChanged);
            // 
            // maxSpeedCheckBox
            // 
            maxSpeedCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            maxSpeedCheckBox.Checked = false;
            maxSpeedCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            maxSpeedCheckBox.CheckFlagColorDisabled = Color.Gray;
            maxSpeedCheckBox.CheckRectBackColorDisabled = Color.Silver;
            maxSpeedCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            maxSpeedCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            maxSpeedCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            maxSpeedCheckBox.CheckRectColor = Color.Transparent;
            maxSpeedCheckBox.CheckRectColorDisabled = Color.Gray;
            maxSpeedCheckBox.CheckRectWidth = 14;
            maxSpeedCheckBox.CheckState = CheckState.Unchecked;
            maxSpeedCheckBox.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            maxSpeedCheckBox.ForeColor = Color.White;
            maxSpeedCheckBox.InnerPaddingWidth = 2;
            maxSpeedCheckBox.InnerRectInflate = 3;
            maxSpeedCheckBox.Location = new Point(144, 191);
            maxSpeedCheckBox.Name = StringResolver.Get(9764);
            maxSpeedCheckBox.Size = new Size(113, 24);
            maxSpeedCheckBox.SpaceBetweenCheckMarkAndText = 3;
            maxSpeedCheckBox.TabIndex = 23;
            maxSpeedCheckBox.Text = StringResolver.Get(9802);
            maxSpeedCheckBox.TextColorDisabled = Color.Gray;
            maxSpeedCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            maxSpeedCheckBox.CheckedChanged += new EventHandler(OnSpeedLimitToggled);
            // 
            // fileLabel
            // 
            fileLabel.ForeColor = Color.DarkGray;
            fileLabel.Location = new Point(32, 566);
            fileLabel.Name = StringResolver.Get(9818);
            fileLabel.Size = new Size(1050, 14);
            fileLabel.TabIndex = 22;
            fileLabel.Text = StringResolver.Get(9844);
            // 
            // thirdPartyLabel
            // 
            thirdPartyLabel.Font = new Font(StringResolver.Get(0), 13F);
            thirdPartyLabel.ForeColor = Color.White;
            thirdPartyLabel.Location = new Point(32, 410);
            thirdPartyLabel.Name = StringResolver.Get(10186);
            thirdPartyLabel.Size = new Size(78, 26);
            thirdPartyLabel.TabIndex = 21;
            thirdPartyLabel.Text = StringResolver.Get(10206);
            // 
            // progressLabel
            // 
            progressLabel.ForeColor = Color.DarkGray;
            progressLabel.Location = new Point(32, 385);
            progressLabel.Name = StringResolver.Get(10218);
            progressLabel.Size = new Size(1050, 14);
            progressLabel.TabIndex = 20;
            progressLabel.Text = StringResolver.Get(9844);
            // 
            // proxyTitleLabel
            // 
            proxyTitleLabel.Font = new Font(StringResolver.Get(0), 13F);
            proxyTitleLabel.ForeColor = Color.White;
            proxyTitleLabel.Location = new Point(32, 319);
            proxyTitleLabel.Name = StringResolver.Get(10244);
            proxyTitleLabel.Size = new Size(42, 26);
            proxyTitleLabel.TabIndex = 19;
            proxyTitleLabel.Text = StringResolver.Get(10270);
            // 
            // limitLabel
            // 
            limitLabel.ForeColor = Color.DarkGray;
            limitLabel.Location = new Point(32, 294);
            limitLabel.Name = StringResolver.Get(10278);
            limitLabel.Size = new Size(1050, 14);
            limitLabel.TabIndex = 18;
            limitLabel.Text = StringResolver.Get(9844);
            // 
            // threadLabel
            // 
            threadLabel.Font = new Font(StringResolver.Get(0), 13F);
            threadLabel.ForeColor = Color.White;
            threadLabel.Location = new Point(32, 191);
            threadLabel.Name = StringResolver.Get(10304);
            threadLabel.Size = new Size(42, 26);
            threadLabel.TabIndex = 17;
            threadLabel.Text = StringResolver.Get(10332);
            // 
            // timeLabel
            // 
            timeLabel.ForeColor = Color.DarkGray;
            timeLabel.Location = new Point(32, 75);
            timeLabel.Name = StringResolver.Get(10340);
            timeLabel.Size = new Size(1050, 14);
            timeLabel.TabIndex = 16;
            timeLabel.Text = StringResolver.Get(9844);
            // 
            // speedLabel
            // 
            speedLabel.Font = new Font(StringResolver.Get(0), 13F);
            speedLabel.ForeColor = Color.White;
            speedLabel.Location = new Point(32, 39);
            speedLabel.Name = StringResolver.Get(10366);
            speedLabel.Size = new Size(42, 26);
            speedLabel.TabIndex = 15;
            speedLabel.Text = StringResolver.Get(10390);
            // 
            // sizeTitleLabel
            // 
            sizeTitleLabel.ForeColor = Color.DarkGray;
            sizeTitleLabel.Location = new Point(32, 166);
            sizeTitleLabel.Name = StringResolver.Get(10398);
            sizeTitleLabel.Size = new Size(1050, 14);
            sizeTitleLabel.TabIndex = 14;
            sizeTitleLabel.Text = StringResolver.Get(9844);
            // 
            // generalTitleLabel
            // 
            generalTitleLabel.Font = new Font(StringResolver.Get(0), 13F);
            generalTitleLabel.ForeColor = Color.White;
            generalTitleLabel.Location = new Point(32, 100);
            generalTitleLabel.Name = StringResolver.Get(10424);
            generalTitleLabel.Size = new Size(42, 26);
            generalTitleLabel.TabIndex = 13;
            generalTitleLabel.Text = StringResolver.Get(10450);
            // 
            // AutoTaskCheckBox
            // 
            AutoTaskCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            AutoTaskCheckBox.Checked = false;
            AutoTaskCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            AutoTaskCheckBox.CheckFlagColorDisabled = Color.Gray;
            AutoTaskCheckBox.CheckRectBackColorDisabled = Color.Silver;
            AutoTaskCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            AutoTaskCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            AutoTaskCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            AutoTaskCheckBox.CheckRectColor = Color.Transparent;
            AutoTaskCheckBox.CheckRectColorDisabled = Color.Gray;
            AutoTaskCheckBox.CheckRectWidth = 14;
            AutoTaskCheckBox.CheckState = CheckState.Unchecked;
            AutoTaskCheckBox.Font = new Font(StringResolver.Get(0), 10.5F);
            AutoTaskCheckBox.ForeColor = Color.White;
            AutoTaskCheckBox.InnerPaddingWidth = 2;
            AutoTaskCheckBox.InnerRectInflate = 3;
            AutoTaskCheckBox.Location = new Point(144, 410);
            AutoTaskCheckBox.Name = StringResolver.Get(10458);
            AutoTaskCheckBox.Size = new Size(428, 24);
            AutoTaskCheckBox.SpaceBetweenCheckMarkAndText = 3;
            AutoTaskCheckBox.TabIndex = 0;
            AutoTaskCheckBox.Text = StringResolver.Get(10486);
            AutoTaskCheckBox.TextColorDisabled = Color.Gray;
            AutoTaskCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            AutoTaskCheckBox.CheckedChanged += new EventHandler(OnAutoTaskCheckChanged);
            // 
            // curlDownCheckBox
            // 
            curlDownCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            curlDownCheckBox.Checked = false;
            curlDownCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            curlDownCheckBox.CheckFlagColorDisabled = Color.Gray;
            curlDownCheckBox.CheckRectBackColorDisabled = Color.Silver;
            curlDownCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            curlDownCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            curlDownCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            curlDownCheckBox.CheckRectColor = Color.Transparent;
            curlDownCheckBox.CheckRectColorDisabled = Color.Gray;
            curlDownCheckBox.CheckRectWidth = 14;
            curlDownCheckBox.CheckState = CheckState.Unchecked;
            curlDownCheckBox.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            curlDownCheckBox.ForeColor = Color.White;
            curlDownCheckBox.InnerPaddingWidth = 2;
            curlDownCheckBox.InnerRectInflate = 3;
            curlDownCheckBox.Location = new Point(144, 495);
            curlDownCheckBox.Name = StringResolver.Get(10554);
            curlDownCheckBox.Size = new Size(485, 24);
            curlDownCheckBox.SpaceBetweenCheckMarkAndText = 3;
            curlDownCheckBox.TabIndex = 12;
            curlDownCheckBox.Text = StringResolver.Get(10600);
            curlDownCheckBox.TextColorDisabled = Color.Gray;
            curlDownCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            curlDownCheckBox.CheckedChanged += new EventHandler(OnCurlDownTypeChanged);
            // 
            // taskBlankCheckBox
            // 
            taskBlankCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            taskBlankCheckBox.Checked = false;
            taskBlankCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            taskBlankCheckBox.CheckFlagColorDisabled = Color.Gray;
            taskBlankCheckBox.CheckRectBackColorDisabled = Color.Silver;
            taskBlankCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            taskBlankCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            taskBlankCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            taskBlankCheckBox.CheckRectColor = Color.Transparent;
            taskBlankCheckBox.CheckRectColorDisabled = Color.Gray;
            taskBlankCheckBox.CheckRectWidth = 14;
            taskBlankCheckBox.CheckState = CheckState.Unchecked;
            taskBlankCheckBox.Font = new Font(StringResolver.Get(0), 10.5F);
            taskBlankCheckBox.ForeColor = Color.White;
            taskBlankCheckBox.InnerPaddingWidth = 2;
            taskBlankCheckBox.InnerRectInflate = 3;
            taskBlankCheckBox.Location = new Point(144, 39);
            taskBlankCheckBox.Name = StringResolver.Get(10676);
            taskBlankCheckBox.Size = new Size(342, 24);
            taskBlankCheckBox.SpaceBetweenCheckMarkAndText = 3;
            taskBlankCheckBox.TabIndex = 1;
            taskBlankCheckBox.Text = StringResolver.Get(10708);
            taskBlankCheckBox.TextColorDisabled = Color.Gray;
            taskBlankCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            taskBlankCheckBox.CheckedChanged += new EventHandler(OnBlankTaskCheckChanged);
            // 
            // speedModeCheckBox
            // 
            speedModeCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            speedModeCheckBox.Checked = false;
            speedModeCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            speedModeCheckBox.CheckFlagColorDisabled = Color.Gray;
            speedModeCheckBox.CheckRectBackColorDisabled = Color.Silver;
            speedModeCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            speedModeCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            speedModeCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            speedModeCheckBox.CheckRectColor = Color.Transparent;
            speedModeCheckBox.CheckRectColorDisabled = Color.Gray;
            speedModeCheckBox.CheckRectWidth = 14;
            speedModeCheckBox.CheckState = CheckState.Unchecked;
            speedModeCheckBox.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            speedModeCheckBox.ForeColor = Color.White;
            speedModeCheckBox.InnerPaddingWidth = 2;
            speedModeCheckBox.InnerRectInflate = 3;
            speedModeCheckBox.Location = new Point(660, 220);
            speedModeCheckBox.Name = StringResolver.Get(10760);
            speedModeCheckBox.Size = new Size(209, 24);
            speedModeCheckBox.SpaceBetweenCheckMarkAndText = 3;
            speedModeCheckBox.TabIndex = 11;
            speedModeCheckBox.Text = StringResolver.Get(10800);
            speedModeCheckBox.TextColorDisabled = Color.Gray;
            speedModeCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            speedModeCheckBox.Visible = false;
            speedModeCheckBox.CheckedChanged += new EventHandler(OnSpeedModeChanged);
            // 
            // DownloadDirLabel
            // 
            DownloadDirLabel.Cursor = Cursors.Hand;
            DownloadDirLabel.Font = new Font(StringResolver.Get(0), 9F);
            DownloadDirLabel.ForeColor = Color.White;
            DownloadDirLabel.Location = new Point(300, 260);
            DownloadDirLabel.Name = StringResolver.Get(8090);
            DownloadDirLabel.Size = new Size(2, 14);
            DownloadDirLabel.TabIndex = 2;
            DownloadDirLabel.Click += new EventHandler(OnOpenDownloadDir);
            // 
            // extractAudioCheckBox
            // 
            extractAudioCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            extractAudioCheckBox.Checked = false;
            extractAudioCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            extractAudioCheckBox.CheckFlagColorDisabled = Color.Gray;
            extractAudioCheckBox.CheckRectBackColorDisabled = Color.Silver;
            extractAudioCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            extractAudioCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            extractAudioCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            extractAudioCheckBox.CheckRectColor = Color.Transparent;
            extractAudioCheckBox.CheckRectColorDisabled = Color.Gray;
            extractAudioCheckBox.CheckRectWidth = 14;
            extractAudioCheckBox.CheckState = CheckState.Unchecked;
            extractAudioCheckBox.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            extractAudioCheckBox.ForeColor = Color.White;
            extractAudioCheckBox.InnerPaddingWidth = 2;
            extractAudioCheckBox.InnerRectInflate = 3;
            extractAudioCheckBox.Location = new Point(144, 469);
            extractAudioCheckBox.Name = StringResolver.Get(10832);
            extractAudioCheckBox.Size = new Size(317, 24);
            extractAudioCheckBox.SpaceBetweenCheckMarkAndText = 3;
            extractAudioCheckBox.TabIndex = 10;
            extractAudioCheckBox.Text = StringResolver.Get(10868);
            extractAudioCheckBox.TextColorDisabled = Color.Gray;
            extractAudioCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            extractAudioCheckBox.CheckedChanged += new EventHandler(OnExtractAudioClicked);
            // 
            // downloadDirButton
            // 
            downloadDirButton.AdaptImage = true;
            downloadDirButton.BaseColor = Color.Transparent;
            downloadDirButton.ButtonBorderColor = Color.Gray;
            downloadDirButton.ButtonBorderWidth = 1;
            downloadDirButton.DialogResult = DialogResult.None;
            downloadDirButton.Font = new Font(StringResolver.Get(0), 9F);
            downloadDirButton.ForeColor = Color.White;
            downloadDirButton.HoverColor = Color.Empty;
            downloadDirButton.HoverImage = null;
            downloadDirButton.IsPureColor = false;
            downloadDirButton.Location = new Point(143, 251);
            downloadDirButton.Name = StringResolver.Get(10916);
            downloadDirButton.NormalImage = null;
            downloadDirButton.PressColor = Color.Empty;
            downloadDirButton.PressedImage = null;
            downloadDirButton.Radius = 0;
            downloadDirButton.ShowButtonBorder = true;
            downloadDirButton.Size = new Size(151, 32);
            downloadDirButton.TabIndex = 4;
            downloadDirButton.Text = StringResolver.Get(10952);
            downloadDirButton.TextAlign = ContentAlignment.MiddleCenter;
            downloadDirButton.TextPadding = 0;
            downloadDirButton.Click += new EventHandler(OnChooseDownloadDir);
            // 
            // lowProfileCheckBox
            // 
            lowProfileCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            lowProfileCheckBox.Checked = false;
            lowProfileCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            lowProfileCheckBox.CheckFlagColorDisabled = Color.Gray;
            lowProfileCheckBox.CheckRectBackColorDisabled = Color.Silver;
            lowProfileCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            lowProfileCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            lowProfileCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            lowProfileCheckBox.CheckRectColor = Color.Transparent;
            lowProfileCheckBox.CheckRectColorDisabled = Color.Gray;
            lowProfileCheckBox.CheckRectWidth = 14;
            lowProfileCheckBox.CheckState = CheckState.Unchecked;
            lowProfileCheckBox.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            lowProfileCheckBox.ForeColor = Color.White;
            lowProfileCheckBox.InnerPaddingWidth = 2;
            lowProfileCheckBox.InnerRectInflate = 3;
            lowProfileCheckBox.Location = new Point(144, 440);
            lowProfileCheckBox.Name = StringResolver.Get(10970);
            lowProfileCheckBox.Size = new Size(270, 24);
            lowProfileCheckBox.SpaceBetweenCheckMarkAndText = 3;
            lowProfileCheckBox.TabIndex = 9;
            lowProfileCheckBox.Text = StringResolver.Get(11012);
            lowProfileCheckBox.TextColorDisabled = Color.Gray;
            lowProfileCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            lowProfileCheckBox.CheckedChanged += new EventHandler(OnLowProfileChanged);
            // 
            // customBackgroundButton
            // 
            customBackgroundButton.AdaptImage = true;
            customBackgroundButton.BaseColor = Color.Transparent;
            customBackgroundButton.ButtonBorderColor = Color.Gray;
            customBackgroundButton.ButtonBorderWidth = 1;
            customBackgroundButton.DialogResult = DialogResult.None;
            customBackgroundButton.Font = new Font(StringResolver.Get(0), 9F);
            customBackgroundButton.ForeColor = Color.White;
            customBackgroundButton.HoverColor = Color.Empty;
            customBackgroundButton.HoverImage = null;
            customBackgroundButton.IsPureColor = false;
            customBackgroundButton.Location = new Point(144, 525);
            customBackgroundButton.Name = StringResolver.Get(11054);
            customBackgroundButton.NormalImage = null;
            customBackgroundButton.PressColor = Color.Empty;
            customBackgroundButton.PressedImage = null;
            customBackgroundButton.Radius = 0;
            customBackgroundButton.ShowButtonBorder = true;
            customBackgroundButton.Size = new Size(150, 32);
            customBackgroundButton.TabIndex = 4;
            customBackgroundButton.Text = StringResolver.Get(11088);
            customBackgroundButton.TextAlign = ContentAlignment.MiddleCenter;
            customBackgroundButton.TextPadding = 0;
            customBackgroundButton.Click += new EventHandler(SetCustomBackground);
            // 
            // defaultBackgroundLabel
            // 
            defaultBackgroundLabel.Cursor = Cursors.Hand;
            defaultBackgroundLabel.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            defaultBackgroundLabel.ForeColor = Color.White;
            defaultBackgroundLabel.Location = new Point(300, 536);
            defaultBackgroundLabel.Name = StringResolver.Get(11104);
            defaultBackgroundLabel.Size = new Size(106, 21);
            defaultBackgroundLabel.TabIndex = 8;
            defaultBackgroundLabel.Text = StringResolver.Get(11142);
            defaultBackgroundLabel.Click += new EventHandler(ResetBackground);
            // 
            // BarrageCheckBox
            // 
            BarrageCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            BarrageCheckBox.Checked = false;
            BarrageCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            BarrageCheckBox.CheckFlagColorDisabled = Color.Gray;
            BarrageCheckBox.CheckRectBackColorDisabled = Color.Silver;
            BarrageCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            BarrageCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            BarrageCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            BarrageCheckBox.CheckRectColor = Color.Transparent;
            BarrageCheckBox.CheckRectColorDisabled = Color.Gray;
            BarrageCheckBox.CheckRectWidth = 14;
            BarrageCheckBox.CheckState = CheckState.Unchecked;
            BarrageCheckBox.Font = new Font(StringResolver.Get(0), 10.5F);
            BarrageCheckBox.ForeColor = Color.White;
            BarrageCheckBox.InnerPaddingWidth = 2;
            BarrageCheckBox.InnerRectInflate = 3;
            BarrageCheckBox.Location = new Point(144, 220);
            BarrageCheckBox.Name = StringResolver.Get(11160);
            BarrageCheckBox.Size = new Size(246, 24);
            BarrageCheckBox.SpaceBetweenCheckMarkAndText = 3;
            BarrageCheckBox.TabIndex = 5;
            BarrageCheckBox.Text = StringResolver.Get(11196);
            BarrageCheckBox.TextColorDisabled = Color.Gray;
            BarrageCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            BarrageCheckBox.CheckedChanged += new EventHandler(OnBarrageChanged);
            // 
            // AutoOpenOption
            // 
            AutoOpenOption.CheckAlign = ContentAlignment.MiddleLeft;
            AutoOpenOption.Checked = false;
            AutoOpenOption.CheckFlagColor = Color.FromArgb(93, 151, 2);
            AutoOpenOption.CheckFlagColorDisabled = Color.Gray;
            AutoOpenOption.CheckRectBackColorDisabled = Color.Silver;
            AutoOpenOption.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            AutoOpenOption.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            AutoOpenOption.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            AutoOpenOption.CheckRectColor = Color.Transparent;
            AutoOpenOption.CheckRectColorDisabled = Color.Gray;
            AutoOpenOption.CheckRectWidth = 14;
            AutoOpenOption.CheckState = CheckState.Unchecked;
            AutoOpenOption.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            AutoOpenOption.ForeColor = Color.White;
            AutoOpenOption.InnerPaddingWidth = 2;
            AutoOpenOption.InnerRectInflate = 3;
            AutoOpenOption.Location = new Point(144, 131);
            AutoOpenOption.Name = StringResolver.Get(11232);
            AutoOpenOption.Size = new Size(199, 24);
            AutoOpenOption.SpaceBetweenCheckMarkAndText = 3;
            AutoOpenOption.TabIndex = 7;
            AutoOpenOption.Text = StringResolver.Get(11294);
            AutoOpenOption.TextColorDisabled = Color.Gray;
            AutoOpenOption.TextRenderingHint = TextRenderingHint.SystemDefault;
            AutoOpenOption.CheckedChanged += new EventHandler(OnAutoOpenChanged);
            // 
            // showTipsCheckBox
            // 
            showTipsCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            showTipsCheckBox.Checked = true;
            showTipsCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            showTipsCheckBox.CheckFlagColorDisabled = Color.Gray;
            showTipsCheckBox.CheckRectBackColorDisabled = Color.Silver;
            showTipsCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            showTipsCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            showTipsCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            showTipsCheckBox.CheckRectColor = Color.Transparent;
            showTipsCheckBox.CheckRectColorDisabled = Color.Gray;
            showTipsCheckBox.CheckRectWidth = 14;
            showTipsCheckBox.CheckState = CheckState.Checked;
            showTipsCheckBox.Font = new Font(StringResolver.Get(0), 10.5F);
            showTipsCheckBox.ForeColor = Color.White;
            showTipsCheckBox.InnerPaddingWidth = 2;
            showTipsCheckBox.InnerRectInflate = 3;
            showTipsCheckBox.Location = new Point(144, 319);
            showTipsCheckBox.Name = StringResolver.Get(11322);
            showTipsCheckBox.Size = new Size(174, 24);
            showTipsCheckBox.SpaceBetweenCheckMarkAndText = 3;
            showTipsCheckBox.TabIndex = 6;
            showTipsCheckBox.Text = StringResolver.Get(11360);
            showTipsCheckBox.TextColorDisabled = Color.Gray;
            showTipsCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            showTipsCheckBox.CheckedChanged += new EventHandler(OnShowTipsChanged);
            // 
            // playSoundCheckBox
            // 
            playSoundCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            playSoundCheckBox.Checked = true;
            playSoundCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            playSoundCheckBox.CheckFlagColorDisabled = Color.Gray;
            playSoundCheckBox.CheckRectBackColorDisabled = Color.Silver;
            playSoundCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            playSoundCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            playSoundCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            playSoundCheckBox.CheckRectColor = Color.Transparent;
            playSoundCheckBox.CheckRectColorDisabled = Color.Gray;
            playSoundCheckBox.CheckRectWidth = 14;
            playSoundCheckBox.CheckState = CheckState.Checked;
            playSoundCheckBox.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            playSoundCheckBox.ForeColor = Color.White;
            playSoundCheckBox.InnerPaddingWidth = 2;
            playSoundCheckBox.InnerRectInflate = 3;
            playSoundCheckBox.Location = new Point(144, 350);
            playSoundCheckBox.Name = StringResolver.Get(11386);
            playSoundCheckBox.Size = new Size(174, 24);
            playSoundCheckBox.SpaceBetweenCheckMarkAndText = 3;
            playSoundCheckBox.TabIndex = 7;
            playSoundCheckBox.Text = StringResolver.Get(11438);
            playSoundCheckBox.TextColorDisabled = Color.Gray;
            playSoundCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            playSoundCheckBox.CheckedChanged += new EventHandler(OnPlaySoundChanged);
            // 
            // monitorClipCheckBox
            // 
            monitorClipCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            monitorClipCheckBox.Checked = true;
            monitorClipCheckBox.CheckFlagColor = Color.FromArgb(93, 151, 2);
            monitorClipCheckBox.CheckFlagColorDisabled = Color.Gray;
            monitorClipCheckBox.CheckRectBackColorDisabled = Color.Silver;
            monitorClipCheckBox.CheckRectBackColorHighLight = Color.FromArgb(246, 239, 219);
            monitorClipCheckBox.CheckRectBackColorNormal = Color.FromArgb(246, 239, 219);
            monitorClipCheckBox.CheckRectBackColorPressed = Color.FromArgb(239, 226, 188);
            monitorClipCheckBox.CheckRectColor = Color.Transparent;
            monitorClipCheckBox.CheckRectColorDisabled = Color.Gray;
            monitorClipCheckBox.CheckRectWidth = 14;
            monitorClipCheckBox.CheckState = CheckState.Checked;
            monitorClipCheckBox.Font = new Font(StringResolver.Get(0), 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            monitorClipCheckBox.ForeColor = Color.White;
            monitorClipCheckBox.InnerPaddingWidth = 2;
            monitorClipCheckBox.InnerRectInflate = 3;
            monitorClipCheckBox.Location = new Point(144, 101);
            monitorClipCheckBox.Name = StringResolver.Get(11464);
            monitorClipCheckBox.Size = new Size(98, 24);
            monitorClipCheckBox.SpaceBetweenCheckMarkAndText = 3;
            monitorClipCheckBox.TabIndex = 6;
            monitorClipCheckBox.Text = StringResolver.Get(11508);
            monitorClipCheckBox.TextColorDisabled = Color.Gray;
            monitorClipCheckBox.TextRenderingHint = TextRenderingHint.SystemDefault;
            monitorClipCheckBox.CheckedChanged += new EventHandler(OnMonitorClipChanged);
            // 
            // tabMenu
            // 
            tabMenu.Arrow = Color.Black;
            tabMenu.Back = Color.White;
            tabMenu.BackRadius = 4;
            tabMenu.Base = Color.FromArgb(105, 200, 254);
            tabMenu.DropDownImageSeparator = Color.FromArgb(197, 197, 197);
            tabMenu.Fore = Color.Black;
            tabMenu.HoverFore = Color.White;
            tabMenu.ItemAnamorphosis = true;
            tabMenu.ItemBorder = Color.FromArgb(60, 148, 212);
            tabMenu.ItemBorderShow = true;
            tabMenu.ItemHover = Color.FromArgb(60, 148, 212);
            tabMenu.ItemPressed = Color.FromArgb(60, 148, 212);
            tabMenu.ItemRadius = 4;
            tabMenu.ItemRadiusStyle = RoundStyle.All;
            tabMenu.Items.AddRange(new ToolStripItem[] { closeAllTabsMenuItem });
            tabMenu.ItemSplitter = Color.FromArgb(60, 148, 212);
            tabMenu.Name = StringResolver.Get(11522);
            tabMenu.RadiusStyle = RoundStyle.All;
            tabMenu.Size = new Size(189, 26);
            tabMenu.SkinAllColor = true;
            tabMenu.TitleAnamorphosis = true;
            tabMenu.TitleColor = Color.FromArgb(209, 228, 236);
            tabMenu.TitleRadius = 4;
            tabMenu.TitleRadiusStyle = RoundStyle.All;
            // 
            // closeAllTabsMenuItem
            // 
            closeAllTabsMenuItem.Name = StringResolver.Get(11570);
            closeAllTabsMenuItem.Size = new Size(188, 22);
            closeAllTabsMenuItem.Text = StringResolver.Get(11622);
            closeAllTabsMenuItem.Click += new EventHandler(CloseAllClosableTabs);
            // 
            // borderPen
            // 
            borderPen.CompoundArray = new float[0];
            borderPen.DashPattern = new float[0];
            borderPen.EndCap = LineCap.Flat;
            // 
            // queueTimer
            // 
            queueTimer.Enabled = true;
            queueTimer.Interval = 1000;
            queueTimer.Tick += new EventHandler(OnStartNextDownload);
            // 
            // clipboardTimer
            // 
            clipboardTimer.Enabled = true;
            clipboardTimer.Interval = 300;
            clipboardTimer.Tick += new EventHandler(OnClipboardTick);
            // 
            // trayIcon
            // 
            trayIcon.Icon = ((Icon)(resources.GetObject(StringResolver.Get(11650))));
            trayIcon.Text = StringResolver.Get(11686);
            trayIcon.Visible = true;
            trayIcon.MouseClick += new MouseEventHandler(OnTrayIconClick);
            // 
            // loginLabel
            // 
            loginLabel.Cursor = Cursors.Hand;
            loginLabel.Font = new Font(StringResolver.Get(0), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            loginLabel.ForeColor = Color.White;
            loginLabel.Location = new Point(953, 8);
            loginLabel.Name = StringResolver.Get(11708);
            loginLabel.Size = new Size(49, 18);
            loginLabel.TabIndex = 9;
            loginLabel.Text = StringResolver.Get(11746);
            loginLabel.Click += new EventHandler(OnLoginClicked);
            // 
            // userNameLabel
            // 
            userNameLabel.Cursor = Cursors.Hand;
            userNameLabel.Font = new Font(StringResolver.Get(0), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            userNameLabel.ForeColor = Color.White;
            userNameLabel.Location = new Point(898, 8);
            userNameLabel.Name = StringResolver.Get(11758);
            userNameLabel.Size = new Size(2, 16);
            userNameLabel.TabIndex = 10;
            // 
            // jitterTimer
            // 
            jitterTimer.Interval = 20;
            jitterTimer.Tick += new EventHandler(OnJitterTick);
            // 
            // DebugTextBox
            // 
            DebugTextBox.Location = new Point(-832, 548);
            DebugTextBox.Multiline = true;
            DebugTextBox.Name = StringResolver.Get(11798);
            DebugTextBox.ScrollBars = ScrollBars.Vertical;
            DebugTextBox.Size = new Size(273, 134);
            DebugTextBox.TabIndex = 11;
            DebugTextBox.Visible = false;
            // 
            // batchTimer
            // 
            batchTimer.Enabled = true;
            batchTimer.Tick += new EventHandler(ShowPendingBatch);
            // 
            // noticeLinkLabel
            // 
            noticeLinkLabel.Cursor = Cursors.Hand;
            noticeLinkLabel.Font = new Font(StringResolver.Get(0), 9F, FontStyle.Bold);
            noticeLinkLabel.ForeColor = Color.White;
            noticeLinkLabel.Location = new Point(1079, 661);
            noticeLinkLabel.Name = StringResolver.Get(11808);
            noticeLinkLabel.Size = new Size(2, 16);
            noticeLinkLabel.TabIndex = 12;
            noticeLinkLabel.Click += new EventHandler(OnLinkClicked);
            // 
            // navigationTestTimer
            // 
            navigationTestTimer.Enabled = true;
            navigationTestTimer.Interval = 10000;
            navigationTestTimer.Tick += new EventHandler(OnNavigationTestTimeout);
            // 
            // navigationTest
            // 
            navigationTest.Location = new Point(7, 8);
            navigationTest.Name = StringResolver.Get(11828);
            navigationTest.Size = new Size(338, 10);
            navigationTest.TabIndex = 11;
            navigationTest.Visible = false;
            // 
            // Home
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.BackgroundImage = Resources.BitmapResource01();
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(1109, 686);
            this.CloseBox.NormalColor = Color.White;
            this.Controls.Add(navigationTest);
            this.Controls.Add(noticeLinkLabel);
            this.Controls.Add(DebugTextBox);
            this.Controls.Add(userNameLabel);
            this.Controls.Add(loginLabel);
            this.Controls.Add(Tab_Main);
            this.Font = new Font(StringResolver.Get(1930), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject(StringResolver.Get(3238))));
            this.Margin = new Padding(2, 3, 2, 3);
            this.MaximizeBox = false;
            this.MinBox.NormalColor = Color.White;
            this.Name = StringResolver.Get(11862);
            this.ShowShadow = true;
            this.Text = "";
            this.FormClosing += new FormClosingEventHandler(OnFormClosing);
            this.Load += new EventHandler(OnFormLoad);
            this.ResizeEnd += new EventHandler(OnFormResize);
            this.Resize += new EventHandler(OnFormResize);
            Tab_Main.ResumeLayout(false);
            Tab_Home.ResumeLayout(false);
            Tab_Home.PerformLayout();
            ((ISupportInitialize)(historyListBox)).EndInit();
            statusTab.ResumeLayout(false);
            statusTab.PerformLayout();
            Tab_DownloadMain.ResumeLayout(false);
            Tab_Downloading.ResumeLayout(false);
            CompletedTab.ResumeLayout(false);
            tabSettings.ResumeLayout(false);
            settingsPanel.ResumeLayout(false);
            settingsPanel.PerformLayout();
            tabMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
