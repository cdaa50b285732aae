/*
 * Shows a fixed-size clickable panel whose background image is downloaded from a web address once
 * the panel is enabled. It starts disabled, so the first Enabled change to true starts the
 * download. The address is read from the "htmle" entry of the panel's Tag dictionary. A worker
 * thread fetches and decodes the image, then hands it to the UI thread, which swaps it in as a
 * zoomed background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DSkin.Controls;

namespace Control
{
    public class AnimeP : _Panel
    {
        public AnimeP()
        {
            Initializ();
        }
        private void Initializ()
        {
            // Starting disabled makes the later switch to enabled the single trigger for the
            // background download.
            this.Enabled = false;
            this.Size = new System.Drawing.Size(250, 137);

            var name = _CreateLabel("updataText", "", 0.85, false, 9, null);
            name.Left = 5;
            this.Controls.Add(name);
            this.BackgroundImageLayout = ImageLayout.Zoom;
            this.Cursor = Cursors.Hand;
        }
        private void DownloadBackground(object htmle)
        {
            try
            {
                System.Drawing.Image pic;
                // Runs on a worker thread, so the image is assigned through Invoke on the UI
                // thread; any failure leaves the old background. The image is read from a copy,
                // so the response can be closed.
                using (WebResponse response = WebRequest.Create(htmle.ToString()).GetResponse())
                {
                    MemoryStream data = new MemoryStream();
                    response.GetResponseStream().CopyTo(data);
                    pic = System.Drawing.Image.FromStream(data);
                }
                SetBackgroundDelegate dOut = delegate ()
                {
                    System.Drawing.Image old = this.BackgroundImage;
                    this.BackgroundImage = pic;
                    // The old image is disposed only after the new one is assigned, so the panel
                    // never holds a disposed background.
                    if (old != null) old.Dispose();
                };
                this.Invoke(dOut);
            }
            catch
            {

            }

        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                Thread downThread = new Thread(new ParameterizedThreadStart(DownloadBackground));
                // Tag must be a Dictionary<string, object> that holds an "htmle" key, or this line
                // throws on the UI thread before any thread starts. Each enable starts a new
                // download thread.
                downThread.Start(((Dictionary<string, object>)this.Tag)["htmle"].ToString());

                base.OnEnabledChanged(e);
            }
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        private delegate void SetBackgroundDelegate();
    }
}
