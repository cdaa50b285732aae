// STAND-IN for the DSkin skin library, which no registry serves: each type the program names,
// built on its Windows Forms counterpart, with only the members the program uses. Skin settings
// are plain properties that draw nothing; what the program reads back behaves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using DSkin.Common;
using DSkin.DirectUI;

namespace DSkin.Common
{
    public enum RoundStyle { All }
}

namespace DSkin.Forms
{
    public class FormAnimation
    {
        public object Effect { get; set; }
    }

    public class ControlBoxColors
    {
        public Color NormalColor { get; set; }
    }

    public class DSkinForm : Form
    {
        public FormAnimation Animation { get; } = new FormAnimation();
        public bool CanResize { get; set; }
        public bool DoubleClickMaximized { get; set; }
        public bool EnableAnimation { get; set; }
        public bool ShowShadow { get; set; }
        public Font CaptionFont { get; set; }
        public int CaptionHeight { get; set; } = 24;
        public Point CaptionOffset { get; set; }
        public ControlBoxColors CloseBox { get; } = new ControlBoxColors();
        public ControlBoxColors MinBox { get; } = new ControlBoxColors();

        // As on Windows, showing a minimised window raises no Resize (Mono's would tell of the
        // minimised state, and a handler that hides a minimised window would hide it again).
        private bool showingMinimized;

        protected override void SetVisibleCore(bool value)
        {
            showingMinimized = value && WindowState == FormWindowState.Minimized;
            base.SetVisibleCore(value);
            showingMinimized = false;
        }

        protected override void OnResize(EventArgs e)
        {
            if (!showingMinimized) base.OnResize(e);
        }
    }
}

namespace DSkin.Controls
{
    public enum ePageImagePosition { Left }
    public enum SelectionModes { One }

    public class Borders
    {
        public Color AllColor { get; set; }
        public Color TopColor { get; set; }
        public Color BottomColor { get; set; }
        public Color LeftColor { get; set; }
        public Color RightColor { get; set; }
        public int AllWidth { get; set; }
        public int TopWidth { get; set; }
        public int BottomWidth { get; set; }
        public int LeftWidth { get; set; }
        public int RightWidth { get; set; }
    }

    /// <summary>With a transparent back colour it shows its parent and the siblings beneath it.</summary>
    public class DSkinPanel : Panel
    {
        public Borders Borders { get; } = new Borders();
        public Image RightBottom { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (BackColor.A == 255 || Parent == null) { base.OnPaintBackground(e); return; }
            int own = Parent.Controls.GetChildIndex(this);
            PaintBeneath(Parent, e, new Point(-Left, -Top));
            for (int i = Parent.Controls.Count - 1; i > own; i--)
            {
                System.Windows.Forms.Control below = Parent.Controls[i];
                if (below.Visible && below.Bounds.IntersectsWith(Bounds)) PaintBeneath(below, e, new Point(below.Left - Left, below.Top - Top));
            }
            // Its own picture on top: the base class paints only that while it takes the colour as plain.
            SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            base.OnPaintBackground(e);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        // A see-through panel above it is drawn again with it.
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            for (int i = Parent == null ? -1 : Parent.Controls.GetChildIndex(this) - 1; i >= 0; i--)
            {
                var above = Parent.Controls[i] as DSkinPanel;
                if (above != null && above.BackColor.A < 255 && above.Bounds.IntersectsWith(Bounds)) above.Invalidate();
            }
        }

        private void PaintBeneath(System.Windows.Forms.Control control, PaintEventArgs e, Point offset)
        {
            GraphicsState state = e.Graphics.Save();
            e.Graphics.TranslateTransform(offset.X, offset.Y);
            e.Graphics.IntersectClip(new Rectangle(Point.Empty, control.Size));
            var args = new PaintEventArgs(e.Graphics, new Rectangle(-offset.X, -offset.Y, Width, Height));
            InvokePaintBackground(control, args);
            InvokePaint(control, args);
            e.Graphics.Restore(state);
        }
    }

    public class DSkinFlowLayoutPanel : FlowLayoutPanel
    {
        public bool BitmapCache { get; set; }
        public Image RightBottom { get; set; }
    }

