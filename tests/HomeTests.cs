/*
 * Checks the main window's own features against the test site: start-up, saved settings, history,
 * cover saving, the URL box and clipboard watch, the tray icon, closing and the settings switches.
 * Open and Filled are shared with the download, login and program tests. Open clears
 * DownListInfo.Start and pumps until the start-up sets it again; Filled waits until loaders have
 * renamed every video tab. Private handlers are reached through Ui.Call and controls through
 * Ui.Get by field name, and dialogs are answered in advance with Ui.Answer so no test blocks on a
 * modal box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;
using DSkin.Controls;
using DSkin.DirectUI;
using Xunit;

namespace QuavaZa.Tests
{
    [Collection("site")]
    public class HomeTests
    {
        private readonly Site site;
        public HomeTests(Site site) { this.site = site; }

        /// <summary>The main window, shown and through its start-up.</summary>
        public static Home Open()
        {
            // Start is cleared first so the wait below sees this window's own start-up set it, not
            // a value left by an earlier window.
            DownListInfo.Start = false;
            var home = new Home();
            home.Show();
            Assert.True(Ui.Pump(() => DownListInfo.Start));
            return home;
        }

        /// <summary>Waits until every opened tab has been filled by its loader.</summary>
        public static void Filled(Home home)
        {
            var tabs = Ui.Get<DSkinTabControl>(home, "Tab_Main");
            // The first three pages are fixed. A later page still titled with AV, SP or EP and
            // digits, such as AV1001, has not yet been filled by its loader.
            Assert.True(Ui.Pump(() => tabs.TabPages.Cast<TabPage>().Skip(3).All(t => !System.Text.RegularExpressions.Regex.IsMatch(t.Text, "^(AV|SP|EP)[0-9]+"))));
        }

        [Fact]
        public void Start_runs_the_startup_sequence_to_its_end()
        {
            // Counts how often the site's record holds the quoted home page address, so the check
            // below needs a new visit made after this window opened.
            Func<int> visits = () => System.Text.RegularExpressions.Regex.Matches(Site.Recorded(), "\"http://www.bilibili.com/\"").Count;
            int before = visits();
            using (var home = Open())
            {
                Assert.True(Ui.Pump(() => visits() > before));
                // The notice link is right-aligned with a 6 pixel margin: its Left must equal the
                // window width minus the label width minus 6.
                Assert.Equal(home.Width - Ui.Get<DSkinLabel>(home, "noticeLinkLabel").Width - 6, Ui.Get<DSkinLabel>(home, "noticeLinkLabel").Left);
            }
        }

        [Fact]
        public void Settings_are_saved_and_restored_at_the_next_start()
        {
            using (var home = Open())
            {
                Ui.Get<DSkinCheckBox>(home, "taskBlankCheckBox").Checked = true;
                Ui.Get<DSkinTextBox>(home, "maxSpeedBox").Text = "256";
            }
            // TaskBlank is set true in memory to show that start-up sets it back to false while
            // the check box keeps its saved state. Two starts in a row show that reading the
            // settings does not change them.
            PubliConfig.TaskBlank = true;
            for (int start = 0; start < 2; start++)
                using (var home = Open())
                {
                    Assert.True(Ui.Get<DSkinCheckBox>(home, "taskBlankCheckBox").Checked);
                    Assert.False(PubliConfig.TaskBlank);
                    Assert.Equal("256", Ui.Get<DSkinTextBox>(home, "maxSpeedBox").Text);
                }
            using (var home = Open())
            {
                // Unchecked again so later windows do not start with it set.
                Ui.Get<DSkinCheckBox>(home, "taskBlankCheckBox").Checked = false;
                // The limit goes off with the speed box cleared.
                var limit = Ui.Get<DSkinCheckBox>(home, "maxSpeedCheckBox");
                limit.Checked = true;
                Ui.Get<DSkinTextBox>(home, "maxSpeedBox").Text = "";
                string said = null;
                // Unchecking with an empty speed box must show no box: the answer only records a
                // title if one appears, and it is stopped so it cannot catch a later dialog.
                var answer = Ui.Answer(DialogResult.OK, form => said = form.Text);
                limit.Checked = false;
                answer.Stop();
                Assert.Null(said);
                Assert.False(limit.Checked);
                Assert.Equal(0, PubliConfig.NewMaxSpeed);
            }
        }

        [Fact]
        public void History_records_lists_reopens_and_clears()
        {
            using (var home = Open())
            {
                var tabs = Ui.Get<DSkinTabControl>(home, "Tab_Main");
                var url = Ui.Get<DSkinTextBox>(home, "UrlTextBox");
                url.Text = "av1001";
                // Pressing Enter in the URL box opens av1001 and records it in history.
                Ui.Call(home, "OnUrlKeyDown", url, new KeyEventArgs(Keys.Return));
                var list = Ui.Get<DSkinListBox>(home, "historyListBox");
                Assert.True(Ui.Pump(() => list.Items.Cast<DuiLabel>().Any(l => l.Text.Contains("Sample clip"))));
                Filled(home);
                int pages = tabs.TabPages.Count;
                tabs.SelectedIndex = 0;
                var item = list.Items.Cast<DuiLabel>().First(l => l.Text.Contains("Sample clip"));
                Assert.False(item.InvokeRequired);
                // Clicking the history entry of a video already open selects its tab, the last
                // page, without adding one.
                Ui.Call(item, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Assert.Equal(pages, tabs.TabPages.Count);
                Assert.Equal(pages - 1, tabs.SelectedIndex);
                // The history file on disk must hold the id as well.
                Assert.True(File.ReadAllText(PubliConfig.HistoryPath).Contains("av1001"));

                // An id used again goes to the top.
                Ui.Call(home, "HandleUrlInput", "av1002", true);
                Filled(home);
                Ui.Call(home, "HandleUrlInput", "av1001", true);
                // The first history entry's Tag is the text formatted from the resolver's string
                // with av and 1001 as arguments.
                Assert.Equal(string.Format(StringResolver.GetStr(6328), "av", 1001), list.Items.Cast<DuiLabel>().First().Tag);

                // An episode id on its own opens its movie.
                Ui.Call(home, "CloseAllClosableTabs", null, EventArgs.Empty);
                Ui.Call(home, "HandleUrlInput", "ep601", true);
                var movie = tabs.TabPages[tabs.TabPages.Count - 1];
                // The tab for an ep id knows its MovieID of 601 before loading; the title only
                // arrives once Filled returns.
                Assert.Equal(601, ((Mode.BilibiliVideo)movie.Tag).MovieID);
                Filled(home);
                Assert.Equal("Sample clip", ((Mode.BilibiliVideo)movie.Tag).Title);

                Ui.Answer(DialogResult.OK);
                Ui.Call(home, "ClearHistory", null, EventArgs.Empty);
                Assert.Empty(list.Items.Cast<DuiLabel>());
                // Clearing removes the history file itself, not just the list entries.
                Assert.False(File.Exists(PubliConfig.HistoryPath));
            }
        }

        [Fact]
        public void Cover_label_saves_the_cover_where_the_dialog_says()
        {
            using (var home = Open())
            {
                // A bare number without the av prefix is accepted as a video id.
                Ui.Call(home, "HandleUrlInput", "1002", true);
                Filled(home);
                var tab = Ui.Get<DSkinTabControl>(home, "Tab_Main").TabPages.Cast<TabPage>().Last();
                var panel = (Control.Panel)tab.Controls.Find("p1", true)[0];
                var label = panel.Controls.Find("url", false)[0];
                // The cover label url sits in panel p1 of the new tab and must be visible for this
                // video.
                Assert.True(label.Visible);
                string file = Site.NewDir() + "cover.jpg";
                // The save dialog is answered by typing the target path into its combo box that
                // shows Two part lesson and pressing Save.
                Ui.Answer(b => b.Text == "Save", form => form.Controls.OfType<ComboBox>().First(c => c.Text == "Two part lesson").Text = file);
                Ui.Call(panel, "OnCoverClick", label, EventArgs.Empty);
                // The saved bytes must equal the site's cover1002.jpg.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Site.Root, "stubs", "site", "media", "cover1002.jpg")), File.ReadAllBytes(file));
            }
        }

        [Fact]
        public void Url_box_clears_and_the_clipboard_opens_a_video()
        {
            using (var home = Open())
            {
                var url = Ui.Get<DSkinTextBox>(home, "UrlTextBox");
                url.Text = "something";
                Ui.Call(home, "OnClearUrlClick", null, EventArgs.Empty);
                Assert.Equal("", url.Text);

                var tabs = Ui.Get<DSkinTabControl>(home, "Tab_Main");
                int pages = tabs.TabPages.Count;
                // With both clipboard settings on, copying an id is enough to open its tab and put
                // the id in the URL box.
                PubliConfig.MonitorClip = PubliConfig.MonitorClip_AutoOpen = true;
                try
                {
                    Clipboard.SetText("av1002");
                    Assert.True(Ui.Pump(() => tabs.TabPages.Count == pages + 1));
                    Assert.Equal("av1002", url.Text);
                    Filled(home);
                }
                finally
                {
                    // Later windows watch the clipboard too: one they found a link in would show a balloon.
                    Clipboard.Clear();
                    PubliConfig.MonitorClip = PubliConfig.MonitorClip_AutoOpen = false;
                }
            }
        }

        [Fact]
        public void Tray_click_brings_the_hidden_window_back()
        {
            using (var home = Open())
            {
                Assert.NotNull(Ui.Get<NotifyIcon>(home, "trayIcon").Icon);
                home.Hide();
                // A left click on the tray icon shows the hidden window again in its normal state.
                Ui.Call(home, "OnTrayIconClick", null, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Assert.True(home.Visible);
                Assert.Equal(FormWindowState.Normal, home.WindowState);
            }
        }

        [Fact]
        public void Closing_with_a_download_asks_and_minimises()
        {
            using (var home = Open())
            {
                var downloading = Ui.Get<FlowLayoutPanel>(home, "Download_Downloading");
                // A Download item with minimal part data in the downloading list is enough for
                // closing to ask its question.
                var item = new Control.Download { Tag = new Mode.BilibiliPInfo { Av = 1, Cid = 1, Name = "x", PName = "y" } };
                downloading.Controls.Add(item);
                string asked = null;
                // The close question is answered with its btnMin button, whose text is captured;
                // choosing it leaves the window undisposed.
                Ui.Answer(b => b.Name == "btnMin", form => asked = form.Controls.Find("btnMin", true)[0].Text);
                home.Close();
                Assert.Equal("最小化", asked);
                Assert.False(home.IsDisposed);
                // Removed again so no download item remains when the using block disposes the
                // window.
                downloading.Controls.Remove(item);
            }
        }

        [Fact]
        public void Tab_menu_closes_every_closable_tab_and_a_double_click_one()
        {
            using (var home = Open())
            {
                var tabs = Ui.Get<DSkinTabControl>(home, "Tab_Main");
                int fixedPages = tabs.TabPages.Count;
                // Each OpenVideoTab call adds one page, three in all.
                Ui.Call(home, "OpenVideoTab", 1001);
                Ui.Call(home, "OpenVideoTab", 1002);
                Ui.Call(home, "OpenVideoTab", 1003);
                Assert.Equal(fixedPages + 3, tabs.TabPages.Count);
                Filled(home);
                tabs.SelectedIndex = fixedPages;
                // Double-clicking closes the selected tab, the first video tab; the tab selected
                // afterwards must be visible.
                Ui.Call(home, "OnTabDoubleClick", null, null);
                Assert.Equal(fixedPages + 2, tabs.TabPages.Count);
                Assert.True(tabs.SelectedTab.Visible);
                Ui.Call(home, "CloseAllClosableTabs", null, EventArgs.Empty);
                Assert.Equal(fixedPages, tabs.TabPages.Count);
            }
        }

        [Fact]
        public void Setting_switches_set_what_the_downloads_read_and_are_saved()
        {
            // The extraction switch needs its helper program in place, so a test build is copied
            // over it first.
            File.Copy(Path.Combine(Site.Root, "stubs", "ExtractAudio", "bin", "Debug", "net48", "ExtractAudio.exe"), PubliConfig.ExtractAudioFilePath, true);
            using (var home = Open())
            {
                // Pairs each check box with the setting it should drive. The extraction box has no
                // flag, so only the config file is checked for it, and the speed mode box drives
                // the inverse of speedMode.
                var switches = new (string box, Func<bool> flag)[]
                {
                    ("BarrageCheckBox", () => PubliConfig.GetBarrage), ("showTipsCheckBox", () => PubliConfig.ShowDownTips),
                    ("playSoundCheckBox", () => PubliConfig.PlayDownedSound), ("monitorClipCheckBox", () => PubliConfig.MonitorClip),
                    ("AutoOpenOption", () => PubliConfig.MonitorClip_AutoOpen), ("curlDownCheckBox", () => PubliConfig.CurlDownType),
                    ("extractAudioCheckBox", null), ("speedModeCheckBox", () => !PubliConfig.speedMode),
                };
                foreach (var (name, flag) in switches)
                {
                    var box = Ui.Get<DSkinCheckBox>(home, name);
                    // Each box is flipped and then flipped back, so the window ends with its
                    // starting states. Both changes must update the setting and write "name":true
                    // or false to the config file.
                    foreach (bool on in new[] { !box.Checked, box.Checked })
                    {
                        // The extraction program and the speed mode ask first.
                        if (flag == null || (name == "speedModeCheckBox" && on)) Ui.Answer(b => b.Text == "OK" || b.Text == "Yes");
                        box.Checked = on;
                        Assert.Equal(on, flag?.Invoke() ?? on);
                        Assert.Contains($"\"{box.Name}\":{on.ToString().ToLower()}", File.ReadAllText(PubliConfig.ConfigFilePath));
                    }
                }
            }
        }

        [Fact]
        public void Startup_option_writes_the_run_key_and_low_profile_is_kept()
        {
            using (var home = Open())
            {
                Ui.Answer(DialogResult.Yes);
                Ui.Answer(DialogResult.OK);
                // Both boxes ToggleStartup shows are answered in advance.
                Ui.Call(home, "ToggleStartup", true);
                // The value stored for the executable path is read from the key named by the
                // resolver's string.
                using (var run = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringResolver.GetStr(6064)))
                    Assert.Equal("", run.GetValue(Application.ExecutablePath));

                Ui.Answer(DialogResult.OK);
                // Low profile is switched on and back off, each change confirmed by an OK box; the
                // config file must hold true after switching on.
                Ui.Get<DSkinCheckBox>(home, "lowProfileCheckBox").Checked = true;
                Assert.True(PubliConfig.LowProfile);
                Assert.Contains("true", File.ReadAllText(PubliConfig.ConfigFilePath));
                Ui.Answer(DialogResult.OK);
                Ui.Get<DSkinCheckBox>(home, "lowProfileCheckBox").Checked = false;
            }
        }
    }
}
