/*
 * Shows a small always-on-top notice that a download has finished, with its name, elapsed time,
 * average speed and buttons to open the file or show it in its folder. The caller sets FilePath,
 * SpeedList, Time and _Name before the form loads. The Load handler converts the path, then Init
 * fills the labels from those fields. Init parks the form at the bottom-right of the working area
 * with only its caption showing; one timer slides it up while a second closes it after five
 * seconds, paused while the pointer is over the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DSkin.Controls;
using DSkin.Forms;

namespace Control
{
    public class Tips : DSkinForm
    {
        #region field
        /// <summary>
        /// Target file, opened directly by the open button and passed to explorer by the locate
        /// button.
        /// </summary>
        public string FilePath = "";

        /// <summary>
        /// Speed samples averaged for the speed label; an empty list gives NaN from 0/0.
        /// </summary>
        public List<double> SpeedList = new List<double>();

        /// <summary>
        /// Elapsed seconds, shown as hh:mm:ss by ConvertTime.
        /// </summary>
        public int Time = 0;

        public string _Name = "";

        private Timer slideTimer = new Timer();
        private Timer closeTimer = new Timer();

        /// <summary>
        /// Counts slide ticks; compared against 20 in slideTimer_Tick.
        /// </summary>
        private int slideStep = 0;

        private IContainer components = null;
        private DSkinLabel titleLabel;
        private DSkinLabel nameLabel;
        private DSkinLabel timeLabel;
        private DSkinLabel speedLabel;
        private DSkinButton locateButton;
        private DSkinButton openButton;
        #endregion

        public Tips()
        {
            InitializeComponent();
            this.Load += new EventHandler(init);
        }

        #region public function
        public void Init()
        {
            this.Animation.Effect = null;

            nameLabel.Text = _Name ;

            nameLabel.Font = new Font("微软雅黑", 12);

            titleLabel.Text = Common.Language.GetMsg("KEY_DOWNLOAD_COMPLETE");
            locateButton.Text = Common.Language.GetMsg("KEY_OPENFOLDER");
            openButton.Text = Common.Language.GetMsg("KEY_OPENFLIE");
            timeLabel.Text = string.Format(Common.Language.GetMsg("KEY_OPERATORTIME"), Common.Language.GetMsg("KEY_TAKE"), ConvertTime(Time));
            speedLabel.Text = string.Format(Common.Language.GetMsg("KEY_OPERATORSPEED"), Common.Language.GetMsg("KEY_AVERAGESPEED"), Common.NewC.FormatSize(GetAverageSpeed()));

            locateButton.Click += new EventHandler(locateButton_Click);
            openButton.Click += new EventHandler(openButton_Click);

            Rectangle workingArea = Screen.GetWorkingArea(this);
            // The top sits CaptionHeight above the working area's bottom, so only the caption
            // strip is visible until the slide raises the rest.
            this.Location = new Point(workingArea.Width - this.Width, workingArea.Height - this.CaptionHeight);

            // The first tick waits 100 ms; the tick handler then drops the interval to 10 ms for
            // the remaining steps.
            slideTimer.Interval = 100;
            slideTimer.Tick += new EventHandler(slideTimer_Tick);
            slideTimer.Enabled = true;

            // Counts from this point, and restarts whenever MouseLeave re-enables it.
            closeTimer.Interval = 5000;
            closeTimer.Tick += new EventHandler(closeTimer_Tick);
            closeTimer.Enabled = true;
        }
        #endregion

        #region private event
        private void init(object sender, EventArgs e)
        {
            // Backslashes are applied once, on Load, before Init runs. The same path is later
            // passed to explorer's /select argument, which needs them.
            FilePath = FilePath.Replace("/", "\\");

            Init();
        }

        private void slideTimer_Tick(object sender, EventArgs e)
        {
            slideTimer.Interval = 10;
            // The notice rises in 20 steps, one a tick; the 21st tick stops the slide.
            if (++slideStep > 20) 
            {
                slideTimer.Stop();
                return;
            }
            // Integer division: if Height minus CaptionHeight were 150, each step is 7 and the
            // full slide rises 140.
            this.Top -= (this.Height - this.CaptionHeight) / 20;
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the shell, so the file opens in the program associated with its type; any
                // failure is shown in a message box.
                System.Diagnostics.Process.Start(FilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Common.Language.GetMsg("KEY_TIPS"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void locateButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The FileInfo constructor throws on an empty or malformed path, sending that case
                // to the message box before explorer starts.
                FileInfo fileInfo = new FileInfo(FilePath);
                System.Diagnostics.Process.Start("explorer.exe", "/select," + FilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Common.Language.GetMsg("KEY_TIPS"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        } 

        private string ConvertTime(int time)
        {
            TimeSpan span = new System.TimeSpan(0, 0, time);
            // Days are not shown: 3725 gives 01:02:05, but 90061 (one day plus 3661 s) gives
            // 01:01:01.
            return span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        }

        private double GetAverageSpeed()
        {
            double total = 0;
            foreach (double speed in SpeedList)
            {
                total += speed;
            }
            return total / SpeedList.Count;
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        private void Tips_MouseEnter(object sender, EventArgs e)
        {
            // Stops the countdown so the notice stays while the pointer is over it.
            closeTimer.Enabled = false;
        }

        private void Tips_MouseLeave(object sender, EventArgs e)
        {
            closeTimer.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The timers are not in components; a closed notice stops them here.
            if (disposing)
            {
                slideTimer.Dispose();
                closeTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #region designer
        /// <summary>
        /// StartPosition is Manual so the Location set in Init is kept; TopMost and no taskbar
        /// entry keep it a floating notice.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Tips));
            this.titleLabel = new DSkinLabel();
            this.nameLabel = new DSkinLabel();
            this.timeLabel = new DSkinLabel();
            this.speedLabel = new DSkinLabel();
            this.locateButton = new DSkinButton();
            this.openButton = new DSkinButton();
            this.SuspendLayout();

            this.titleLabel.Font = new Font("微软雅黑", 9F);
            this.titleLabel.Location = new Point(7, 7);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size(54, 18);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "titleLabel";

            this.nameLabel.AutoSize = false;
            this.nameLabel.Font = new Font("微软雅黑", 11F);
            this.nameLabel.Location = new Point(7, 37);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(286, 42);
            this.nameLabel.TabIndex = 1;
            this.nameLabel.Text = "nameLabel";

            this.timeLabel.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.timeLabel.Location = new Point(7, 94);
            this.timeLabel.Name = "timeLabel";
            this.timeLabel.Size = new Size(57, 18);
            this.timeLabel.TabIndex = 2;
            this.timeLabel.Text = "timeLabel";

            this.speedLabel.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.speedLabel.Location = new Point(153, 94);
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new Size(57, 18);
            this.speedLabel.TabIndex = 2;
            this.speedLabel.Text = "speedLabel";

            this.locateButton.AdaptImage = true;
            this.locateButton.BaseColor = Color.Transparent;
            this.locateButton.ButtonBorderColor = Color.FromArgb(48, 173, 228);
            this.locateButton.ButtonBorderWidth = 1;
            this.locateButton.DialogResult = DialogResult.None;
            this.locateButton.HoverColor = Color.Empty;
            this.locateButton.HoverImage = null;
            this.locateButton.IsPureColor = false;
            this.locateButton.Location = new Point(125, 134);
            this.locateButton.Name = "locateButton";
            this.locateButton.NormalImage = null;
            this.locateButton.PressColor = Color.Empty;
            this.locateButton.PressedImage = null;
            this.locateButton.Radius = 0;
            this.locateButton.ShowButtonBorder = true;
            this.locateButton.Size = new Size(81, 29);
            this.locateButton.TabIndex = 4;
            this.locateButton.Text = "locateButton";
            this.locateButton.TextAlign = ContentAlignment.MiddleCenter;
            this.locateButton.TextPadding = 0;

            this.openButton.AdaptImage = true;
            this.openButton.BaseColor = Color.Transparent;
            this.openButton.ButtonBorderColor = Color.Gray;
            this.openButton.ButtonBorderWidth = 1;
            this.openButton.DialogResult = DialogResult.None;
            this.openButton.HoverColor = Color.Empty;
            this.openButton.HoverImage = null;
            this.openButton.IsPureColor = false;
            this.openButton.Location = new Point(212, 134);
            this.openButton.Name = "openButton";
            this.openButton.NormalImage = null;
            this.openButton.PressColor = Color.Empty;
            this.openButton.PressedImage = null;
            this.openButton.Radius = 0;
            this.openButton.ShowButtonBorder = true;
            this.openButton.Size = new Size(81, 29);
            this.openButton.TabIndex = 4;
            this.openButton.Text = "openButton";
            this.openButton.TextAlign = ContentAlignment.MiddleCenter;
            this.openButton.TextPadding = 0;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new Size(300, 170);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.locateButton);
            this.Controls.Add(this.speedLabel);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.titleLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Tips";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ShowShadow = true;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "";
            this.TopMost = true;
            this.MouseEnter += new EventHandler(this.Tips_MouseEnter);
            this.MouseLeave += new EventHandler(this.Tips_MouseLeave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