    public class DSkinPictureBox : PictureBox
    {
        public Image[] Images { get; set; }
    }

    /// <summary>Sizes itself to its text unless AutoSize is turned off.</summary>
    public class DSkinLabel : Label
    {
        public DSkinLabel() { AutoSize = true; }

        // With no text it keeps the size it was given, so it can still be clicked (and Mono
        // lowers a window that has been sized to nothing).
        public override Size GetPreferredSize(Size proposedSize)
        {
            return Text.Length == 0 ? Size : base.GetPreferredSize(proposedSize);
        }
    }

    /// <summary>Painted in its BaseColor.</summary>
    public class DSkinButton : Button
    {
        public bool AdaptImage { get; set; }
        public bool IsPureColor { get; set; }
        public bool ShowButtonBorder { get; set; }
        public Color BaseColor { get { return BackColor; } set { BackColor = value; } }
        public Color ButtonBorderColor { get; set; }
        public Color EffectColor { get; set; }
        public Color HoverColor { get; set; }
        public Color PressColor { get; set; }
        public int ButtonBorderWidth { get; set; }
        public int EffectValue { get; set; }
        public int Radius { get; set; }
        public int TextPadding { get; set; }
        public Image HoverImage { get; set; }
        public Image NormalImage { get; set; }
        public Image PressedImage { get; set; }
        public Borders Borders { get; } = new Borders();
    }

    public class DSkinCheckBox : CheckBox
    {
        public Color CheckFlagColor { get; set; }
        public Color CheckFlagColorDisabled { get; set; }
        public Color CheckRectBackColorDisabled { get; set; }
        public Color CheckRectBackColorHighLight { get; set; }
        public Color CheckRectBackColorNormal { get; set; }
        public Color CheckRectBackColorPressed { get; set; }
        public Color CheckRectColor { get; set; }
        public Color CheckRectColorDisabled { get; set; }
        public Color TextColorDisabled { get; set; }
        public int CheckRectWidth { get; set; }
        public int InnerPaddingWidth { get; set; }
        public int InnerRectInflate { get; set; }
        public int SpaceBetweenCheckMarkAndText { get; set; }
        public TextRenderingHint TextRenderingHint { get; set; }
    }

    /// <summary>See-through where its TransparencyKey is its back colour.</summary>
    public class DSkinTextBox : TextBox
    {
        private Color transparencyKey;
        public bool BitmapCache { get; set; }
        public Borders Borders { get; } = new Borders();
        public Color TransparencyKey
        {
            get { return transparencyKey; }
            set
            {
                transparencyKey = value;
                if (value != BackColor) return;
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                BackColor = Color.Transparent;
            }
        }
        public Color WaterColor { get; set; }
        public Font WaterFont { get; set; }
        /// <summary>The hint shown while the box is empty.</summary>
        public string WaterText { get; set; }
        public Point WaterTextOffset { get; set; }
    }

