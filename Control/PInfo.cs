/*
 * Builds a small panel of clickable download labels for one video part and turns a click into a
 * download. A click handler starts a worker thread with a List<object> of label, mp4 flag, type
 * and icon. The worker turns the panel's Tag from a dictionary into a BilibiliPInfo, with the
 * part's Cid looked up through Bilibili.GetVideoInfo, and then uses Invoke to run QueueDownload on
 * the UI thread. QueueDownload uses the label's text as its state and looks for a matching entry
 * in the in-progress and finished download lists found four parents up. If none matches, it adds
 * and starts a new Download control. The mp3 label works differently: it fetches its file directly
 * with curl and, once finished, opens that file's folder.
 */
using DSkin;
using DSkin.Controls;
using Dal;
using Mode;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common;

namespace Control
{
    /// <summary>
    /// The panel's Tag holds either a Dictionary with Page, ID, name and optionally AnimeCID keys,
    /// or the BilibiliPInfo that replaces it on the first successful download click. The workers
    /// and QueueDownload read that Tag.
    /// </summary>
    public class PInfo : _Panel
    {
        /// <summary>
        /// FilePath holds where DownloadMp3 last saved the audio file, for OnMp3Click's explorer
        /// call. _title caches Title.
        /// </summary>
        string FilePath, _title;
        public PInfo()
        {
            // Title treats an empty _title as not yet read, so both fields start empty rather than
            // null.
            FilePath = _title = "";
            Init();
        }
        private void Init()
        {
            this.Size = new Size(250, 137);
            var l1 = _CreateLabel("_Webp", "", .85, false, 9);
            l1.Left = 5;
            base.Controls.Add(l1);
            var l3 = _CreateLabel("_Text", "", .35, true, 9, Cursors.Hand);
            l3.Text = Common.Language.GetMsg("downmode");
            l3.Font = new Font(Function.FontFamilyS, 9f, FontStyle.Underline);
            l3.MouseClick += OnFlvClick;
            base.Controls.Add(l3);
            var l2 = _CreateLabel("_Text2", "", .5, false, 9, Cursors.Hand);
            l2.Left = 40;
            l2.Text = Language.GetMsg("mp4");
            l2.Font = new Font(Function.FontFamilyS, 9f, FontStyle.Underline);
            l2.MouseClick += OnMp4Click;
            base.Controls.Add(l2);
            var l4 = _CreateLabel("_Text3", "", .5, false, 9, Cursors.Hand);
            // _Text2 must already be in Controls for this Find to succeed. l4 starts 10 pixels
            // right of _Text2's right edge, and l5 below is placed 20 pixels right of that same
            // edge.
            l4.Left = base.Controls.Find("_Text2", true)[0].Left + base.Controls.Find("_Text2", true)[0].Width + 10;
            l4.Text = Language.GetMsg("ass");
            l4.MouseClick += OnAudioClick;
            l4.Font = new Font(Function.FontFamilyS, 9f, FontStyle.Underline);
            base.Controls.Add(l4);
            var l5 = _CreateLabel("_Text4", "", .65, true, 9, Cursors.Hand);
            l5.Left = base.Controls.Find("_Text2", true)[0].Left + base.Controls.Find("_Text2", true)[0].Width + 20;
            l5.Text = Language.GetMsg("mp3");
            l5.Font = new Font(Function.FontFamilyS, 9f, FontStyle.Underline);
            l5.MouseClick += OnMp3Click;
            base.Controls.Add(l5);
        }

        private string Title
        {
            get
            {
                if (_title != "")
                {
                    return _title;
                }
                // The title comes from the info panel's heading "buf" two levels up and is cached
                // after the first read. The panel must already be parented when this is first used.
                _title = base.Parent.Parent.Controls.Find("buf", true)[0].Text;
                return _title;
            }
        }

