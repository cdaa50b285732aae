/*
 * A fixed-size, always-on-top prompt asks whether to exit, and its two buttons store the choice in
 * the public type field and close the form. On load, the label and button texts are replaced with
 * Language.GetMsg lookups and the title is centered. Resize and ResizeEnd share one handler that
 * undoes maximizing. Callers show the form and then read type: -1 for quit, 1 for minimize, 0 for
 * any other close.
 */
using System;
using System.Windows.Forms;
using Common;
using DSkin.Forms;

namespace QuavaZa
{
	/// <summary>
	/// Close prompt; callers read the public type field after it closes to learn the choice.
	/// </summary>
	public class CloseMessage : DSkinForm
	{
		public CloseMessage()
		{
			
			// Stays 0 when the window is closed by any route other than the two buttons.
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
			this.lab1 = new DSkin.Controls.DSkinLabel();
			this.title = new DSkin.Controls.DSkinLabel();
			this.btnQuit = new DSkin.Controls.DSkinButton();
			this.btnMin = new DSkin.Controls.DSkinButton();
			base.SuspendLayout();
			this.lab1.Font = new global::System.Drawing.Font("宋体", 9f);
			this.lab1.Location = new global::System.Drawing.Point(7, 7);
			this.lab1.Name = "lab1";
			this.lab1.Size = new global::System.Drawing.Size(54, 18);
			this.lab1.TabIndex = 1;
			this.lab1.Text = "提示";
			this.title.Font = new global::System.Drawing.Font("宋体", 9f);
			this.title.Location = new global::System.Drawing.Point(76, 41);
			this.title.Name = "title";
			this.title.Size = new global::System.Drawing.Size(135, 18);
			this.title.TabIndex = 2;
			this.title.Text = "是否关闭本程序";
			this.btnQuit.AdaptImage = true;
			this.btnQuit.BaseColor = global::System.Drawing.Color.Red;
			this.btnQuit.ButtonBorderColor = global::System.Drawing.Color.Red;
			this.btnQuit.ButtonBorderWidth = 1;
			this.btnQuit.DialogResult = global::System.Windows.Forms.DialogResult.None;
			this.btnQuit.EffectValue = 0;
			this.btnQuit.Font = new global::System.Drawing.Font("宋体", 10f);
			this.btnQuit.ForeColor = global::System.Drawing.Color.White;
			this.btnQuit.HoverColor = global::System.Drawing.Color.Empty;
			this.btnQuit.HoverImage = null;
			this.btnQuit.IsPureColor = true;
			this.btnQuit.Location = new global::System.Drawing.Point(213, 81);
			this.btnQuit.Name = "btnQuit";
			this.btnQuit.NormalImage = null;
			this.btnQuit.PressColor = global::System.Drawing.Color.Empty;
			this.btnQuit.PressedImage = null;
			this.btnQuit.Radius = 0;
			this.btnQuit.ShowButtonBorder = true;
			this.btnQuit.Size = new global::System.Drawing.Size(72, 27);
			this.btnQuit.TabIndex = 6;
			this.btnQuit.Text = "退出";
			this.btnQuit.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
			this.btnQuit.TextPadding = 0;
			this.btnQuit.Click += new global::System.EventHandler(this.btnQuit_Click);
			this.btnMin.AdaptImage = true;
			this.btnMin.BaseColor = global::System.Drawing.Color.FromArgb(14, 150, 255);
			this.btnMin.ButtonBorderColor = global::System.Drawing.Color.FromArgb(14, 150, 255);
			this.btnMin.ButtonBorderWidth = 1;
			this.btnMin.DialogResult = global::System.Windows.Forms.DialogResult.None;
			this.btnMin.EffectValue = 0;
			this.btnMin.Font = new global::System.Drawing.Font("宋体", 10f);
			this.btnMin.ForeColor = global::System.Drawing.Color.White;
			this.btnMin.HoverColor = global::System.Drawing.Color.Empty;
			this.btnMin.HoverImage = null;
			this.btnMin.IsPureColor = true;
			this.btnMin.Location = new global::System.Drawing.Point(135, 81);
			this.btnMin.Name = "btnMin";
			this.btnMin.NormalImage = null;
			this.btnMin.PressColor = global::System.Drawing.Color.Empty;
			this.btnMin.PressedImage = null;
			this.btnMin.Radius = 0;
			this.btnMin.ShowButtonBorder = true;
			this.btnMin.Size = new global::System.Drawing.Size(72, 27);
			this.btnMin.TabIndex = 6;
			this.btnMin.Text = "最小化";
			this.btnMin.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
			this.btnMin.TextPadding = 0;
			this.btnMin.Click += new global::System.EventHandler(this.btnMin_Click);
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.CanResize = false;
			base.ClientSize = new global::System.Drawing.Size(292, 115);
			base.Controls.Add(this.btnMin);
			base.Controls.Add(this.btnQuit);
			base.Controls.Add(this.title);
			base.Controls.Add(this.lab1);
			this.DoubleClickMaximized = false;
			this.EnableAnimation = false;
			base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "CloseMessage";
			this.Text = "";
			base.TopMost = true;
			this.Load += new global::System.EventHandler(this.CloseMessage_Load);
			this.ResizeEnd += new global::System.EventHandler(this.CloseMessage_ResizeEnd);
			this.Resize += new global::System.EventHandler(this.CloseMessage_ResizeEnd);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// The inner check guards the components container, which InitializeComponent leaves null;
		/// base.Dispose runs whichever way disposing goes.
		/// </summary>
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

		/// <summary>
		/// Also wired to Resize, so any maximize is reverted at once and the dialog keeps its fixed
		/// size.
		/// </summary>
		private void CloseMessage_ResizeEnd(object sender, EventArgs e)
		{
			if(base.WindowState == FormWindowState.Maximized){
				base.WindowState = FormWindowState.Normal;
			}
		}
		
		/// <summary>
		/// Texts are replaced from Language here, so the designer strings only show until load.
		/// </summary>
		private void CloseMessage_Load(object sender, EventArgs e)
		{
			this.lab1.Text = Language.GetMsg("警告");
			this.title.Text = Language.GetMsg("是否退出程序");
			this.btnMin.Text = Language.GetMsg("最小化");
			this.btnQuit.Text = Language.GetMsg("退出");
			// Centers the title across the form width.
			this.title.Left = (base.Width - this.title.Width)/2;
		}
		
		/// <summary>Quit: reports -1.</summary>
		private void btnQuit_Click(object sender, EventArgs e)
		{
			// The value is stored before Close so it is already set when the caller reads it after
			// the form closes.
			this.type = -1;
			this.Close();
		}
		
		/// <summary>Minimise: reports 1.</summary>
		private void btnMin_Click(object sender, EventArgs e)
		{
			this.type = 1;
			this.Close();
		}
		
		private DSkin.Controls.DSkinLabel lab1;
		private DSkin.Controls.DSkinLabel title;
		private DSkin.Controls.DSkinButton btnQuit;
		private DSkin.Controls.DSkinButton btnMin;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Read by the caller only after the form closes; the buttons and constructor are the only
		/// writers shown.
		/// </summary>
		public int type;
	}
}
