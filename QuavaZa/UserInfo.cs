/*
 * Defines a skinned UserInfo window with a 656 by 350 client area, an icon loaded from its
 * resources, and no controls or event handlers.
 */
using System.Windows.Forms;
using System.ComponentModel;
using DSkin.Forms;

namespace QuavaZa
{
	public class UserInfo : DSkinForm
	{
		public UserInfo()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent leaves components null, so this check skips disposing it.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows 窗体设计器生成的代码
		
		/// <summary>
		/// Windows 窗体设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		void InitializeComponent()
		{
			this.components = null;
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UserInfo));
			base.SuspendLayout();
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new global::System.Drawing.Size(656, 350);
			base.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			base.Name = "UserInfo";
			this.Text = "UserInfo";
			base.ResumeLayout(false);
		}
		#endregion
		private System.ComponentModel.IContainer components;
	}
}
