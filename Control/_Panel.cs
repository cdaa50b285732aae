using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DSkin.Controls;

namespace Control
{
    /// <summary>
    /// Base of the tab items: labels placed by a share of the height (zoomTop) and optionally
    /// centred, a "title" label, and a hover and press look.
    /// </summary>
    public class _Panel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// The colour that MouseLeave restores.
        /// </summary>
        private Color normalBack;

        public _Panel()
        {
            // Alpha 40 at rest, 80 under the pointer, 120 while pressed.
            BackColor = normalBack = Color.FromArgb(40, Color.White);
            MouseEnter += _MouseEnter;
            MouseLeave += _MouseLeave;
            MouseDown += _MouseDown;
            MouseUp += _MouseUp;
            Controls.Add(_CreateLabel("title", "", 0.2, true, 10));
        }

        protected DSkinLabel _CreateLabel(string name, string text, double zoomTop, bool center, int fontSize, Cursor cursor = null)
        {
            // Top uses the panel's height at the time the label is created. zoomTop and center are
            // kept in Tag so the position can be worked out again later.
            var label = new DSkinLabel
            {
                Name = name,
                Text = text,
                BackColor = Color.Transparent,
                ForeColor = Color.White,
                Font = new Font(Function.FontFamilyS, fontSize),
                Top = (int)(Height * zoomTop),
                Tag = new Dictionary<string, object> { { "zoomTop", zoomTop }, { "center", center } }
            };
            if (cursor != null) label.Cursor = cursor;
            return label;
        }

        /// <summary>Centres the control horizontally in the panel.</summary>
        protected void _CenterControl(System.Windows.Forms.Control control)
        {
            // Integer division. A width of 300 with a control of 101 gives a Left of 99.
            control.Left = (Width - control.Width) / 2;
        }

        protected void _MouseEnter(object sender, System.EventArgs e)
        {
            BackColor = Color.FromArgb(80, Color.White);
        }

        protected void _MouseLeave(object sender, System.EventArgs e)
        {
            BackColor = normalBack;
        }

        protected void _MouseDown(object sender, MouseEventArgs e)
        {
            BackColor = Color.FromArgb(120, Color.White);
        }

        protected void _MouseUp(object sender, MouseEventArgs e)
        {
            // Returns to the hover colour, since the pointer is still over the panel.
            BackColor = Color.FromArgb(80, Color.White);
        }
    }
}
