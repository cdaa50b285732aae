/*
 * Builds a panel of named labels whose vertical positions scale with the panel's height. Clicking
 * the "url" label saves a cover image from the grandparent control's Tag to a file the user picks.
 * Clicking the "link" label copies the "buf" label's text and the batch list into Common.Dump on a
 * worker thread. The "state" label shows its own text when clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Mode;
using Dal;
using DSkin.Controls;

namespace Control
{
    public class Panel : _Panel
    {

        #region  变量
        /// <summary>
        /// Filled from outside; OnBatchClick copies it into Common.Dump.batchList.
        /// </summary>
        public System.Collections.Generic.List<object> batchList = new List<object>();
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region  构造函数、委托、按钮事件

        public Panel()
        {
            InitializeComponent();
            CreateLabels();
            // "title" is not created in CreateLabels, so it must already exist from the base
            // constructor; if it is missing, the indexer yields null and this line throws.
            this.Controls["title"].Visible = false;
        }
        private void CreateLabels()
        {
            var name = _CreateLabel("name", "Name", 0.1, false, 9, Cursors.Hand);
            this.Controls.Add(name);

            // Hidden at first; a click saves the cover through OnCoverClick.
            var v = _CreateLabel("url", string.Format("V{0}", Common.Language.GetMsg("a2webVersion")), 0.10, false, 9, Cursors.Hand);
            v.Left = 60;
            v.Visible = false;
            v.Click += OnCoverClick;
            this.Controls.Add(v);
            // Hidden at first; a click hands the batch over through OnBatchClick.
            var l = _CreateLabel("link", string.Format("V{0}", Common.Language.GetMsg("a3webVersion")), 0.75, false, 9, Cursors.Hand);
            l.Visible = false;
            l.Click += OnBatchClick;
            this.Controls.Add(l);


            // OutBatch later reads this label's text as the batch title.
            var buf = _CreateLabel("buf", Common.Language.GetMsg("title"), 0.1, true, 12, null);
            this.Controls.Add(buf);

            name = _CreateLabel("state", "i", 0.35, true, 9, null);
            name.Click += OnStateClick;
            name.Cursor = Cursors.Hand;
            this.Controls.Add(name);

            name = _CreateLabel("buyText", "i", 0.55, true, 9, null);
            this.Controls.Add(name);

            name = _CreateLabel("buyName", string.Format("V{0}", Common.Language.GetMsg("webVersion")), 0.75, true, 9, null);
            this.Controls.Add(name);

            name = _CreateLabel("updataText", "", 0.75, false, 9, null);
            name.Left = 10;
            this.Controls.Add(name);

        }
        private void OnCoverClick(object sender, System.EventArgs e)
        {
            string url = "";
            string name = "";
            // The exact runtime type is compared, so a subclass of either type matches neither
            // branch, url stays empty and the message below is shown. A null Tag makes GetType
            // throw.
            if (this.Parent.Parent.Tag.GetType() == typeof(Mode.BilibiliSP))
            {
                var m = (this.Parent.Parent.Tag as Mode.BilibiliSP);
                url = m.Cover;
                name = m.Title;
            }
            else if (this.Parent.Parent.Tag.GetType() == typeof(Mode.BilibiliVideo))
            {
                var m = (this.Parent.Parent.Tag as Mode.BilibiliVideo);
                url = m.Img;
                name = m.Title;
            }
            // With no cover address, an information box is shown and no dialog opens.
            if (url == "")
            {
                MessageBox.Show("关于非主流无需下载程序即可", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The extension is the text after the last dot. For example, "…/cover.jpg" gives
            // "jpg", and the filter becomes ".jpg|*.jpg|…".
            var suffix = url.Split('.');
            var fileType = suffix[suffix.Length - 1];
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "请选择保存位置";
            sfd.FileName = name;
            sfd.Filter = string.Format(".{0}|*.{0}|原始文件|*.{0}", fileType, fileType);
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The download runs only after the user confirms a save location.
                Common.NewC.DownFile(url, sfd.FileName);
            }

        }
        private delegate void LabelAction();
        /// <summary>
        /// Runs on a worker thread, so the buf label's Text is read on the UI thread; batchList is
        /// handed on as a copy, since the batch window's opener clears what it is given.
        /// </summary>
        private void OutBatch(object loop) {
            // Find searches child controls too; [0] throws if no "buf" label exists.
            LabelAction readTitle = delegate { Common.Dump.batchTitle = this.Controls.Find("buf", true)[0].Text; };
            this.Invoke(readTitle);
            Common.Dump.batchList = new List<object>(batchList);
        }
        private void OnBatchClick(object sender, System.EventArgs e)
        {
            var yy = new Thread(new ParameterizedThreadStart(OutBatch));
            yy.Start("1");
        }
        private void OnStateClick(object sender, System.EventArgs e)
        {
            // sender is always the "state" label, because only that label is wired to this
            // handler.
            MessageBox.Show((sender as DSkin.Controls.DSkinLabel).Text);
        }
        
        /// <summary>
        /// Each label's top is the panel height times its zoomTop.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            try
            {
                // Only controls of exactly type DSkinLabel are moved. Each must carry a Tag
                // dictionary with a boxed double "zoomTop" and a bool "center". A missing key or a
                // wrong type ends the loop in the empty catch, and base.OnSizeChanged is then
                // skipped.
                foreach (var c in this.Controls)
                {
                    if (c.GetType() == typeof(DSkinLabel))
                    {
                        var ctr = (DSkinLabel)c;
                        // Example: with a height of 137 and a zoomTop of 0.35, 47.95 is truncated
                        // to a Top of 47.
                        ctr.Top = (int)(this.Height * (double)((System.Collections.Generic.Dictionary<string, object>)ctr.Tag)["zoomTop"]);
                        if ((bool)((System.Collections.Generic.Dictionary<string, object>)ctr.Tag)["center"])
                            _CenterControl(ctr);
                    }
                }
                base.OnSizeChanged(e);
            }
            catch
            {

            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is the empty container created in InitializeComponent, so disposing it
            // releases nothing extra beyond the base.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
