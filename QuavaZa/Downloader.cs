/*
 * Defines a fixed-size, non-maximizable skinned window with a shadow and the title "download",
 * whose background image is taken from Home.Access when it is constructed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DSkin.Forms;

namespace QuavaZa
{
	public class Downloader : DSkinForm
	{
		public Downloader()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// This reads the image once, so a later change to Home.Access's background is not
			// followed by this window.
			this.BackgroundImage = Home.Access.BackgroundImage;
		}
		
		#region Windows 窗体设计器生成的代码
		
		/// <summary>
		/// Windows 窗体设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		void InitializeComponent()
		{
			this.components = null;
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Downloader));
			base.SuspendLayout();
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new global::System.Drawing.Size(976, 455);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			base.MaximizeBox = false;
			base.Name = "Downloader";
			this.ShowShadow = true;
			this.Text = "download";
			this.Load += new global::System.EventHandler(this.Downloader_Load);
			base.ResumeLayout(false);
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
		void Downloader_Load(object sender, EventArgs e)
		{
			
		}
		private System.ComponentModel.IContainer components;
	}
}
