/*
 * Designer-built transparent 531x281 panel filled by a docked flow layout panel, whose corner
 * image is loaded from this class's resources.
 */
using DSkin;
using DSkin.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Control
{
    public class History : DSkinPanel
    {
        private System.ComponentModel.IContainer components = null;
        private DSkin.Controls.DSkinFlowLayoutPanel dSkinFlowLayoutPanel1;

        public History()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(History));
            this.dSkinFlowLayoutPanel1 = new DSkin.Controls.DSkinFlowLayoutPanel();
            this.SuspendLayout();
            this.dSkinFlowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.dSkinFlowLayoutPanel1.BitmapCache = false;
            this.dSkinFlowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dSkinFlowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.dSkinFlowLayoutPanel1.Name = "dSkinFlowLayoutPanel1";
            this.dSkinFlowLayoutPanel1.RightBottom = ((System.Drawing.Image)(resources.GetObject("dSkinFlowLayoutPanel1.RightBottom")));
            this.dSkinFlowLayoutPanel1.Size = new System.Drawing.Size(531, 281);
            this.dSkinFlowLayoutPanel1.TabIndex = 0;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dSkinFlowLayoutPanel1);
            this.Name = "History";
            this.Size = new System.Drawing.Size(531, 281);
            this.ResumeLayout(false);
        }
    }
}
