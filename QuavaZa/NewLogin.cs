/*
 * Defines a fixed 918×413 form that stays on top, shows no icon or title text, and offers no
 * minimize or maximize button; its Load handler does nothing.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using Common;

namespace QuavaZa
{
    public class NewLogin : DSkin.Forms.DSkinForm
    {
        System.ComponentModel.IContainer components = null;
        public NewLogin()
        {
            components = null;
            InitializeComponent();
        }
        void NewLogin_Load(object sender, EventArgs e) { }
        /// <summary>
        /// The designer container is disposed only on an explicit Dispose call, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(918, 413);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VipLogin";
            this.ShowIcon = false;
            this.Text = "";
            this.TopMost = true;
            this.Load += new System.EventHandler(NewLogin_Load);
            this.ResumeLayout(false);

        }
    }
}
