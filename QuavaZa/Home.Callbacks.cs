/*
 * Holds the callbacks that copy loaded data into the Home form's controls. Request classes carry
 * an ID or value plus the Home form, and state classes pair fetched video or season data with such
 * a request. Each filler method finds the tab that matches the request's ID, fills the header
 * fields and then adds list items. Other helpers set the background, status, user and notice
 * labels, and one checks file versions and runs the installer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Common;
using DSkin.Controls;
using DSkin.Forms;
using Mode;
using sUAsxPAtnJZZO0xXWK;
namespace QuavaZa
{
	public partial class Home : DSkinForm
	{
		/// <summary>
		/// Loads a new Image from the configured path each time it is called; Image.FromFile keeps
		/// the file open while the image is in use.
		/// </summary>
		private void LoadBackgroundImage()
		{
			base.BackgroundImage = Image.FromFile(PubliConfig.BgImagePath);
		}

		private void RefreshBackgroundImage()
		{
			base.BackgroundImage = Image.FromFile(PubliConfig.BgImagePath);
		}

		/// <summary>
		/// Identifies which tab FillVideoTab fills: FindVideoTab is looked up by Av on Host.
		/// </summary>
		private sealed class VideoLoadRequest {
			public int Av;
			public Home Host;
		}

		private sealed class VideoLoadState {
			public BilibiliVideo VideoInfo;
			public Home.VideoLoadRequest Context;

			/// <summary>
			/// Fills the header first, so the title and description appear even when DownLoadData
			/// turns out null. Titles longer than 7 characters are cut to the first 7 plus "...".
			/// Any exception, including from the helper calls, ends up in one message box.
			/// </summary>
			internal void FillVideoTab() {
				try {
					DSkinTabPage dskinTabPage = Context.Host.FindVideoTab(Context.Av);
					dskinTabPage.Tag = VideoInfo;
					dskinTabPage.Text = VideoInfo.Title.Length > 7 ? (VideoInfo.Title.Substring(0, 7) + "...") : VideoInfo.Title;
					Context.Host.SetControlValue(dskinTabPage, "视频名", VideoInfo.Title, "Main");
					Context.Host.SetControlValue(dskinTabPage, "p1", null, "Line");
					Context.Host.SetControlValue(dskinTabPage, "简介", VideoInfo.Description, "Main");
					Context.Host.SetControlValue(dskinTabPage, "分类", string.Format("{0}->{1}", VideoInfo.Sort, VideoInfo.SubSort), "Main");
					Context.Host.SetControlValue(dskinTabPage, "UP", string.Format("{0}({1} {2})", VideoInfo.Up, Language.GetMsg("UPLoaDDateTime"), NewC.GetTime(VideoInfo.BilibiliTime.ToString()).ToString("yyyy年MM月dd日 HH时mm分ss秒")), "Main");
					Context.Host.SetControlValue(dskinTabPage, "p2", null, "Line");
					Context.Host.Tab_Main.Invalidate();
					if (VideoInfo.DownLoadData == null) {
						Context.Host.ShowMessageBox(Language.GetMsg("GetDownInfoError"), Language.GetMsg("InfoText"), true);
						return;
					}
					// Lists of up to 500000 parts get one panel each. Longer lists add panels for
					// the first 50, then one message item for the 51st, and stop. For example,
					// 500001 parts give 50 panels and 1 message item.
					if (VideoInfo.DownLoadData.Count <= 500000) {
						foreach (BilibiliPInfo item in VideoInfo.DownLoadData) {
							Context.Host.AddPanelItem(dskinTabPage, item, item.PName, false);
						}
					} else {
						int num = 0;
						foreach (BilibiliPInfo item in VideoInfo.DownLoadData) {
							if (++num > 50) {
								Context.Host.AddMessageItem(dskinTabPage, item, item.PName);
								return;
							}
							Context.Host.AddPanelItem(dskinTabPage, item, item.PName, false);
						}
					}
				} catch (Exception ex) {
					Context.Host.ShowMessageBox(ex.Message, Language.GetMsg("DownDramaFiled"), true);
				}
			}
		}

		private sealed class AnimeLoadRequest {
			public int AnimeID;
			public Home Host;
		}

		private sealed class AnimeLoadState {
			public BilibiliSP SPInfo;
			public Home.AnimeLoadRequest Context;

			/// <summary>
			/// Stamps each episode dictionary with the season ID, so the shared dictionaries are
			/// changed in place. Every episode goes into the list stored under "ISSP".
			/// </summary>
			internal void FillSeasonTab() {
				try {
					DSkinTabPage dskinTabPage = Context.Host.FindVideoTab(Context.AnimeID);
					dskinTabPage.Tag = SPInfo;
					dskinTabPage.Text = SPInfo.Title.Length > 7 ? (SPInfo.Title.Substring(0, 7) + "...") : SPInfo.Title;
					Context.Host.SetControlValue(dskinTabPage, "视频名", SPInfo.Title, "Main");
					Context.Host.SetControlValue(dskinTabPage, "p1", null, "Line");
					Context.Host.SetControlValue(dskinTabPage, "简介", SPInfo.Description, "Main");
					Context.Host.SetControlValue(dskinTabPage, "分类", "影视", "Main");
					Context.Host.SetControlValue(dskinTabPage, "UP", string.Format("首映:{0}   {1}", SPInfo.CreateTime, (SPInfo.IsFinish == 1) ? "已完结" : string.Format("更新时间:{0}", SPInfo.Weekday)), "Main");
					Context.Host.SetControlValue(dskinTabPage, "p2", null, "Line");
					Context.Host.Tab_Main.Invalidate();
					int num = 0;
					List<object> list = new List<object>();
					foreach (Dictionary<string, object> epInfo in SPInfo.Episodes) {
						epInfo["AnimeID"] = Context.AnimeID;
						list.Add(epInfo);
						// The post-increment check lets old num values 0 through 370 through, so
						// only the first 371 episodes get panels. Later episodes are only added to
						// the list. A missing "EPID" or "Title" key throws and is reported by the
						// catch.
						if (num++ > 370) continue;
						Context.Host.AddPanelItem(dskinTabPage, epInfo, string.Format("EP:{0}:{1}", epInfo["EPID"].ToString(), epInfo["Title"].ToString()), false);
					}
					Context.Host.SetControlValue(dskinTabPage, "ISSP", list, "SP");
				} catch (Exception ex) {
					Context.Host.ShowMessageBox(ex.Message, Language.GetMsg("DownDramaFiled"), true);
				}
			}
		}

		private sealed class CoverLoadRequest {
			public DSkinTabPage Tab;
			public string FilePath;
			public Home Host;

			/// <summary>
			/// Any failure here is swallowed without feedback.
			/// </summary>
			internal void AppendFileEntry() {
				try {
					Host.SetControlValue(Tab, StringResolver.GetString(15660), FilePath, StringResolver.GetString(6366));
				} catch {
				}
			}
		}

		private sealed class UpdateChecker {
			public Dictionary<string, object> Dic;
			public bool UseUpdate;
			public WebClient WebC;

			/// <summary>
			/// Dic maps file names relative to the startup folder to minimum versions. A missing
			/// file or a lower version sets UseUpdate. The flag is never set back to false, so its
			/// starting value counts. A non-numeric version makes Convert.ToInt32 throw, and
			/// nothing here catches it.
			/// </summary>
			internal void CheckForUpdates() {
				foreach (KeyValuePair<string, object> item in Dic) {
					string text = Application.StartupPath + "\\" + item.Key;
					FileInfo fileInfo = new FileInfo(text);
					if (!fileInfo.Exists) {
						UseUpdate = true;
					}
					if (NewC.GetVer(text) < Convert.ToInt32(item.Value)) {
						UseUpdate = true;
					}
				}
			}

			/// <summary>
			/// The downloaded text is appended to the prompt, and a DownloadString failure is not
			/// caught. An installer already on disk is reused without downloading it again. A
			/// failed download deletes any partial file and returns. After a successful start, the
			/// process exits with code 0.
			/// </summary>
			internal void PromptAndDownloadUpdate() {
				string text = Application.StartupPath + "\\QuavaZaWindowsFormsOnlineInstall.exe";
				string str = WebC.DownloadString(PubliConfig.AutoUpInfo);
				if (MessageBox.Show(Language.GetMsg("UpDate") + str, Language.GetMsg("UpDateFindTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
					if (!File.Exists(text)) {
						MessageBox.Show(Language.GetMsg("UpdataTips"), Language.GetMsg("XinxiText"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
						try {
							new WebClient().DownloadFile(PubliConfig.AutoUpDownUrl, text);
						} catch {
							MessageBox.Show(Language.GetMsg("UpdataErrorTips"), Language.GetMsg("XinxiText"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
							if (File.Exists(text)) {
								File.Delete(text);
							}
							return;
						}
					}
					Process.Start(text);
					Environment.Exit(0);
				}
			}
		}

		private sealed class FfmpegCheckContext {
			public string Msg;
			public Home Host;

			internal void ApplyStatusMessage() {
				Host.ffmpegStatusLabel.Text = Msg;
			}
		}

		private sealed class UserInfoContext {
			public BilibiliUserInfo UInfo;
			public Home Host;

			internal void UpdateUserInfo() {
				// Only the exact literal name triggers the logged-out texts. Both branches then
				// call LayoutControls.
				if (UInfo.uName == "未登录") {
					Host.userNameLabel.Text = Language.GetMsg("LoadBSLogin");
					Host.loginLabel.Text = Language.GetMsg("AppZorllBili");
				} else {
					Host.userNameLabel.Text = UInfo.uName;
					Host.loginLabel.Text = Language.GetMsg("Welcome");
				}
				Host.LayoutControls();
			}
		}

		private sealed class NewsItemContext {
			public string Title;
			public string Msg;
			public Color C;
			public Home Host;

			internal void ApplyNoticeLabel() {
				Host.noticeLinkLabel.Text = Title;
				Host.noticeLinkLabel.Tag = Msg;
				Host.noticeLinkLabel.ForeColor = C;
				// Right-aligns the label with a 6-pixel margin from the form's outer width. For
				// example, a width of 800 and a label width of 120 give Left = 674.
				Host.noticeLinkLabel.Left = Host.Width - Host.noticeLinkLabel.Width - 6;
			}
		}

		/// <summary>
		/// Parameterless delegate type for refresh methods with no arguments.
		/// </summary>
		private delegate void RefreshCallback();
	}
}
