/*
 * Drives the Login form and the Dal.bi login and user classes against the test site. It covers
 * password sign-in with a captcha and QR sign-in, where the test moves the state by setting the
 * site's passport.qr entry for the current key. It also covers an expired QR code and a cookie
 * file that cannot be read. OpenLogin first clears the saved cookie so no test starts signed in,
 * then waits for the captcha image.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Common;
using DSkin.Controls;
using Xunit;

namespace QuavaZa.Tests
{
    /// <summary>Sign-in with a password and captcha or a QR code, the user shown, and sign-out.</summary>
    [Collection("site")]
    public class LoginTests
    {
        private readonly Site site;
        public LoginTests(Site site) { this.site = site; }

        private static Login OpenLogin()
        {
            PubliConfig.BilibiliCookie = "";
            File.Delete(PubliConfig.BilibiliCookieFilePath);
            var form = new Login();
            form.Show();
            Assert.True(Ui.Pump(() => Ui.Get<DSkinPanel>(form, "pnlCaptchaImage").BackgroundImage != null));
            return form;
        }

        private static void Submit(Login form, string name, string password, string captcha)
        {
            Ui.Get<DSkinTextBox>(form, "txtName").Text = name;
            Ui.Get<DSkinTextBox>(form, "txtPassword").Text = password;
            Ui.Get<DSkinTextBox>(form, "txtCaptcha").Text = captcha;
            Ui.Call(form, "btnLogin_Click", null, EventArgs.Empty);
        }

        private static void SignIn(Login form, string name, string password, string captcha)
        {
            Submit(form, name, password, captcha);
            // Sign-in is over once the form is closed or hidden; a wrong password ends the same
            // way but stores no cookie, as the first test shows.
            Assert.True(Ui.Pump(() => form.IsDisposed || !form.Visible));
        }

        [Fact]
        public void Password_login_saves_the_cookie_and_the_window_shows_the_user()
        {
            // A wrong password still closes the form yet leaves the cookie empty.
            SignIn(OpenLogin(), "tester", "wrong", "a2b4");
            Assert.Equal("", PubliConfig.BilibiliCookie);
            var form = OpenLogin();
            Submit(form, "tester", "secret", "zzzz");
            // A wrong captcha keeps the form open, shows the CaptchaError text on the login button
            // and empties the captcha box for another try.
            Assert.True(Ui.Pump(() => Ui.Get<DSkinButton>(form, "btnLogin").Text == Language.GetMsg("CaptchaError")));
            Assert.True(form.Visible);
            Assert.Equal("", Ui.Get<DSkinTextBox>(form, "txtCaptcha").Text);
            Assert.Equal("", PubliConfig.BilibiliCookie);

            SignIn(form, "tester", "secret", "a2b4");
            // The stored cookie must carry the session and the user id 501.
            Assert.Contains("SESSDATA=", PubliConfig.BilibiliCookie);
            Assert.Contains("DedeUserID=501", PubliConfig.BilibiliCookie);
            using (var home = HomeTests.Open())
            {
                Assert.True(Ui.Pump(() => Ui.Get<DSkinLabel>(home, "userNameLabel").Text == "Sample maker"));

                // Clicking the login control while signed in signs out: the cookie file is deleted
                // and the cookie emptied.
                Ui.Call(home, "OnLoginClicked", null, EventArgs.Empty);
                Assert.False(File.Exists(PubliConfig.BilibiliCookieFilePath));
                Assert.Equal("", PubliConfig.BilibiliCookie);
            }
        }

        [Fact]
        public void Qr_login_moves_with_the_phone_and_signs_in()
        {
            var form = OpenLogin();
            Ui.Call(form, "pnlSwitch_Click", null, EventArgs.Empty);
            Assert.True(Ui.Pump(() => Ui.Get<DSkinPanel>(form, "pnlQrImage").BackgroundImage != null));
            // The QR key is read from the private static oauthKey of Dal.bi.Login so the test can
            // set the site's state for exactly that key.
            string key = (string)typeof(Dal.bi.Login).GetField("oauthKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Site.Set("passport.qr." + key, "\"scanned\"");
            Assert.True(Ui.Pump(() => Ui.Get<DSkinLabel>(form, "lblQrStatus").Text == Language.GetMsg("QrCodeSuccess")));
            // Once confirmed, a new User instance must read as signed in and report the user's
            // name.
            Site.Set("passport.qr." + key, "\"confirmed\"");
            Assert.True(Ui.Pump(() => new Dal.bi.User().IsLogin));
            Assert.Equal("Sample maker", new Dal.bi.User().getUserInfo().uName);
            form.Dispose();
        }

        [Fact]
        public void An_expired_qr_code_is_replaced_by_a_click()
        {
            var form = OpenLogin();
            Ui.Call(form, "pnlSwitch_Click", null, EventArgs.Empty);
            Assert.True(Ui.Pump(() => Ui.Get<DSkinPanel>(form, "pnlQrImage").BackgroundImage != null));
            var field = typeof(Dal.bi.Login).GetField("oauthKey", BindingFlags.NonPublic | BindingFlags.Static);
            string key = (string)field.GetValue(null);
            // A null state makes the form report the code as expired; clicking the overlay must
            // fetch a new code under a different key.
            Site.Set("passport.qr." + key, "null");
            Assert.True(Ui.Pump(() => Ui.Get<DSkinLabel>(form, "lblQrStatus").Text == Language.GetMsg("QrCotimeOut")));
            Ui.Call(form, "pnlQrOverlay_Click", null, EventArgs.Empty);
            Assert.True(Ui.Pump(() => (string)field.GetValue(null) != key));
            form.Dispose();
        }

        [Fact]
        public void A_broken_cookie_file_counts_as_signed_out()
        {
            // Text that is not an encrypted cookie must read as signed out with the fixed name.
            // The finally block removes the file and the cookie for later tests.
            File.WriteAllText(PubliConfig.BilibiliCookieFilePath, "not an encrypted cookie at all");
            try
            {
                Assert.False(new Dal.bi.User().IsLogin);
                Assert.Equal("未登录", new Dal.bi.User().getUserInfo().uName);
            }
            finally
            {
                File.Delete(PubliConfig.BilibiliCookieFilePath);
                PubliConfig.BilibiliCookie = "";
            }
        }
    }
}
