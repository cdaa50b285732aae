/*
 * A fixed-size dialog offers two buttons, and a click stores 1 or 2 in the public type field and
 * closes the form. Hovering a button rewrites the red number label inside the image panel and
 * recenters it. The panel's images load from the form's resources. Callers read type after the
 * form closes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Common;
using DSkin.Forms;

namespace QuavaZa
{
	/// <summary>
	/// Group invite dialog; type reports the choice: 0 closed, 1 join, 2 community.
	/// </summary>
	public class JoinQQGroup : DSkinForm
	{
		public JoinQQGroup()
		{
			
			type = 0;
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		
		#region Windows 窗体设计器生成的代码
		
		/// <summary>
		/// Windows 窗体设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = null;
			ComponentResourceManager resources = new ComponentResourceManager(typeof(JoinQQGroup));
			this.lab0 = new DSkin.Controls.DSkinLabel();
			this.btnJoin = new DSkin.Controls.DSkinButton();
			this.btnConmuity = new DSkin.Controls.DSkinButton();
			this.panel1 = new DSkin.Controls.DSkinPanel();
			this.lab2 = new DSkin.Controls.DSkinLabel();
			this.lab1 = new DSkin.Controls.DSkinLabel();
			this.panel1.SuspendLayout();
			base.SuspendLayout();
			this.lab0.Font = new global::System.Drawing.Font("宋体", 9f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.lab0.Location = new global::System.Drawing.Point(7, 7);
			this.lab0.Name = "lab0";
			this.lab0.Size = new global::System.Drawing.Size(71, 18);
			this.lab0.TabIndex = 0;
			this.lab0.Text = "加入QQ群";
			this.btnJoin.AdaptImage = true;
			this.btnJoin.BaseColor = global::System.Drawing.Color.Red;
			this.btnJoin.ButtonBorderColor = global::System.Drawing.Color.Red;
			this.btnJoin.ButtonBorderWidth = 0;
			this.btnJoin.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.btnJoin.DialogResult = global::System.Windows.Forms.DialogResult.None;
			this.btnJoin.Font = new global::System.Drawing.Font("宋体", 10f);
			this.btnJoin.ForeColor = global::System.Drawing.Color.White;
			this.btnJoin.HoverColor = global::System.Drawing.Color.Empty;
			this.btnJoin.HoverImage = null;
			this.btnJoin.IsPureColor = false;
			this.btnJoin.Location = new global::System.Drawing.Point(46, 45);
			this.btnJoin.Name = "btnJoin";
			this.btnJoin.NormalImage = null;
			this.btnJoin.PressColor = global::System.Drawing.Color.Empty;
			this.btnJoin.PressedImage = null;
			this.btnJoin.Radius = 0;
			this.btnJoin.ShowButtonBorder = true;
			this.btnJoin.Size = new global::System.Drawing.Size(80, 28);
			this.btnJoin.TabIndex = 1;
			this.btnJoin.Text = "立即加入";
			this.btnJoin.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
			this.btnJoin.TextPadding = 0;
			this.btnJoin.Click += new global::System.EventHandler(this.btnJoin_Click);
			this.btnJoin.MouseEnter += new global::System.EventHandler(this.btnJoin_MouseEnter);
			this.btnConmuity.AdaptImage = true;
			this.btnConmuity.BaseColor = global::System.Drawing.Color.Blue;
			this.btnConmuity.ButtonBorderColor = global::System.Drawing.Color.Blue;
			this.btnConmuity.ButtonBorderWidth = 0;
			this.btnConmuity.DialogResult = global::System.Windows.Forms.DialogResult.None;
			this.btnConmuity.Font = new global::System.Drawing.Font("宋体", 10f);
			this.btnConmuity.ForeColor = global::System.Drawing.Color.Black;
			this.btnConmuity.HoverColor = global::System.Drawing.Color.Empty;
			this.btnConmuity.HoverImage = null;
			this.btnConmuity.IsPureColor = false;
			this.btnConmuity.Location = new global::System.Drawing.Point(163, 45);
			this.btnConmuity.Name = "btnConmuity";
			this.btnConmuity.NormalImage = null;
			this.btnConmuity.PressColor = global::System.Drawing.Color.Empty;
			this.btnConmuity.PressedImage = null;
			this.btnConmuity.Radius = 0;
			this.btnConmuity.ShowButtonBorder = true;
			this.btnConmuity.Size = new global::System.Drawing.Size(76, 28);
			this.btnConmuity.TabIndex = 2;
			this.btnConmuity.Text = "进入社区";
			this.btnConmuity.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
			this.btnConmuity.TextPadding = 0;
			this.btnConmuity.Click += new global::System.EventHandler(this.btnConmuity_Click);
			this.btnConmuity.MouseEnter += new global::System.EventHandler(this.btnConmuity_MouseEnter);
			this.panel1.BackColor = global::System.Drawing.Color.Transparent;
			this.panel1.BackgroundImage = ((global::System.Drawing.Image)(resources.GetObject("qGroup.png")));
			this.panel1.Controls.Add(this.lab1);
			this.panel1.Controls.Add(this.lab2);
			this.panel1.Location = new global::System.Drawing.Point(7, 95);
			this.panel1.Name = "dPanel4";
			this.panel1.RightBottom = ((global::System.Drawing.Image)(resources.GetObject("sq.png")));
			this.panel1.Size = new global::System.Drawing.Size(274, 129);
			this.panel1.TabIndex = 3;
			this.panel1.Text = "panel1";
			this.lab2.Font = new global::System.Drawing.Font("宋体", 9.75f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 134);
			this.lab2.ForeColor = global::System.Drawing.Color.Red;
			this.lab2.Location = new global::System.Drawing.Point(103, 6);
			this.lab2.Name = "lab2";
			this.lab2.Size = new global::System.Drawing.Size(58, 19);
			this.lab2.TabIndex = 4;
			this.lab2.Text = "4137192";
			this.lab1.Font = new global::System.Drawing.Font("宋体", 9f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 134);
			this.lab1.Location = new global::System.Drawing.Point(103, 33);
			this.lab1.Name = "lab1";
			this.lab1.Size = new global::System.Drawing.Size(63, 18);
			this.lab1.TabIndex = 5;
			this.lab1.Text = "121GP总群";
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = global::System.Drawing.SystemColors.Control;
			this.CanResize = false;
			base.ClientSize = new global::System.Drawing.Size(288, 231);
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.btnConmuity);
			base.Controls.Add(this.btnJoin);
			base.Controls.Add(this.lab0);
			this.DoubleClickMaximized = false;
			base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "JoinQQGroup";
			this.Text = "";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		#endregion
		
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		void btnJoin_Click(object sender, EventArgs e)
		{
			// Set before Close so the caller sees it once the form is closed.
			this.type = 1;
			this.Close();
		}
		
		void btnConmuity_Click(object sender, EventArgs e)
		{
			this.type = 2;
			this.Close();
		}
		
		/// <summary>
		/// Hovering a button swaps the shown number, then recenters it.
		/// </summary>
		void btnJoin_MouseEnter(object sender, EventArgs e)
		{
			// This matches the designer's starting text, so hovering this button restores it after
			// the other button changed it.
			this.lab2.Text = "4137192";
			resetLab();
		}
		
		void btnConmuity_MouseEnter(object sender, EventArgs e)
		{
			this.lab2.Text = "211936103";
			resetLab();
		}
		
		/// <summary>
		/// Centers the number label lab2 on the form width even though it sits inside panel1.
		/// </summary>
		void resetLab(){
			// Left is measured inside panel1, which sits 7 pixels in, so the label lands slightly
			// right of true center: a 300-wide form and 58-wide label give Left 121.
			this.lab2.Left = (this.Size.Width - this.lab2.Size.Width)/2;
		}
		
		private DSkin.Controls.DSkinLabel lab0;
		private DSkin.Controls.DSkinButton btnJoin;
		private DSkin.Controls.DSkinButton btnConmuity;
		private DSkin.Controls.DSkinPanel panel1;
		private DSkin.Controls.DSkinLabel lab1;
		private DSkin.Controls.DSkinLabel lab2;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Stays 0 if the form closes without a button click.
		/// </summary>
		public int type;
	}
}
