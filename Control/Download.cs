using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common;
using DSkin.Controls;
using Mode;

namespace Control
{
    /// <summary>
    /// An item of the download lists. It waits while PubliConfig.MaxTask downloads run, fetches the
    /// part's segments with the downloaders, joins them with ffmpeg into the file that
    /// NewC.GetFilePath names, and then moves itself to the finished list ("DowntabpageEd").
    /// The queue is kept in DownListInfo until the item is finished or deleted.
    /// </summary>
    public class Download : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Shared by every item, so the check and increment of PubliConfig.NowTask and this item's
        /// running flag change together across all downloads.
        /// </summary>
        private static readonly object taskLock = new object();
        private readonly DSkinPictureBox image;
        private readonly DSkinLabel title, state;
        private readonly DSkinButton pauseButton, deleteButton;
        private readonly System.Windows.Forms.Timer progressTimer;
        private readonly List<double> speedList = new List<double>();
        /// <summary>
        /// Set on the UI thread and read by the worker thread.
        /// </summary>
        private volatile bool stop, running;
        private long doneBytes, totalBytes, lastBytes;
        /// <summary>
        /// Bytes of the segment now being fetched. Fetch sets it back to zero once the segment is
        /// added to doneBytes, so the segment is not counted twice.
        /// </summary>
        private Func<long> current = () => 0;
        private DateTime started;

        public JJ_DownInfo DownInfo { get; set; }
        /// <summary>True for an item restored from the saved queue.</summary>
        public bool Loadding { get; set; }
        public bool isWait;
        public bool isPause;

