using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common;
using Mode;
using Xunit;

namespace QuavaZa.Tests
{
    [Collection("site")]
    public class ControlTests
    {
        private readonly Site site;
        public ControlTests(Site site) { this.site = site; }

        [Fact]
        public void Panel_places_its_labels_by_their_share_of_the_height()
        {
            var panel = new Control.Panel { Size = new System.Drawing.Size(300, 200) };
            var state = panel.Controls.Find("state", false)[0];
            Assert.Equal(70, state.Top);
            Assert.Equal((300 - state.Width) / 2, state.Left);
            Assert.Equal(150, panel.Controls.Find("link", false)[0].Top);
        }

        /// <summary>A window with the two download lists, as the main window names them.</summary>
        private static (Form form, System.Windows.Forms.Panel downloading, System.Windows.Forms.Panel done) Lists()
        {
            var form = new Form();
            var downloading = new FlowLayoutPanel { Name = "DowntabpageIng" };
            var done = new FlowLayoutPanel { Name = "DowntabpageEd" };
            form.Controls.Add(downloading);
            form.Controls.Add(done);
            form.Show();
            return (form, downloading, done);
        }

        private static void Pump(Func<bool> until, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (!until() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static double Duration(string file)
        {
            var probe = Process.Start(new ProcessStartInfo("ffprobe", $"-v error -show_entries format=duration -of csv=p=0 \"{file}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = probe.StandardOutput.ReadToEnd();
            probe.WaitForExit();
            return double.Parse(text.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }

        private static Control.Download Item(BilibiliPInfo part)
        {
            return new Control.Download { Size = new System.Drawing.Size(1053, 100), Tag = part };
        }

        [Fact]
        public void Download_joins_the_segments_with_ffmpeg_and_moves_to_the_finished_list()
        {
            PubliConfig.ShowDownTips = false;
            var (form, downloading, done) = Lists();
            string dir = Site.NewDir().TrimEnd(Path.DirectorySeparatorChar);
            var item = Item(new BilibiliPInfo { Av = 1001, Cid = 2001, P = 1, Name = "Sample clip", PName = "Intro", dirPath = dir });
            downloading.Controls.Add(item);
            item.Start();
            Pump(() => done.Controls.Contains(item));
            Assert.Contains(item, done.Controls.Cast<System.Windows.Forms.Control>());
            Assert.Equal(Path.Combine(dir, "Sample clip.Intro_V1001_1.flv"), item.FilePath);
            Assert.InRange(Duration(item.FilePath), 3.5, 4.5);
            Assert.Empty(DownListInfo.downListInfo);
            Assert.Equal(0, PubliConfig.NowTask);
            form.Dispose();
        }

        [Fact]
        public void Paused_download_stops_and_goes_on_when_resumed()
        {
            PubliConfig.ShowDownTips = false;
            var (form, downloading, done) = Lists();
            var item = Item(new BilibiliPInfo { Av = 1002, Cid = 2003, P = 2, Name = "Two part lesson", PName = "Part two", IsMp4 = true, dirPath = Site.NewDir() });
            downloading.Controls.Add(item);
            item.Start();
            item.PauseOrStart(null, null);
            Assert.True(item.isPause);
            Pump(() => PubliConfig.NowTask == 0, 10);
            Pump(() => false, 1);
            Assert.Contains(item, downloading.Controls.Cast<System.Windows.Forms.Control>());
            Assert.False(File.Exists(item.FilePath));
            Assert.Single(DownListInfo.downListInfo);

            item.PauseOrStart(null, null);
            Assert.False(item.isPause);
            Pump(() => done.Controls.Contains(item));
            Assert.True(File.Exists(item.FilePath));
            form.Dispose();
        }
    }
}
