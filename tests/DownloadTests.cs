/*
 * Drives downloads in a live main window. Each test opens a video tab by its av number and finds
 * the part items in that tab. It clicks their format labels by calling the private mouse handlers
 * directly, then pumps the message loop until the downloading and finished lists reach the
 * expected counts, and checks the files on disk. The tests share global PubliConfig settings such
 * as ShowDownTips, MaxTask and NewMaxSpeed, so each one sets what it relies on and restores any
 * changed limit in a finally block. Every test ends with ClearFinished, deleting the finished
 * items it produced.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;
using DSkin.Controls;
using Mode;
using Xunit;

namespace QuavaZa.Tests
{
    /// <summary>Downloads started from a tab's part items, in the running main window.</summary>
    [Collection("site")]
    public class DownloadTests
    {
        /// <summary>
        /// Received from the "site" collection; the tests here only use the static members of Site,
        /// such as Root.
        /// </summary>
        private readonly Site site;
        public DownloadTests(Site site) { this.site = site; }

        /// <summary>
        /// Opens the main window through its start-up, passes the number as text to HandleUrlInput,
        /// and waits for Filled so the new tab holds its part items before Parts looks for them.
        /// </summary>
        private static Home OpenVideo(int av)
        {
            var home = HomeTests.Open();
            Ui.Call(home, "HandleUrlInput", av.ToString(), true);
            HomeTests.Filled(home);
            return home;
        }

        /// <summary>
        /// Part items live in the last tab page, the one OpenVideo just added. The control named fp
        /// holds containers whose children include the PInfo items, so both levels are flattened in
        /// order. Tests on av1002 also use index 1, so that video must have at least two parts.
        /// </summary>
        private static Control.PInfo[] Parts(Home home)
        {
            var tab = Ui.Get<DSkinTabControl>(home, "Tab_Main").TabPages.Cast<TabPage>().Last();
            return tab.Controls.Find("fp", true)[0].Controls.Cast<System.Windows.Forms.Control>().SelectMany(p => p.Controls.OfType<Control.PInfo>()).ToArray();
        }

        /// <summary>
        /// Calls the part's private handler with the named label as sender and a single left click.
        /// The label must be a direct child of the part, because Find is told not to search deeper.
        /// </summary>
        private static void Click(Control.PInfo part, string label, string handler)
        {
            Ui.Call(part, handler, part.Controls.Find(label, false)[0], new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        }

        /// <summary>
        /// Reads the Download items of one named list panel; the tests pass Download_Downloading
        /// for running and waiting items and completedPanel for finished ones.
        /// </summary>
        private static Control.Download[] Items(Home home, string list)
        {
            return Ui.Get<FlowLayoutPanel>(home, list).Controls.OfType<Control.Download>().ToArray();
        }

        /// <summary>Deletes the finished list, answering its question.</summary>
        internal static void ClearFinished(Home home)
        {
            // The answer is arranged before the call because ApplyDownloadAction asks its question
            // from inside the call, which would otherwise wait on the box.
            Ui.Answer(DialogResult.OK);
            Ui.Call(home, "ApplyDownloadAction", 3);
        }

        private static string FileOf(BilibiliPInfo p, string extension)
        {
            // Builds the path through the program's own NewC.GetFilePath from the part's fields,
            // so the assertions look for the same name the download wrote.
            return NewC.GetFilePath(p.P, p.Name, p.PName, p.Av, extension, "");
        }

        [Fact]
        public void Video_labels_queue_the_part_once_and_it_ends_finished_on_disk()
        {
            // Keeps the finished pop-up from opening over the test; the pop-up is checked in its
            // own test at the end of this class.
            PubliConfig.ShowDownTips = false;
            using (var home = OpenVideo(1002))
            {
                var part = Parts(home)[0];
                var info = (BilibiliPInfo)part.Tag;
                // Clicking the mp4 label twice must still leave exactly one finished item, so a
                // second click on a part already queued in that format adds nothing.
                Click(part, "_Text2", "OnMp4Click");
                Click(part, "_Text2", "OnMp4Click");
                Assert.True(Ui.Pump(() => Items(home, "completedPanel").Length == 1));
                Assert.Empty(Items(home, "Download_Downloading"));
                Assert.True(File.Exists(FileOf(info, "mp4")));
                // The finished tab's title carries the count in brackets: one item gives the
                // DownloadEnd text followed by (1).
                Assert.Equal($"{Language.GetMsg("DownloadEnd")}(1)", Ui.Get<DSkinTabPage>(home, "CompletedTab").Text);

                // The flv label of the same part is a separate download, so it adds a second
                // finished item and its own file.
                Click(part, "_Text", "OnFlvClick");
                Assert.True(Ui.Pump(() => Items(home, "completedPanel").Length == 2));
                Assert.True(File.Exists(FileOf(info, "flv")));

                string good = PubliConfig.FFMPEGFileMD5, said = null;
                // With the expected ffmpeg checksum replaced by "0", an flv request on the second
                // part must stop with the Error1 box. The real value is put back in finally so
                // later conversions work.
                PubliConfig.FFMPEGFileMD5 = "0";
                try
                {
                    // The box's title is captured when it is answered; said stays null if no box
                    // appears, which would fail the Equal below.
                    Ui.Answer(DialogResult.OK, form => said = form.Text);
                    Click(Parts(home)[1], "_Text", "OnFlvClick");
                    Assert.Equal(Language.GetMsg("Error1"), said);
                }
                finally
                {
                    PubliConfig.FFMPEGFileMD5 = good;
                }
                ClearFinished(home);
                Assert.Empty(Items(home, "completedPanel"));
            }
        }

        [Fact]
        public void Audio_labels_fetch_the_audio_of_the_part()
        {
            PubliConfig.ShowDownTips = false;
            using (var home = OpenVideo(1001))
            {
                var part = Parts(home)[0];
                var info = (BilibiliPInfo)part.Tag;
                // The mp3 label saves under a name built with the fixed title Sample clip, so the
                // expected path is rebuilt from a copy of the part that differs only in Name.
                string audio = FileOf(new BilibiliPInfo { P = info.P, Name = "Sample clip", PName = info.PName, Av = info.Av }, "mp3");
                Click(part, "_Text4", "OnMp3Click");
                // The mp3 label reports completion by changing its own text to Downed. It adds
                // nothing to the finished list, as the count of 1 after the audio label below
                // shows.
                Assert.True(Ui.Pump(() => part.Controls.Find("_Text4", false)[0].Text == Language.GetMsg("Downed")));
                // The saved bytes must equal the media file named after this part's cid, 2001. The
                // copy is then deleted so it cannot be mistaken for the file the audio label
                // produces under the part's own name.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Site.Root, "stubs", "site", "media", "2001.mp3")), File.ReadAllBytes(audio));
                File.Delete(audio);

                // The audio label goes through the download list instead, ending as a finished
                // item with an mp3 under the part's own name.
                Click(part, "_Text3", "OnAudioClick");
                Assert.True(Ui.Pump(() => Items(home, "completedPanel").Length == 1));
                Assert.True(File.Exists(FileOf(info, "mp3")));

                Click(part, "_Text2", "OnMp4Click");
                Assert.True(Ui.Pump(() => Items(home, "completedPanel").Length == 2));
                Assert.True(File.Exists(FileOf(info, "mp4")));
                ClearFinished(home);
            }
        }

        /// <summary>
        /// Takes the first run of digits followed by % in the State label, so a text containing 37%
        /// gives 37. A text without a percentage, such as the paused text, gives 0, which the waits
        /// treat as no progress yet.
        /// </summary>
        private static int Percent(Control.Download item)
        {
            var match = System.Text.RegularExpressions.Regex.Match(item.Controls.Find("State", false)[0].Text, @"(\d+)%");
            return match.Success ? int.Parse(match.Groups[1].Value) : 0;
        }

        [Fact]
        public void A_running_part_pauses_resumes_from_nothing_and_joins_its_segments()
        {
            PubliConfig.ShowDownTips = false;
            using (var home = OpenVideo(1001))
            {
                var info = (BilibiliPInfo)Parts(home)[0].Tag;
                // A read a second: each of the two segments takes some seconds.
                PubliConfig.NewMaxSpeed = 1e-6f;
                try
                {
                    Click(Parts(home)[0], "_Text", "OnFlvClick");
                    Control.Download item = null;
                    // Waits until an item is in the downloading list and shows progress, and keeps
                    // that item in item for the pause and resume below.
                    Assert.True(Ui.Pump(() => (item = Items(home, "Download_Downloading").FirstOrDefault()) != null && Percent(item) > 0));
                    // PauseOrStart toggles the item's state; this first call pauses it, and the
                    // second call further down resumes it.
                    item.PauseOrStart(null, null);
                    // NowTask falling to 0 shows the paused item no longer counts as running. A
                    // condition that is never true makes the next Pump use up its whole limit of
                    // 1, letting late progress updates arrive before the state text is read.
                    Assert.True(Ui.Pump(() => PubliConfig.NowTask == 0));
                    Ui.Pump(() => false, 1);
                    Assert.Equal(Language.GetMsg("Paused"), item.Controls.Find("State", false)[0].Text);
                    // Nothing may be at the final path yet, while DownListInfo still holds exactly
                    // this one unfinished download.
                    Assert.False(File.Exists(item.FilePath));
                    Assert.Single(DownListInfo.downListInfo);

                    // Resumed, it counts again from nothing: the first segment, kept on disk, is half.
                    item.PauseOrStart(null, null);
                    Assert.True(Ui.Pump(() => Percent(item) > 0));
                    // The first percentage after resuming must be a partial one, from 1 to 99.
                    Assert.InRange(Percent(item), 1, 99);
                    // The longer limit of 60 gives the throttled reads time to finish. The item
                    // must move itself into the finished panel.
                    Assert.True(Ui.Pump(() => Items(home, "completedPanel").Contains(item), 60));
                    // ffprobe must measure the joined file at about 4 seconds, between 3.5 and
                    // 4.5. The segment kept before the pause is only half, so both segments must
                    // be in the file.
                    Assert.InRange(Duration(item.FilePath), 3.5, 4.5);
                    Assert.Empty(DownListInfo.downListInfo);
                }
                finally
                {
                    // Resets the speed limit in finally so a failed assertion does not leave later
                    // downloads throttled; 0 is the value the settings test shows for the limit
                    // being off.
                    PubliConfig.NewMaxSpeed = 0;
                }
                ClearFinished(home);
            }
        }

        private static double Duration(string file)
        {
            // Runs ffprobe from the PATH, asking only for the container duration as a bare number.
            var probe = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ffprobe", $"-v error -show_entries format=duration -of csv=p=0 \"{file}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // The whole output is read before WaitForExit so a full pipe cannot block the child
            // process.
            string text = probe.StandardOutput.ReadToEnd();
            probe.WaitForExit();
            // Parsing with the invariant culture reads the decimal point the same way on any
            // locale; output that is not a number throws here.
            return double.Parse(text.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void Parts_beyond_MaxTask_wait_pause_resume_and_delete_all()
        {
            PubliConfig.ShowDownTips = false;
            // MaxTask is global and read by running downloads, so its value is saved here and
            // restored in finally.
            int max = PubliConfig.MaxTask;
            try
            {
                using (var home = OpenVideo(1002))
                {
                    // With MaxTask 0 no item may start, so both queued parts stay waiting and can
                    // be paused and resumed without finishing.
                    PubliConfig.MaxTask = 0;
                    var parts = Parts(home);
                    Click(parts[0], "_Text2", "OnMp4Click");
                    Click(parts[1], "_Text2", "OnMp4Click");
                    Assert.True(Ui.Pump(() => Items(home, "Download_Downloading").Length == 2));
                    Assert.All(Items(home, "Download_Downloading"), d => Assert.True(d.isWait));
                    // The downloading tab's title counts both waiting items: the Downloading text
                    // followed by (2).
                    Assert.Equal($"{Language.GetMsg("Downloading")}(2)", Ui.Get<DSkinTabPage>(home, "Tab_Downloading").Text);
                    // With the main tab on page 1, switching the inner download lists shows the
                    // resume-all label for the downloading list at index 0 but not for the
                    // finished list at index 1.
                    Ui.Get<DSkinTabControl>(home, "Tab_Main").SelectedIndex = 1;
                    var lists = Ui.Get<DSkinTabControl>(home, "Tab_DownloadMain");
                    lists.SelectedIndex = 1;
                    Assert.False(Ui.Get<DSkinLabel>(home, "resumeAllLabel").Visible);
                    lists.SelectedIndex = 0;
                    Assert.True(Ui.Get<DSkinLabel>(home, "resumeAllLabel").Visible);

                    // PauseAll and ResumeAll take effect at once: the assertions right after each
                    // call are made without pumping.
                    Ui.Call(home, "PauseAll", null, EventArgs.Empty);
                    Assert.All(Items(home, "Download_Downloading"), d => Assert.True(d.isPause));
                    Ui.Call(home, "ResumeAll", null, EventArgs.Empty);
                    Assert.All(Items(home, "Download_Downloading"), d => Assert.False(d.isPause));

                    // Raising the limit to 1 lets one item start while the other keeps waiting;
                    // both then finish in turn, giving 2 finished items.
                    PubliConfig.MaxTask = 1;
                    Assert.True(Ui.Pump(() => Items(home, "Download_Downloading").Any(d => !d.isWait)));
                    Assert.Contains(Items(home, "Download_Downloading"), d => d.isWait);
                    Assert.True(Ui.Pump(() => Items(home, "completedPanel").Length == 2));

                    PubliConfig.MaxTask = 0;
                    // Two flv items are queued and again held waiting by MaxTask 0.
                    Click(parts[0], "_Text", "OnFlvClick");
                    Click(parts[1], "_Text", "OnFlvClick");
                    Assert.True(Ui.Pump(() => Items(home, "Download_Downloading").Length == 2));
                    Ui.Answer(DialogResult.OK);
                    // After an OK to its question, ApplyDownloadAction 2 removes every item in the
                    // downloading list and empties DownListInfo along with them.
                    Ui.Call(home, "ApplyDownloadAction", 2);
                    Assert.Empty(Items(home, "Download_Downloading"));
                    Assert.Empty(DownListInfo.downListInfo);
                    ClearFinished(home);
                }
            }
            finally
            {
                PubliConfig.MaxTask = max;
            }
        }

        [Fact]
        public void Queue_comes_back_at_the_next_start()
        {
            int max = PubliConfig.MaxTask;
            // MaxTask 0 keeps the mp4 item waiting, so it is still unfinished when the first
            // window is disposed and has to be restored by the next one.
            PubliConfig.MaxTask = 0;
            try
            {
                using (var home = OpenVideo(1001))
                {
                    Click(Parts(home)[0], "_Text2", "OnMp4Click");
                    Assert.True(Ui.Pump(() => Items(home, "Download_Downloading").Length == 1));
                }
                // A fresh start with no URL input: the only downloading item must come from what
                // the first window left behind.
                using (var home = HomeTests.Open())
                {
                    var item = Assert.Single(Items(home, "Download_Downloading"));
                    // The restored item keeps its part data: cid 2001 of av1001, a title made of
                    // two names joined by " - ", and its waiting state.
                    Assert.Equal(2001, ((BilibiliPInfo)item.Tag).Cid);
                    Assert.Equal("Sample clip - Sample clip", item.Controls.Find("Title", false)[0].Text);
                    Assert.True(item.isWait);
                    // Restoring the limit lets the waiting item run to completion in this window.
                    PubliConfig.MaxTask = max;
                    Assert.True(Ui.Pump(() => Items(home, "completedPanel").Length == 1));
                    ClearFinished(home);
                }
            }
            finally
            {
                PubliConfig.MaxTask = max;
            }
        }

        [Fact]
        public void Finished_pop_up_names_its_buttons_by_what_they_do()
        {
            // This test needs the pop-up, so ShowDownTips is on here and turned off again in
            // finally, which is the state the other tests expect.
            PubliConfig.ShowDownTips = true;
            try
            {
                using (var home = OpenVideo(1001))
                {
                    // Closes Tips windows left open by earlier work so that First below picks the
                    // one from this download.
                    Application.OpenForms.OfType<Control.Tips>().ToList().ForEach(t => t.Close());
                    Click(Parts(home)[0], "_Text2", "OnMp4Click");
                    Assert.True(Ui.Pump(() => Application.OpenForms.OfType<Control.Tips>().Any()));
                    var tips = Application.OpenForms.OfType<Control.Tips>().First();
                    Assert.Equal(Language.GetMsg("KEY_OPENFOLDER"), Ui.Get<DSkinButton>(tips, "locateButton").Text);
                    Assert.Equal(Language.GetMsg("KEY_OPENFLIE"), Ui.Get<DSkinButton>(tips, "openButton").Text);
                    // The pop-up's FilePath must end with this download's av1001 name and mp4
                    // extension, and contain no forward slash.
                    Assert.EndsWith("_V1001_1.mp4", tips.FilePath);
                    Assert.DoesNotContain("/", tips.FilePath);
                    // The time label must start with its KEY_TAKE caption and a full-width colon,
                    // and the speed label must have its KEY_AVERAGESPEED caption and colon
                    // followed by a digit.
                    Assert.StartsWith(Language.GetMsg("KEY_TAKE") + "：", Ui.Get<System.Windows.Forms.Control>(tips, "timeLabel").Text);
                    Assert.Matches("^" + System.Text.RegularExpressions.Regex.Escape(Language.GetMsg("KEY_AVERAGESPEED")) + "：\\d", Ui.Get<System.Windows.Forms.Control>(tips, "speedLabel").Text);
                    tips.Close();
                    ClearFinished(home);
                }
            }
            finally
            {
                PubliConfig.ShowDownTips = false;
            }
        }
    }
}
