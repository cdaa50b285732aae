/*
 * Calls the program's start-up services one at a time on the test thread: the update check, helper
 * program downloads, news lines, the fetched and custom backgrounds, and the launcher's Main and
 * crash handler, reached by reflection. Bare gives the window a handle without its start-up, so
 * these calls are not raced by start-up workers. The news test is the exception and uses the full
 * HomeTests.Open. Site values changed through Site.Set are put back in finally, since the other
 * classes of the collection share the site.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;
using DSkin.Controls;
using Xunit;

namespace QuavaZa.Tests
{
    /// <summary>The program's own services at start-up, its command line and its crash handler.</summary>
    [Collection("site")]
    public class ProgramTests
    {
        private readonly Site site;
        public ProgramTests(Site site) { this.site = site; }

        /// <summary>
        /// Stamp file written by the update check after it prompts; while it holds a recent time,
        /// the check does not prompt again.
        /// </summary>
        private static readonly string Stamp = Application.StartupPath + "/dlaskdowndate";

        /// <summary>
        /// The main window with its handle but without its start-up, whose workers would race the
        /// test's; the test calls the workers on its own thread, where their Invoke runs at once.
        /// </summary>
        private static Home Bare()
        {
            var home = new Home();
            // Reading Handle creates the window handle that Invoke needs, without showing the
            // form.
            Assert.NotEqual(IntPtr.Zero, home.Handle);
            return home;
        }

        [Fact]
        public void Update_check_prompts_only_for_a_newer_version_and_then_holds_off()
        {
            string listed = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
            // The test assembly is copied into the start-up folder under its own name so the
            // update list can name a file whose version NewC.GetVer reads.
            File.Copy(Assembly.GetExecutingAssembly().Location, Path.Combine(Application.StartupPath, listed), true);
            int version = NewC.GetVer(Path.Combine(Application.StartupPath, listed));
            using (var home = Bare())
            {
                try
                {
                    // Update checks of windows opened before start 5 s after them and find the stamp.
                    Ui.Pump(() => false, 6);
                    // With the stamp gone, a listed version equal to the file's own must neither
                    // prompt nor write a stamp.
                    File.Delete(Stamp);
                    string asked = null;
                    Ui.Answer(DialogResult.No, form => asked = form.Text);
                    Site.Set("program.update.files", $"{{\"{listed}\": {version}}}");
                    Ui.Call(home, "CheckForUpdate");
                    Assert.Null(asked);
                    Assert.False(File.Exists(Stamp));

                    // A listed version one above the file's prompts with UpDateFindTitle;
                    // answering No keeps the window and writes the stamp.
                    Site.Set("program.update.files", $"{{\"{listed}\": {version + 1}}}");
                    Ui.Call(home, "CheckForUpdate");
                    Assert.Equal(Language.GetMsg("UpDateFindTitle"), asked);
                    Assert.False(home.IsDisposed);
                    Assert.True(File.Exists(Stamp));

                    asked = null;
                    Ui.Answer(DialogResult.No, form => asked = form.Text);
                    // A third check right after finds the fresh stamp and does not prompt.
                    Ui.Call(home, "CheckForUpdate");
                    Assert.Null(asked);
                }
                finally
                {
                    // Restores the site's default list and a current stamp so checks by later
                    // windows do not prompt.
                    Site.Set("program.update.files", "{\"QuavaZa.exe\": 10}");
                    File.WriteAllText(Stamp, NewC.ConvertDateTimeInt(DateTime.Now).ToString());
                }
            }
        }

        [Fact]
        public void Missing_helper_programs_are_fetched()
        {
            using (var home = Bare())
            {
                File.Delete(PubliConfig.CurlSSLPath);
                // With the SSL curl file deleted, CheckExternalTools fetches it again, and its
                // upper-cased MD5 must equal the expected one.
                Ui.Call(home, "CheckExternalTools");
                Assert.Equal(PubliConfig.CurlSSLMd5, NewC.GetMD5HashFromFile(PubliConfig.CurlSSLPath).ToUpper());

                File.Delete(PubliConfig.FFMPEGFilePath);
                Ui.Call(home, "DownloadFfmpeg");
                Assert.True(NewC.FfmpegIsReady());

                // Without curl the file comes over HTTP, whole, after a try that left a part.
                File.Delete(PubliConfig.CurlPath);
                File.WriteAllText(PubliConfig.CurlPath + ".tmp", "part of an earlier try");
                string said = null;
                // No box may appear during the fetch; the answer is stopped in finally so it
                // cannot answer a later dialog.
                var answer = Ui.Answer(DialogResult.OK, form => said = form.Text);
                try
                {
                    Ui.Call(home, "CheckExternalTools");
                    Assert.Null(said);
                    Assert.Equal(PubliConfig.CurlMd5, NewC.GetMD5HashFromFile(PubliConfig.CurlPath).ToUpper());
                }
                finally
                {
                    answer.Stop();
                    // The system curl is copied back into place for later tests.
                    File.Copy("/usr/bin/curl", PubliConfig.CurlPath, true);
                }
            }
        }

        [Fact]
        public void News_lines_show_in_turn_and_a_message_line_opens_a_box()
        {
            using (var home = HomeTests.Open())
            {
                var notice = Ui.Get<DSkinLabel>(home, "noticeLinkLabel");
                Assert.True(Ui.Pump(() => notice.Text == "Welcome"));
                string said = null;
                Ui.Answer(DialogResult.OK, form => said = form.Text);
                // Clicking the link while the Welcome line shows opens a box titled with base78.
                Ui.Call(home, "OnLinkClicked", null, EventArgs.Empty);
                Assert.Equal(Language.GetMsg("base78"), said);
                // The lines change in turn to Notice, whose Tag holds the video link it opens.
                Assert.True(Ui.Pump(() => notice.Text == "Notice"));
                Assert.Equal("http://www.bilibili.com/video/av1001", notice.Tag);
            }
        }

        [Fact]
        public void Background_is_fetched_once_per_tag()
        {
            using (var home = Bare())
            {
                File.Delete(PubliConfig.BgConfigPath);
                Ui.Call(home, "LoadBackground");
                // Without the tag file the background is fetched and tag 1 is saved. With the same
                // tag, a second call leaves the image alone, shown by the kept text.
                Assert.Equal("1", File.ReadAllText(PubliConfig.BgConfigPath));
                File.WriteAllText(PubliConfig.BgImagePath, "kept");
                Ui.Call(home, "LoadBackground");
                Assert.Equal("kept", File.ReadAllText(PubliConfig.BgImagePath));
                Site.Set("program.background.tag", "\"2\"");
                try
                {
                    // The new tag 2 makes it fetch again, overwriting the image and saving the
                    // tag.
                    Ui.Call(home, "LoadBackground");
                    Assert.Equal("2", File.ReadAllText(PubliConfig.BgConfigPath));
                    Assert.NotEqual("kept", File.ReadAllText(PubliConfig.BgImagePath));
                }
                finally
                {
                    Site.Set("program.background.tag", "\"1\"");
                }
            }
        }

        [Fact]
        public void Custom_background_is_darkened_and_goes_when_reset()
        {
            using (var home = Bare())
            {
                string source = Path.Combine(Site.Root, "stubs", "site", "media", "bg1.jpg");
                // The open dialog is answered by putting the source path into the last ComboBox of
                // exactly that type, excluding subclasses, and pressing Open.
                Ui.Answer(b => b.Text == "Open", form => form.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).Last().Text = source);
                Ui.Call(home, "SetCustomBackground", null, EventArgs.Empty);
                using (var chosen = new System.Drawing.Bitmap(source))
                using (var saved = new System.Drawing.Bitmap(PubliConfig.DIYBgPath))
                    Assert.Equal(chosen.GetPixel(80, 50).G / 2, saved.GetPixel(80, 50).G);
                Ui.Call(home, "ResetBackground", null, EventArgs.Empty);
                // Resetting removes the saved custom background file.
                Assert.False(File.Exists(PubliConfig.DIYBgPath));
            }
        }

        private static void Main(params string[] args)
        {
            // Invokes the launcher's private static Main with the given strings as its command
            // line.
            typeof(Home).Assembly.GetType("Launcher.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        [Fact]
        public void Command_line_converts_the_file_to_mp4()
        {
            string dir = Site.NewDir();
            File.Copy(Path.Combine(Site.Root, "stubs", "site", "media", "2002.flv"), dir + "clip.flv");
            // A path to a file that does not exist produces no mp4.
            Main(dir + "missing.flv");
            Assert.False(File.Exists(dir + "missing.mp4"));
            Main(dir + "clip.flv");
            // The mp4 must appear beside the source under the same name and exceed 1000 bytes
            // within a limit of 20.
            Assert.True(Ui.Pump(() => File.Exists(dir + "clip.mp4") && new FileInfo(dir + "clip.mp4").Length > 1000, 20));
        }

        [Fact]
        public void Crash_handler_shows_the_message()
        {
            string said = null;
            // The message box draws its text; Mono keeps it in the form's field msgbox_text.
            Ui.Answer(DialogResult.OK, form => said = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
            var handler = typeof(Home).Assembly.GetType("Launcher.Program").GetMethod("OnThreadException", BindingFlags.NonPublic | BindingFlags.Static);
            // OnThreadException is called directly with a null sender; the message boom must end
            // the text the box shows.
            handler.Invoke(null, new object[] { null, new ThreadExceptionEventArgs(new Exception("boom")) });
            Assert.Equal("程序运行出错！ 错误信息：boom", said);
        }
    }
}