    /// <summary>See-through over its parent; after a page is removed it shows the selected one.</summary>
    public class DSkinTabControl : TabControl
    {
        public DSkinTabControl() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); }

        protected override System.Windows.Forms.Control.ControlCollection CreateControlsInstance() { return new Pages(this); }

        private class Pages : ControlCollection
        {
            public Pages(TabControl owner) : base(owner) { }

            // Mono keeps the index of a removed selected page without showing the page now there.
            // It is shown through Control.Visible: the page's own Visible ignores a set.
            public override void Remove(System.Windows.Forms.Control value)
            {
                base.Remove(value);
                System.Windows.Forms.Control selected = ((TabControl)Owner).SelectedTab;
                if (selected != null) selected.Visible = true;
            }
        }
        public override Color BackColor { get { return Color.Transparent; } set { } }
        public bool BitmapCache { get; set; }
        public bool EnabledCloseButton { get; set; }
        public bool IcoStateSwitch { get; set; }
        public Color[] HoverBackColors { get; set; }
        public Color[] NormalBackColors { get; set; }
        public Color[] SelectedBackColors { get; set; }
        public Image ItemBackgroundImage { get; set; }
        public Image ItemBackgroundImageHover { get; set; }
        public Image ItemBackgroundImageSelected { get; set; }
        public Color PageHoverTxtColor { get; set; }
        public Color PageNormlTxtColor { get; set; }
        public Color UpdownBtnArrowNormalColor { get; set; }
        public Color UpdownBtnArrowPressColor { get; set; }
        public Color UpdownBtnBackColor { get; set; }
        public Color UpdownBtnBorderColor { get; set; }
        public ePageImagePosition PageImagePosition { get; set; }
    }

    /// <summary>See-through over its tab control.</summary>
    public class DSkinTabPage : TabPage
    {
        public DSkinTabPage() { BackColor = Color.Transparent; }
        /// <summary>Whether the page may be closed from its tab.</summary>
        public bool CloseButtonVisble { get; set; } = true;
        public Image TabItemImage { get; set; }
    }

    /// <summary>A list of DuiLabel items, one under the other.</summary>
    public class DSkinListBox : FlowLayoutPanel, ISupportInitialize
    {
        public DSkinListBox()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
            Items = new DuiItems(this);
        }

        public DuiItems Items { get; }
        public int ScrollBarWidth { get; set; }
        public SelectionModes SelectionMode { get; set; }
        public Type Template { get; set; }
        public double Value { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class DuiItems : IEnumerable
    {
        private readonly System.Windows.Forms.Control owner;
        internal DuiItems(System.Windows.Forms.Control owner) { this.owner = owner; }
        // Items may be added and cleared from any thread: the list box's own thread does it.
        public void Add(DuiLabel item) { OnOwnerThread(() => owner.Controls.Add(item)); }
        public void Clear() { OnOwnerThread(owner.Controls.Clear); }
        private void OnOwnerThread(Action action)
        {
            if (owner.InvokeRequired) owner.Invoke(action); else action();
        }
        public IEnumerator GetEnumerator() { return owner.Controls.GetEnumerator(); }
    }

    public class DSkinListItemTemplate { }

    public class DSkinContextMenuStrip : ContextMenuStrip
    {
        public Color Arrow { get; set; }
        public Color Back { get; set; }
        public Color Base { get; set; }
        public Color DropDownImageSeparator { get; set; }
        public Color Fore { get; set; }
        public Color HoverFore { get; set; }
        public Color ItemBorder { get; set; }
        public Color ItemHover { get; set; }
        public Color ItemPressed { get; set; }
        public Color ItemSplitter { get; set; }
        public Color TitleColor { get; set; }
        public int BackRadius { get; set; }
        public int ItemRadius { get; set; }
        public int TitleRadius { get; set; }
        public bool ItemAnamorphosis { get; set; }
        public bool ItemBorderShow { get; set; }
        public bool SkinAllColor { get; set; }
        public bool TitleAnamorphosis { get; set; }
        public RoundStyle ItemRadiusStyle { get; set; }
        public RoundStyle RadiusStyle { get; set; }
        public RoundStyle TitleRadiusStyle { get; set; }
    }

    public class DSkinPen : Component
    {
        public DSkinPen(IContainer container) { container.Add(this); }
        public float[] CompoundArray { get; set; }
        public float[] DashPattern { get; set; }
        public LineCap EndCap { get; set; }
    }
}

namespace DSkin.DirectUI
{
    public class DuiMouseEventArgs : EventArgs { }

    /// <summary>A text item of a DSkinListBox; a click raises MouseClick.</summary>
    public class DuiLabel : Label
    {
        public new bool CanFocus { get; set; }
        public bool DesignModeCanResize { get; set; }
        public bool IsMoveParentPaint { get; set; }
        public Color EffectColor { get; set; }
        public Padding TextInnerPadding { get; set; }
        public new event EventHandler<DuiMouseEventArgs> MouseClick;

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            MouseClick?.Invoke(this, new DuiMouseEventArgs());
        }
    }

    public class DuiCheckBox : DSkin.Controls.DSkinCheckBox
    {
        public DuiCheckBox() { AutoSize = true; }
        public bool DesignModeCanResize { get; set; }
    }
}
