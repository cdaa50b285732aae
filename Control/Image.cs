/*
 * Square 100x100 panel that shows a zoomed picture box, with the box's mouse enter, down, up and
 * leave events routed to handlers inherited from the base panel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Control
{
    public class Image : _Panel
    {
        private System.ComponentModel.IContainer components = null;

        public Image()
        {
            InitializeComponent();
            this.Width = 100;
            this.Height = 100;

            var pic = new DSkin.Controls.DSkinPictureBox();
            pic.SizeMode = PictureBoxSizeMode.Zoom;
            pic.Height = 94;
            pic.Width = 94;
            // The 3-pixel offset plus the 94-pixel box leaves a 3-pixel margin on every side: 3 +
            // 94 + 3 = 100.
            pic.Location = new System.Drawing.Point(3, 3);
            pic.MouseEnter += _MouseEnter;
            pic.MouseDown += _MouseDown;
            pic.MouseUp += _MouseUp;
            pic.MouseLeave += _MouseLeave;
            // The name lets other code look the box up through Controls by key.
            pic.Name = "pic";
            base.Controls.Add(pic);
        }

        protected override void Dispose(bool disposing)
        {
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
    }
}