        public Download()
        {
            BackColor = Color.FromArgb(40, Color.White);
            image = new DSkinPictureBox { Name = "Image", Location = new Point(10, 10), Size = new Size(80, 80), SizeMode = PictureBoxSizeMode.Zoom };
            title = new DSkinLabel { Name = "Title", Location = new Point(100, 15), ForeColor = Color.White, Font = new Font(Function.FontFamilyS, 11f) };
            state = new DSkinLabel { Name = "State", Location = new Point(100, 55), ForeColor = Color.White };
            pauseButton = new DSkinButton { Name = "Pause", Size = new Size(70, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right, Text = Language.GetMsg("Pause") };
            deleteButton = new DSkinButton { Name = "Delete", Size = new Size(70, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right, Text = Language.GetMsg("Delete") };
            pauseButton.Click += PauseOrStart;
            deleteButton.Click += DelDownloadingTask;
            Controls.AddRange(new System.Windows.Forms.Control[] { image, title, state, pauseButton, deleteButton });
            progressTimer = new System.Windows.Forms.Timer { Interval = 500 };
            progressTimer.Tick += ShowProgress;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            pauseButton.Location = new Point(Width - 170, 36);
            deleteButton.Location = new Point(Width - 90, 36);
        }

        private BilibiliPInfo Part { get { return Tag as BilibiliPInfo; } }

        /// <summary>The finished file.</summary>
        public string FilePath
        {
            get
            {
                string extension = !string.IsNullOrEmpty(Part.Mp3Url) ? "mp3" : Part.IsMp4 ? "mp4" : "flv";
                return Curl.Native(NewC.GetFilePath(Part.P, Part.Name, Part.PName, Part.Av, extension, Part.dirPath));
            }
        }

        /// <summary>Takes the part of an item restored from the saved queue; it waits its turn.</summary>
        public void Init()
        {
            Tag = DownInfo.PInfo;
            title.Text = string.Format(Language.GetMsg("XTitle4.3"), Part.Name, Part.PName);
            isWait = true;
            state.Text = Language.GetMsg("Pedding");
        }

        /// <summary>Begins the download, or waits while MaxTask downloads run.</summary>
        public void Start()
        {
            // A paused item does not start here; PauseOrStart clears isPause before calling Start.
            if (running || isPause) return;
            // Only a new item is added to the saved queue. An item restored by Init already has
            // DownInfo and is not added a second time.
            if (DownInfo == null)
            {
                DownInfo = new JJ_DownInfo { PInfo = Part };
                DownListInfo.Add(DownInfo);
            }
            lock (taskLock)
            {
                // The slot test and the increment share one lock, so two items starting at once
                // cannot both take the last slot. A waiting item returns here and does not retry
                // by itself; Start must be called again.
                if (PubliConfig.NowTask >= PubliConfig.MaxTask)
                {
                    isWait = true;
                    state.Text = Language.GetMsg("Pedding");
                    return;
                }
                PubliConfig.NowTask++;
                running = true;
            }
            isWait = false;
            // Cleared before the thread starts, so a resumed item does not see the stop left by
            // its pause.
            stop = false;
            started = DateTime.Now;
            state.Text = Language.GetMsg("Downing");
            progressTimer.Start();
            new Thread(Work) { IsBackground = true }.Start();
        }

        public void PauseOrStart(object sender, EventArgs e)
        {
            if (isPause)
            {
                isPause = false;
                pauseButton.Text = Language.GetMsg("Pause");
                Start();
                return;
            }
            // The worker sees stop at its next poll in Fetch, within about 200 ms. It pauses the
            // downloader and throws, the catch stays silent because stop is set, and finally frees
            // the slot.
            isPause = true;
            isWait = false;
            stop = true;
            progressTimer.Stop();
            pauseButton.Text = Language.GetMsg("Resume");
            state.Text = Language.GetMsg("Paused");
        }

        /// <summary>Stops the download and takes the item off the list and the saved queue.</summary>
        public void DelDownloadingTask(object sender, EventArgs e)
        {
            stop = true;
            Del(false);
            Parent?.Controls.Remove(this);
            Dispose();
        }

        /// <summary>Forgets the item; with deleteFile also its finished file.</summary>
        public void Del(bool deleteFile)
        {
            stop = true;
            progressTimer.Stop();
            if (DownInfo != null) DownListInfo.Remove(DownInfo);
            if (deleteFile && File.Exists(FilePath)) File.Delete(FilePath);
        }

        private void Work()
        {
            BilibiliPInfo part = Part;
            string file = FilePath;
            // Counters start from zero on every run, because Work fetches each segment again.
            doneBytes = lastBytes = 0;
            try
            {
                var segments = new List<string>();
                // The temp name depends only on Cid, Type and container, so each run of the same
                // part uses the same temp paths.
                string temp = Curl.Native(PubliConfig.TempDir) + Path.DirectorySeparatorChar + string.Format("{0}_{1}_{2}", part.Cid, part.Type, part.IsMp4 ? "mp4" : "flv");
                if (!string.IsNullOrEmpty(part.Mp3Url))
                {
                    // Size 0 makes Fetch take totalBytes from the finished file. Until then
                    // ShowProgress shows no percentage for a first mp3 run.
                    segments.Add(Fetch(new[] { part.Mp3Url }, temp + ".mp3", 1, 0));
                }
                else
                {
                    bilibiliDownInfo info = Dal.Bilibili.GetDownInfo(part);
                    // Join reads segments[0], so an empty list must not get that far.
                    if (info.Durls.Count == 0) throw new Exception(Language.GetMsg("GetDownInfoError"));
                    // For example, sizes 3,000,000 and 2,000,000 give a total of 5,000,000 bytes.
                    totalBytes = info.Durls.Sum(d => d.Size);
                    // Sorting by Order keeps the concat list in play order. A segment path looks
                    // like "<temp>_1.flv", using the extension of the final file.
                    foreach (DownInfoDurl durl in info.Durls.OrderBy(d => d.Order))
                        segments.Add(Fetch(durl.Urls, string.Format("{0}_{1}{2}", temp, durl.Order, Path.GetExtension(file)), durl.Order, durl.Size));
                }
                // Stop can be set after the last segment completes, and Fetch no longer checks it
                // then. This test keeps a paused or deleted item from being joined.
                if (stop) return;
                Join(segments, file);
                // Segments are deleted only after a join that succeeded. After a failure they stay
                // on disk.
                segments.ForEach(File.Delete);
                // Frees the slot before the UI is updated. The Release in finally then does
                // nothing, because of the running guard.
                Release();
                DownListInfo.Remove(DownInfo);
                BeginInvoke(new Action(() => Finished(file)));
            }
            catch (Exception ex)
            {
                // After a pause or delete, the exception, including OperationCanceledException, is
                // expected and leaves the UI as the pause or delete set it.
                if (!stop) BeginInvoke(new Action(() => { progressTimer.Stop(); state.Text = ex.Message; }));
            }
            finally
            {
                Release();
            }
        }

        /// <summary>One segment by the downloader the settings choose: its path; throws once stopped.</summary>
        private string Fetch(string[] urls, string path, int order, long size)
        {
            Func<bool> complete, error;
            Action pause;
            if (PubliConfig.CurlDownType)
            {
                var d = new MultiThreadDownload(0, urls, path, Part.Av, Part.P, Part.Type);
                // Set before Start so that progress ticks read the live size of the segment.
                current = () => d.DownloadSize;
                d.Start();
                complete = () => d.IsComplete; error = () => d.Error; pause = () => d.Pause = true;
            }
            else
            {
                var d = new NewMultiThreadDownload(PubliConfig.MaxDownThreadNum, urls, path, Part.Cid, order, Part);
                current = () => d.DownloadSize;
                d.Start();
                complete = () => d.IsComplete; error = () => d.Error; pause = () => d.Pause = true;
            }
            while (!complete())
            {
                if (stop)
                {
                    pause();
                    throw new OperationCanceledException();
                }
                Thread.Sleep(200);
            }
            // A downloader error and a missing file both end the run with the same message.
            if (error() || !File.Exists(path)) throw new Exception(Language.GetMsg("GetDownInfoError"));
            long length = new FileInfo(path).Length;
            if (size == 0) totalBytes = length;
            // Added before current is reset. A progress tick between the two lines over-counts for
            // a moment instead of dropping back.
            doneBytes += length;
            current = () => 0;
            return path;
        }

        /// <summary>Joins the segments into the file with ffmpeg, without re-encoding.</summary>
        private static void Join(List<string> segments, string file)
        {
            // ffmpeg does not create the output folder.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string input = segments[0];
            string list = segments[0] + ".txt";
            if (segments.Count > 1)
            {
                // Each ' becomes '\'' as the concat list syntax requires, so it's.flv is written
                // as 'it'\''s.flv'.
                File.WriteAllLines(list, segments.Select(s => "file '" + s.Replace("'", "'\\''") + "'"));
                input = list;
            }
            // -safe 0 allows absolute paths in the list, -c copy skips re-encoding, and -y
            // overwrites an existing file.
            var info = new ProcessStartInfo(Curl.Native(PubliConfig.FFMPEGFilePath),
                string.Format("-y {0}-i \"{1}\" -c copy \"{2}\"", segments.Count > 1 ? "-f concat -safe 0 " : "", input, file))
            { UseShellExecute = false, CreateNoWindow = true, RedirectStandardError = true };
            using (Process ffmpeg = Process.Start(info))
            {
                // Standard error is read to the end before WaitForExit, or ffmpeg can block on a
                // full pipe.
                string errors = ffmpeg.StandardError.ReadToEnd();
                ffmpeg.WaitForExit();
                // Deleted on every outcome. File.Delete does not throw when the file is absent, as
                // it is for a single segment.
                File.Delete(list);
                if (ffmpeg.ExitCode != 0 || !File.Exists(file)) throw new Exception("ffmpeg: " + errors.Trim().Split('\n').Last());
            }
        }

        private void Release()
        {
            lock (taskLock)
            {
                // The guard makes Release safe to call twice, so NowTask is decremented once per
                // Start.
                if (!running) return;
                running = false;
                PubliConfig.NowTask--;
            }
        }

        private void ShowProgress(object sender, EventArgs e)
        {
            long done = doneBytes + current();
            // The result is bytes per second. With the 500 ms interval, 250,000 bytes in one tick
            // is recorded as 500,000 B/s.
            speedList.Add((done - lastBytes) * 1000.0 / progressTimer.Interval);
            lastBytes = done;
            if (totalBytes > 0 && running)
                state.Text = string.Format("{0} {1:0}%  {2} / {3}", Language.GetMsg("Downing"), 100.0 * done / totalBytes, NewC.FormatFileSize(done), NewC.FormatFileSize(totalBytes));
        }

        /// <summary>Moves the item to the finished list, with the pop-up and sound the settings ask for.</summary>
        private void Finished(string file)
        {
            // Adds one last speed sample. running is already false here, so the state text is not
            // changed by this call.
            ShowProgress(this, EventArgs.Empty);
            progressTimer.Stop();
            state.Text = Language.GetMsg("Downed");
            pauseButton.Visible = false;
            // The search covers the whole form. If no "DowntabpageEd" exists, the item stays where
            // it is.
            System.Windows.Forms.Control[] done = FindForm()?.Controls.Find("DowntabpageEd", true);
            if (done != null && done.Length > 0)
            {
                Parent.Controls.Remove(this);
                done[0].Controls.Add(this);
            }
            if (PubliConfig.ShowDownTips)
                new Tips { FilePath = file, _Name = title.Text, Time = (int)(DateTime.Now - started).TotalSeconds, SpeedList = speedList }.Show();
            if (PubliConfig.PlayDownedSound) System.Media.SystemSounds.Asterisk.Play();
        }
    }
}
