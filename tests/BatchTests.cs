/*
 * Tests the batch download window on top of the home window and the shared site fixture. OpenBatch
 * enters an id, waits for the new tab to fill, calls its batch label's click handler and returns
 * the newest open BatchDownload. The first two tests set a folder and options, call the start
 * handler directly, then pump messages until the home window's completed panel holds the expected
 * downloads, and check the files on disk. The last builds a form from a hand-made season list and
 * checks the row order without any site. Each form is finally closed by repeating Close until it
 * is disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;
using DSkin.Controls;
using DSkin.DirectUI;
using Xunit;

namespace QuavaZa.Tests
{
    /// <summary>Batch download from a tab's hand-over label, through the batch window.</summary>
    [Collection("site")]
    public class BatchTests
    {
        private readonly Site site;
        public BatchTests(Site site) { this.site = site; }

        /// <summary>Opens the id, clicks the tab's batch label and waits for the batch window.</summary>
        private static BatchDownload OpenBatch(Home home, string id)
        {
            Ui.Call(home, "HandleUrlInput", id, true);
            HomeTests.Filled(home);
            // The last tab page is the one just opened for the id. Its p1 panel is searched at any
            // depth, but the label must be a direct child of that panel.
            var tab = Ui.Get<DSkinTabControl>(home, "Tab_Main").TabPages.Cast<TabPage>().Last();
            var panel = (Control.Panel)tab.Controls.Find("p1", true)[0];
            var link = panel.Controls.Find("link", false)[0];
            Assert.True(link.Visible);
            Ui.Call(panel, "OnBatchClick", link, EventArgs.Empty);
            // Ui.Pump polls until a BatchDownload is open. Last() picks the most recently opened
            // one if more than one is open.
            Assert.True(Ui.Pump(() => Application.OpenForms.OfType<BatchDownload>().Any()));
            return Application.OpenForms.OfType<BatchDownload>().Last();
        }

        private static DuiLabel[] Rows(BatchDownload form)
        {
            // The list box's items are read back as DuiLabel rows, so any other item type would
            // make the cast throw.
            return Ui.Get<DSkinListBox>(form, "dsklistSearchResult").Items.Cast<DuiLabel>().ToArray();
        }

        private static Control.Download[] Finished(Home home)
        {
            // A finished download is counted by the Download controls in the home window's
            // completed panel.
            return Ui.Get<FlowLayoutPanel>(home, "completedPanel").Controls.OfType<Control.Download>().ToArray();
        }

        [Fact]
        public void Video_parts_land_in_the_chosen_folder_and_the_folder_is_remembered()
        {
            PubliConfig.ShowDownTips = false;
            using (var home = HomeTests.Open())
            {
                var form = OpenBatch(home, "1002");
                Assert.Equal(2, Rows(form).Length);
                // The separator is trimmed so that dir matches the folder text saved to
                // batchfoldername, which is compared with it exactly further down.
                string dir = Site.NewDir().TrimEnd(Path.DirectorySeparatorChar);
                Ui.Get<DSkinTextBox>(form, "dsTxtPath").Text = dir;
                // The expected files end in .mp4 and sit in a subfolder named after the video
                // title. Their names follow the title.part_V{av}_{index} pattern checked in
                // CommonTests.
                Ui.Get<ComboBox>(form, "cmbSaveType").Text = Language.GetMsg(228);
                Ui.Call(form, "dsBegin_Click", null, EventArgs.Empty);
                form.Close();
                // Closing the form right after starting does not dispose it; the test requires the
                // form to survive so the downloads go on.
                Assert.False(form.IsDisposed);
                Assert.True(Ui.Pump(() => Finished(home).Length == 2));
                string folder = Path.Combine(dir, "Two part lesson");
                Assert.True(File.Exists(Path.Combine(folder, "Two part lesson.Part one_V1002_1.mp4")));
                Assert.True(File.Exists(Path.Combine(folder, "Two part lesson.Part two_V1002_2.mp4")));
                Assert.Equal(dir, File.ReadAllText(PubliConfig.ConfigDir + "batchfoldername"));
                // Close is repeated inside the pump until the form is actually disposed.
                Assert.True(Ui.Pump(() => { form.Close(); return form.IsDisposed; }));
                DownloadTests.ClearFinished(home);
            }
        }

        [Fact]
        public void Season_episodes_chosen_are_queued_and_an_empty_choice_is_refused()
        {
            PubliConfig.ShowDownTips = false;
            using (var home = HomeTests.Open())
            {
                var form = OpenBatch(home, "sp301");
                var rows = Rows(form);
                Assert.Equal(2, rows.Length);

                // With check-all cleared, no episode is chosen. Ui.Answer is registered before the
                // click so the dialog it raises is answered OK and its text captured.
                Ui.Get<DSkinCheckBox>(form, "dsCheckAll").Checked = false;
                string said = null;
                Ui.Answer(DialogResult.OK, f => said = f.Text);
                Ui.Call(form, "dsBegin_Click", null, EventArgs.Empty);
                Assert.Equal(Language.GetMsg(128), said);

                ((DuiCheckBox)rows.First(r => r.Text.Contains("Episode two")).Controls[0]).Checked = true;
                // Only episode two is ticked above.
                string dir = Site.NewDir().TrimEnd(Path.DirectorySeparatorChar);
                Ui.Get<DSkinTextBox>(form, "dsTxtPath").Text = dir;
                // With the create-folder box cleared, the file lands directly in dir instead of a
                // title subfolder, which the directory check below relies on.
                Ui.Get<DSkinCheckBox>(form, "dsCheckCreateDir").Checked = false;
                Ui.Call(form, "dsBegin_Click", null, EventArgs.Empty);
                Assert.True(Ui.Pump(() => Finished(home).Length == 1));
                // The finished control's Tag holds the part it downloaded; 2005 is episode two's
                // cid.
                var part = (Mode.BilibiliPInfo)Finished(home)[0].Tag;
                Assert.Equal(2005, part.Cid);
                Assert.Equal(dir, Path.GetDirectoryName(Finished(home)[0].FilePath));
                Assert.True(File.Exists(Finished(home)[0].FilePath));
                Assert.True(Ui.Pump(() => { form.Close(); return form.IsDisposed; }));
                DownloadTests.ClearFinished(home);
            }
        }

        [Fact]
        public void Season_rows_run_by_episode_number_and_rows_without_one_stay()
        {
            // Ten rows carry an Index of 1 to 10, and two have none. The expected order is E10
            // down to E1, then the two without an index in the order given. Only the text after
            // the first space of each row is compared.
            var list = Enumerable.Range(1, 10).Select(i => (object)new System.Collections.Generic.Dictionary<string, object> { { "Index", i.ToString() }, { "title", "E" + i } }).ToList();
            list.Add(new System.Collections.Generic.Dictionary<string, object> { { "title", "first without" } });
            list.Add(new System.Collections.Generic.Dictionary<string, object> { { "title", "second without" } });
            using (var form = new BatchDownload { List = list, Title = "Sample season" })
            {
                form.Show();
                Assert.Equal(Enumerable.Range(1, 10).Reverse().Select(i => "E" + i).Concat(new[] { "first without", "second without" }),
                    Rows(form).Select(r => r.Text.Substring(r.Text.IndexOf(' ') + 1)));
            }
        }
    }
}