        private void OnFlvClick(object sender, MouseEventArgs e)
        {
            // This handler alone checks FfmpegIsReady, and it does so before the right-button
            // test, so a right click also gets the warning when the check fails.
            if (!Common.NewC.FfmpegIsReady())
            {
                System.Windows.Forms.MessageBox.Show(Common.Language.GetMsg("NotFlv"), Common.Language.GetMsg("Error1"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            // PerformClick passes null args. Reading e.Button then throws, and the empty catch
            // lets the click go on, so only a real right click is ignored.
            try { if (e.Button == MouseButtons.Right) return; }
            catch { }
            // Clicks are ignored while the item is downloading. The label keeps its text until
            // QueueDownload, which reads it as the state: it queues the part, or switches to the list
            // that holds it.
            if ((sender as DSkinLabel).Text.Contains(Language.GetMsg("Downing"))) return;
            // Start reads this list by index: label, mp4 flag false, type 0, and the icon shown on
            // the Download entry.
            System.Collections.Generic.List<object> _pp = new List<object>() { sender, false, 0, Properties.Resources.IconFile_180000 };
            Thread _p = new Thread(new ParameterizedThreadStart(Start));
            _p.Start(_pp);
        }

        private void OnMp4Click(object sender, MouseEventArgs e)
        {
            try { if (e.Button == MouseButtons.Right) return; }
            catch { }
            if ((sender as DSkinLabel).Text.Contains(Language.GetMsg("Downing"))) return;
            // Same as the flv click but with mp4 true and type 1.
            System.Collections.Generic.List<object> _pp = new List<object>() { sender, true, 1, Properties.Resources.IconFile_190000 };
            Thread _p = new Thread(new ParameterizedThreadStart(Start));
            _p.Start(_pp);
        }
        private void OnAudioClick(object sender, MouseEventArgs e)
        {
            try { if (e.Button == MouseButtons.Right) return; }
            catch { }
            if ((sender as DSkinLabel).Text.Contains(Language.GetMsg("Downing"))) return;
            // The audio click goes through Mp3StartHander, which also fetches the audio URL. Type
            // 2 is what makes QueueDownload hand on Mp3Url and pass 1 to analysisClick.
            Thread mp3Start = new Thread(Mp3StartHander);
            mp3Start.Start(new List<object>() { sender, false, 2, Properties.Resources.IconFile_160000 });
        }
        /// <summary>
        /// Runs on the UI thread through Invoke. TP is 0 from OnFlvClick, 1 from OnMp4Click and 2
        /// from OnAudioClick. b becomes the Download entry's image.
        /// </summary>
        private void QueueDownload(object sender, bool mp4, int TP, System.Drawing.Image b)
        {
            // The label's parent is this panel, so this reads the BilibiliPInfo the worker just
            // put in Tag. The second argument is 1 for type 2 and 0 otherwise. It runs before the
            // curl check, so it happens even when nothing is queued.
            MediaApi.analysisClick((((sender as DSkinLabel).Parent.Tag) as BilibiliPInfo).Cid, TP == 2 ? 1 : 0);
            var label = sender as DSkinLabel;
            if (!CurlIsReady())
            {
                MessageBox.Show(Language.GetMsg("need.curl.exe"), Language.GetMsg("Error1"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            // Saved so the catch can put the label back if queueing throws.
            string oldlabelText = label.Text;
                try
                {
                    // The label text is the state. Downing or Pedding selects sub-tab 0 of the
                    // downloads view, Downed selects sub-tab 1, and any other text queues. The
                    // outer tab control is five parents up from the label, and the nested one is
                    // the fourth control on its page 1.
                    if (label.Text == Language.GetMsg("Downing") || label.Text == Language.GetMsg("Pedding"))
                    {
                        (label.Parent.Parent.Parent.Parent.Parent as DSkin.Controls.DSkinTabControl).SelectedIndex = 1;
                        ((label.Parent.Parent.Parent.Parent.Parent as DSkinTabControl).TabPages[1].Controls[3] as DSkinTabControl).SelectedIndex = 0;
                    }
                    else if (label.Text == Language.GetMsg("Downed"))
                    {
                        (label.Parent.Parent.Parent.Parent.Parent as DSkin.Controls.DSkinTabControl).SelectedIndex = 1;
                        ((label.Parent.Parent.Parent.Parent.Parent as DSkinTabControl).TabPages[1].Controls[3] as DSkinTabControl).SelectedIndex = 1;
                    }
                    else
                    {
                        // This is set before the list checks. A match below replaces it with
                        // Downing or Downed, and a new entry replaces it with Downing after Start.
                        label.Text = Language.GetMsg("Pedding");
                        BilibiliPInfo d = label.Parent.Tag as BilibiliPInfo;
                        // A fresh copy is made so the queued entry carries this click's mp4 flag
                        // and type without changing the panel's own Tag. Only an audio click
                        // (type 2) hands on the audio URL.
                        BilibiliPInfo d1 = new BilibiliPInfo()
                        {
                            Av = d.Av,
                            Cid = d.Cid,
                            IsMp4 = mp4,
                            Type = TP,
                            Name = d.Name,
                            PName = d.PName,
                            Mp3Url = TP == 2 ? d.Mp3Url : null,
                            AnimeCID = d.AnimeCID,
                            AnimeID = d.AnimeID,
                            P = d.P
                        };
                        // An entry matches only when Cid, IsMp4 and Type all agree, so the flv,
                        // mp4 and audio of one part are queued separately. For example, a part
                        // with Cid 500 already queued as mp4 type 1 blocks another mp4 click, but
                        // not a flv click (false, 0).
                        foreach (var item in base.Parent.Parent.Parent.Parent.Controls.Find("DowntabpageIng", true)[0].Controls)
                        {
                            if (item.GetType() == typeof(Download))
                            {
                                BilibiliPInfo b1 = ((item as Download).Tag as BilibiliPInfo);
                                if (b1.Cid == d1.Cid && b1.IsMp4 == mp4 && b1.Type == d1.Type)
                                {
                                    label.Text = Language.GetMsg("Downing");
                                    return;
                                }
                            }
                        }
                        // A finished entry only counts while its file still exists. Otherwise the
                        // stale entry is disposed and the item is queued again below. The walk is
                        // over a copy, since disposing takes the entry off the list.
                        foreach (var item in new System.Collections.ArrayList(base.Parent.Parent.Parent.Parent.Controls.Find("DowntabpageEd", true)[0].Controls))
                        {
                            if (item.GetType() == typeof(Download))
                            {
                                BilibiliPInfo b1 = ((item as Download).Tag as BilibiliPInfo);
                                if (b1.Cid == d1.Cid && b1.IsMp4 == mp4 && b1.Type == d1.Type)
                                {
                                    // The expected path is rebuilt from the entry's own Tag, with
                                    // extension mp4 or flv chosen by IsMp4.
                                    string mp4path = NewC.GetFilePath(b1.P, b1.Name, b1.PName, b1.Av, b1.IsMp4 ? "mp4" : "flv", "");
                                    if (!File.Exists(mp4path))
                                    {
                                        (item as Download).Dispose();
                                    }
                                    else
                                    {
                                        label.Text = Language.GetMsg("Downed");
                                        return;
                                    }
                                }
                            }
                        }
                        // No live match was found, so a Download entry is built with this click's
                        // icon and a title formatted from Name and PName. Its Tag, d1, is what the
                        // two list scans above compare against on later clicks.
                        var DWL = new Download();
                        DWL.Size = new Size(1053, 100);
                        (DWL.Controls.Find("Image", true)[0] as DSkinPictureBox).Image = b;
                        DWL.Controls.Find("Title", true)[0].Text = string.Format(Language.GetMsg("XTitle4.3"), d1.Name, d1.PName);
                        DWL.Tag = d1;

                        // The entry is added to the in-progress list before Start, and that list
                        // is where later clicks' scans find it.
                        base.Parent.Parent.Parent.Parent.Controls.Find("DowntabpageIng", true)[0].Controls.Add(DWL);
                        DWL.Start();
                        label.Text = Language.GetMsg("Downing");
                    }
                }
                catch (Exception ex)
                {
                    // Any failure shows the full exception text and restores the label text saved
                    // before the attempt.
                    MessageBox.Show(string.Format(Language.GetMsg("XMessageBox4.2"), ex.ToString()), Language.GetMsg("Error1"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    label.Text = oldlabelText;
                }
            
        }
        /// <summary>
        /// Gates both queued downloads and the direct mp3 download.
        /// </summary>
        private bool CurlIsReady()
        {
            // When PubliConfig.CurlDownType is off, nothing is checked.
            if (!PubliConfig.CurlDownType) return true;
            string md5 = NewC.GetMD5HashFromFile(PubliConfig.CurlPath).ToUpper();
            // Otherwise the file at PubliConfig.CurlPath must exist and pass the MD5 comparison.
            // Both hashes are uppercased, so letter case in the configured value does not matter.
            return File.Exists(PubliConfig.CurlPath) && (md5 == "" || md5 == PubliConfig.CurlMd5.ToUpper());
        }
        /// <summary>
        /// Here e is the clicked label and o the mouse args. This handler keeps no queue entry. It
        /// sets Downing itself and downloads on a thread, and the Downed text that DownloadMp3
        /// leaves makes the next click open the folder instead.
        /// </summary>
        private void OnMp3Click(object e, MouseEventArgs o)
        {
            try
            {
                if (o.Button == MouseButtons.Right) return;
            }
            catch { }
            if ((e as DSkinLabel).Text.Contains(Language.GetMsg("Downing"))) return;
            if ((e as DSkinLabel).Text != Common.Language.GetMsg("Downed"))
            {
                (e as DSkinLabel).Text = Common.Language.GetMsg("Downing");
            }
            else {
                // Explorer's /select switch opens the folder with the finished audio file
                // highlighted. FilePath is set by DownloadMp3 when that file was downloaded.
                Process.Start("explorer.exe", @"/select,""" + this.FilePath + @"""");
                return;
            }
            Thread p = new Thread(new ParameterizedThreadStart(DownloadMp3));
            p.Start(e);
        }
        /// <summary>
        /// Worker-thread body for the flv and mp4 clicks, where e is the list built by the handler.
        /// While Tag is still the dictionary it is converted here. Once Tag is a BilibiliPInfo,
        /// later clicks skip the conversion and go straight to InvokeDownload.
        /// </summary>
        private void Start(object e)
        {
            try
            {
                var E = new DownloadContext();
                E.owner = this;
                E.sender = ((List<object>)e)[0];
                E.isMp4 = (bool)((List<object>)e)[1];
                E.Type = (int)((List<object>)e)[2];
                E.Image = (System.Drawing.Image)((List<object>)e)[3];
                int P = 0;
                // This is an exact type test: only a BilibiliPInfo skips the conversion, and
                // anything else is read as the dictionary.
                if (this.Tag.GetType() != typeof(BilibiliPInfo))
                {
                    Dictionary<string, object> t = this.Tag as Dictionary<string, object>;
                    int _p = Convert.ToInt32(t["Page"]);
                    var x = Bilibili.GetVideoInfo(Convert.ToInt32(t["ID"]), _p);
                    // A title containing the Error3 text marks a failed lookup. After the message
                    // box, the label is set to Busy through Invoke because controls are changed on
                    // the UI thread.
                    if (x.Title.Contains(Language.GetMsg("Error3")))
                    {
                        MessageBox.Show(x.Title, Language.GetMsg("Error4"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        this.Invoke(new UiCallback(E.ShowBusyText));
                        return;
                    }
                    // P stays 0 when no entry in DownLoadData has the requested page. For example,
                    // Page 3 with entries only for pages 1 and 2 hands 0 to formatCID.
                    foreach (var item in x.DownLoadData)
                    {
                        if (_p == item.P)
                        {
                            P = item.Cid;
                            break;
                        }
                    }
                    // Data.formatCID receives the found Cid, the video info and the dictionary,
                    // and its result is the Cid stored on Tag.
                    P = Data.formatCID(P, x, t);
                    try
                    {
                        double page = 1d;
                        try
                        {
                            page = Convert.ToDouble((this.Tag as Dictionary<string, object>)["Page"]);
                        }
                        catch
                        {
                            page = Convert.ToDouble((this.Tag as Dictionary<string, object>)["Page"]);
                        }
                        // AnimeCID is optional in the dictionary. A missing key or an
                        // unconvertible value leaves 0.
                        int animeCid = 0;
                        try
                        {
                            animeCid = Convert.ToInt32((this.Tag as Dictionary<string, object>)["AnimeCID"]);
                        }
                        catch { }
                        // Replacing Tag makes this conversion one-time. Name comes from Title,
                        // which reads the heading control. If any step throws, the empty catch
                        // leaves Tag as the dictionary.
                        this.Tag = new BilibiliPInfo()
                        {
                            Name = Title,
                            PName = (this.Tag as Dictionary<string, object>)["name"].ToString(),
                            Av = Convert.ToInt32((this.Tag as Dictionary<string, object>)["ID"]),
                            P = page,
                            AnimeCID = animeCid,
                            Cid = P
                        };
                    }
                    catch { }
                }
                // QueueDownload reads and changes controls, so it is marshalled to the UI thread rather
                // than called from this worker thread.
                this.Invoke(new UiCallback(E.InvokeDownload));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, Language.GetMsg("Error4"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Worker-thread body for the audio click. It does the same Tag conversion as Start,
        /// without AnimeCID, and then fetches the audio URL before queueing.
        /// </summary>
        private void Mp3StartHander(object e)
        {
            // Unlike DownloadContext this context has no mp4 field, so the list's second element
            // is not copied.
            var E = new Mp4DownloadContext();
            E.owner = this;
            E.sender = ((List<object>)e)[0];
            E.Type = (int)((List<object>)e)[2];
            E.Image = (System.Drawing.Image)((List<object>)e)[3];
            int P = 0;
            if (this.Tag.GetType() != typeof(BilibiliPInfo))
            {
                Dictionary<string, object> t = this.Tag as Dictionary<string, object>;
                int _p = Convert.ToInt32(t["Page"]);
                var x = Bilibili.GetVideoInfo(Convert.ToInt32(t["ID"]), _p);
                if (x.Title.Contains(Language.GetMsg("Error3")))
                {
                    MessageBox.Show(x.Title, Language.GetMsg("Error4"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    this.Invoke(new UiCallback(E.ShowBusyText));
                    return;
                }
                foreach (var item in x.DownLoadData)
                {
                    if (_p == item.P)
                    {
                        P = item.Cid;
                        break;
                    }
                }
                P = Data.formatCID(P, x, t);
                try
                {
                    this.Tag = new BilibiliPInfo()
                    {
                        Name = Title,
                        PName = (this.Tag as Dictionary<string, object>)["name"].ToString(),
                        Av = Convert.ToInt32((this.Tag as Dictionary<string, object>)["ID"]),
                        P = Convert.ToDouble((this.Tag as Dictionary<string, object>)["Page"]),
                        Cid = P
                    };
                }
                catch { }
            }
            // The audio URL is fetched on the worker thread and stored on the Tag before queueing,
            // so the Download entry receives it through the copy in QueueDownload.
            ReturnData mp3 = MediaApi.GetMp3Url((this.Tag as BilibiliPInfo).Cid);
            (this.Tag as BilibiliPInfo).Mp3Url = mp3.Data.ToString();
            // QueueDownload then runs with type 2, which copies Mp3Url into the queued entry.
            this.Invoke(new UiCallback(E.InvokeMp4Download));
        }
        /// <summary>
        /// Worker-thread body for the mp3 label. It converts Tag as Start does, then downloads the
        /// file with curl straight to disk instead of queueing a Download entry. Finally it marks
        /// the label Downed on the UI thread.
        /// </summary>
        private void DownloadMp3(object e)
        {
            var E = new FileDownloadContext() { sender = e };
            if (!CurlIsReady())
            {
                MessageBox.Show(Language.GetMsg("need.curl.exe"), Language.GetMsg("Error1"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            int P = 0;
            if (this.Tag.GetType() != typeof(BilibiliPInfo))
            {
                Dictionary<string, object> t = this.Tag as Dictionary<string, object>;
                int _p = Convert.ToInt32(t["Page"]);
                var x = Bilibili.GetVideoInfo(Convert.ToInt32(t["ID"]), _p);
                if (x.Title.Contains(Language.GetMsg("Error3")))
                {
                    MessageBox.Show(x.Title, Language.GetMsg("Error4"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    this.Invoke(new UiCallback(E.ShowBusyText));
                    return;
                }
                else
                {
                    foreach (var item in x.DownLoadData)
                    {
                        if (_p == item.P)
                        {
                            P = item.Cid;
                            break;
                        }
                    }
                    P = Data.formatCID(P, x, t);
                }
                try
                {
                    double page = 1d;
                    try
                    {
                        page = Convert.ToDouble((this.Tag as Dictionary<string, object>)["Page"]);
                    }
                    catch
                    {
                        page = Convert.ToDouble((this.Tag as Dictionary<string, object>)["Page"]);
                    }
                    this.Tag = new BilibiliPInfo()
                    {
                        Name = Title,
                        PName = (this.Tag as Dictionary<string, object>)["name"].ToString(),
                        Av = Convert.ToInt32((this.Tag as Dictionary<string, object>)["ID"]),
                        P = page,
                        Cid = P
                    };
                }
                catch { }
            }
            BilibiliPInfo d = this.Tag as BilibiliPInfo;
            // The path is built from Title rather than d.Name, with extension mp3. It is kept in
            // FilePath for the explorer call on the next click.
            FilePath = NewC.GetFilePath(d.P, Title, d.PName, d.Av, "mp3", "");
            // The sid value in the request is the part's Cid taken from Tag.
            Common.Curl.DownFile(string.Format("http://bgm.bilibili.com/playurl?sid={0}", d.Cid), this.FilePath, true);
            this.Invoke(new UiCallback(E.ShowDoneText));
        }
        /// <summary>
        /// Lets other code trigger the mp4 (_Text2) or flv (_Text) label as if it were clicked, and
        /// any other name does nothing. The null mouse args pass through the handlers' try blocks.
        /// </summary>
        public void PerformClick(string Name)
        {
            switch (Name)
            {
                case "_Text2":
                    this.OnMp4Click(this.Controls.Find(Name, true)[0], null);
                    break;
                case "_Text":
                    this.OnFlvClick(this.Controls.Find(Name, true)[0], null);
                    break;
            }
        }

        /// <summary>
        /// Parameterless delegate handed to Invoke, so that a context method runs on the UI thread.
        /// </summary>
        private delegate void UiCallback();

        /// <summary>
        /// Carries one click's arguments from the worker thread to the UI-thread call of QueueDownload.
        /// </summary>
        private sealed class DownloadContext
        {
            /// <summary>
            /// These fields are filled on the worker thread before Invoke. owner is the panel whose
            /// QueueDownload gets called.
            /// </summary>
            public object sender;
            public bool isMp4;
            public int Type;
            public System.Drawing.Image Image;
            public PInfo owner;

            /// <summary>
            /// Used when the video lookup fails. The text Busy is a literal, not a Language
            /// message.
            /// </summary>
            internal void ShowBusyText()
            {
                (sender as DSkinLabel).Text = "Busy";
            }

            internal void InvokeDownload()
            {
                owner.QueueDownload(sender, isMp4, Type, this.Image);
            }
        }

        /// <summary>
        /// Context for the audio click. InvokeMp4Download always passes true as the mp4 flag, so
        /// audio entries are matched on Type 2 together with that flag.
        /// </summary>
        private sealed class Mp4DownloadContext
        {
            public object sender;
            public int Type;
            public System.Drawing.Image Image;
            public PInfo owner;

            internal void ShowBusyText()
            {
                (sender as DSkinLabel).Text = "Busy";
            }

            internal void InvokeMp4Download()
            {
                owner.QueueDownload(sender, true, Type, this.Image);
            }
        }

        /// <summary>
        /// Context for DownloadMp3, which only needs the label so it can set Busy or Downed.
        /// </summary>
        private sealed class FileDownloadContext
        {
            public object sender;

            internal void ShowBusyText()
            {
                (sender as DSkinLabel).Text = "Busy";
            }

            /// <summary>
            /// Downed makes the next mp3 click open the folder instead of downloading again.
            /// </summary>
            internal void ShowDoneText()
            {
                (sender as DSkinLabel).Text = Common.Language.GetMsg("Downed");
            }
        }
    }
}
