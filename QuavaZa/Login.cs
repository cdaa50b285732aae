/*
 * Runs a login dialog with two modes: a name, password and captcha form, and a QR code whose state
 * a timer polls. Every network call runs on a new worker thread. Each call marshals its result
 * back through Invoke and a UiInvoker delegate, so only the UI thread touches controls. The
 * private flags carry state between these threads and the event handlers, and they decide which
 * handlers act. When a login or QR poll reaches a final result, the form closes. Closing resets
 * the flags so the instance can be shown again.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace QuavaZa
{
    public class Login : DSkin.Forms.DSkinForm
    {
        /// <summary>
        /// True until the first gainCodeImage call, which fetches one extra captcha image when it
        /// sees it set.
        /// </summary>
        private bool isgainCodeImageFirst = true;
        /// <summary>
        /// Set while a LoginReq thread is running, so btnLogin_Click drops repeated clicks or Enter
        /// presses.
        /// </summary>
        private bool isLoggingIn = false;
        /// <summary>
        /// True when the current QR code has timed out or is being replaced. While it is set,
        /// polling stops and an overlay click fetches a new code.
        /// </summary>
        private bool isRefreshCodeImage = false;
        /// <summary>
        /// When false, a status image stays on the QR overlay and the hover handlers leave it
        /// alone.
        /// </summary>
        private bool showOverlayHover = true;
        /// <summary>
        /// True until the first switch into QR mode, which then resets the status label and
        /// overlay.
        /// </summary>
        private bool isLoginPage = true;
        /// <summary>
        /// Drives the mode toggle and the switch icon, and makes Heart_Tick return early while the
        /// password form is shown.
        /// </summary>
        private bool isPasswordMode = true;
        /// <summary>
        /// Seconds from GetTimeStamp at the last QR fetch or mode reset. pnlSwitch_Click compares
        /// it with the current time to decide whether the code has expired.
        /// </summary>
        private long QrTimeStamp = 0;

        private System.ComponentModel.IContainer components = null;
        private DSkin.Controls.DSkinPanel pnlName;
        private DSkin.Controls.DSkinTextBox txtName;
        private DSkin.Controls.DSkinPanel pnlPassword;
        private DSkin.Controls.DSkinTextBox txtPassword;
        private DSkin.Controls.DSkinPanel pnlCaptcha;
        private DSkin.Controls.DSkinTextBox txtCaptcha;
        private DSkin.Controls.DSkinPanel pnlCaptchaImage;
        private DSkin.Controls.DSkinButton btnLogin;
        private DSkin.Controls.DSkinLabel QrLabel;
        private DSkin.Controls.DSkinPanel pnlQrImage;
        /// <summary>
        /// Created in InitializeComponent with the components container as owner, so Dispose
        /// releases it with the form.
        /// </summary>
        public System.Windows.Forms.Timer Heart;
        private DSkin.Controls.DSkinPanel pnlQrBackground;
        private DSkin.Controls.DSkinPanel pnlSwitch;
        private DSkin.Controls.DSkinPanel pnlQrOverlay;
        private DSkin.Controls.DSkinLabel lblQrStatus;
        private DSkin.Controls.DSkinLabel lblCaptchaLoading;

        /// <summary>
        /// A parameterless delegate type, so the anonymous UI blocks can be passed to Invoke as a
        /// Delegate.
        /// </summary>
        private delegate void UiInvoker();

        public Login()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by all three text boxes. The casts require each box's parent to be a DSkinPanel.
        /// </summary>
        private void txtField_Enter(object o, EventArgs e)
        {
            ((TextBox)o).Parent.BackColor = Color.FromArgb(248, 250, 253);
            (((TextBox)o).Parent as DSkin.Controls.DSkinPanel).Borders.AllColor = Color.FromArgb(0,161,214);
        }

        /// <summary>
        /// Restores the idle colors that InitializeComponent gives every field panel, undoing
        /// txtField_Enter.
        /// </summary>
        private void txtField_Leave(object o, EventArgs e)
        {
            ((TextBox)o).Parent.BackColor = Color.FromArgb(237, 242, 249);
            (((TextBox)o).Parent as DSkin.Controls.DSkinPanel).Borders.AllColor = Color.FromArgb(198, 216, 242);
        }

        /// <summary>
        /// Clicking a field panel focuses its first child, which is the text box each panel holds
        /// as its only control.
        /// </summary>
        private void pnlField_Click(object o, EventArgs e)
        {
            ((DSkin.Controls.DSkinPanel)o).Controls[0].Focus();
        }

        /// <summary>
        /// Fetches a captcha image on a worker thread and shows it via Invoke. On the first call
        /// the first image is fetched and discarded, and the second one is shown. Any exception is
        /// swallowed, so on failure the loading label stays visible and the old image stays
        /// cleared.
        /// </summary>
        private void gainCodeImage()
        {
            try
            {
                Image CodeImage;
                if (isgainCodeImageFirst)
                {
                    // Cleared before the fetch, so the extra fetch happens at most once per form
                    // instance, even if it throws.
                    isgainCodeImageFirst = false;
                    Dal.bi.Login.GetVerCodeImage();
                }
                // The fetch runs on the calling thread. Only the assignment to the panel is
                // marshalled, because WinForms controls must be changed on the thread that created
                // them.
                CodeImage = Dal.bi.Login.GetVerCodeImage();
                UiInvoker update = delegate ()
                {
                    pnlCaptchaImage.BackgroundImage = CodeImage;
                    lblCaptchaLoading.Visible = false;
                };
                // Invoke blocks until the delegate has run on the UI thread. If the form's handle
                // is already gone, it throws, and the catch below absorbs that.
                Invoke(update);
            }
            catch { }

        }

        //获取二维码图
        private void gainQrImage()
        {
            // A failed fetch, or a form closed meanwhile, leaves the code as it was; a click on
            // the overlay fetches again.
            try
            {
                Image QrImage;
                QrImage = Dal.bi.Login.GetQrImage();
                // Both flags are set before the UI update. Clearing isRefreshCodeImage lets the
                // next Heart_Tick poll the new code.
                showOverlayHover = true;
                isRefreshCodeImage = false;

                UiInvoker update = delegate ()
                {
                    // Removes any status image (scanned, expired) left on the overlay from the
                    // previous code.
                    pnlQrOverlay.BackgroundImage = null;
                    pnlQrImage.BackgroundImage = QrImage;
                };
                Invoke(update);
            }
            catch { }
        }
        /// <summary>
        /// Polls the QR sign-in state once, from a worker thread started by Heart_Tick. Every
        /// result that is not handled by a case disables the timer and closes the form. A poll
        /// that fails, or ends after the form closed, changes nothing; the next tick polls again.
        /// </summary>
        private void gainLoginInfoHeart()
        {
            try
            {
                string code;
                // The poll result is a status string matched against the cases below. Anything not
                // listed counts as final.
                code = Dal.bi.Login.GetLoginInfoHeart();
                UiInvoker update = delegate ()
                {
                    switch (code)
                    {
                        case "86090":
                            lblQrStatus.ForeColor = Color.Red;
                            lblQrStatus.Text = Common.Language.GetMsg("QrCodeSuccess");
                            // Centers the label horizontally in the form. For example, a form
                            // width of 420 and a label width of 100 give Left = 160.
                            lblQrStatus.Left = (base.Size.Width - lblQrStatus.Size.Width) / 2;
                            pnlQrOverlay.BackgroundImage = Properties.Resources.BitmapResource09();
                            // False keeps the overlay's hover handlers from replacing the status
                            // image.
                            showOverlayHover = false;
                            break;
                        // No state change: polling continues on the next tick with the label and
                        // overlay untouched.
                        case "86101":
                            break;
                        case "86038":
                            lblQrStatus.ForeColor = Color.Black;
                            lblQrStatus.Text = Common.Language.GetMsg("QrCotimeOut");
                            lblQrStatus.Left = (base.Size.Width - lblQrStatus.Size.Width) / 2;
                            // Setting this stops further polling in Heart_Tick and lets a click on the
                            // overlay fetch a new QR image.
                            isRefreshCodeImage = true;
                            break;
                        case "86090190":
                            lblQrStatus.ForeColor = Color.Green;
                            lblQrStatus.Text = Common.Language.GetMsg("QrCodeWait");
                            lblQrStatus.Left = (base.Size.Width - lblQrStatus.Size.Width) / 2;
                            pnlQrOverlay.BackgroundImage = Properties.Resources.MirlAAuTPs();
                            showOverlayHover = false;
                            break;
                        default:
                            // Turning the timer off first keeps queued ticks from starting new
                            // polls while the form closes.
                            Heart.Enabled = false;
                            this.Close();
                            break;
                    }
                };
                Invoke(update);
            }
            catch { }
        }

        //处理登录请求
        private void LoginReq(object o)
        {
            // Blocks this worker thread until the login call returns. The array order (name,
            // password, captcha) is set by btnLogin_Click.
            string Data = Dal.bi.Login.LoginBilibili(((string[])o)[0], ((string[])o)[1], ((string[])o)[2]);
            // Cleared before the UI update, so a new click is accepted once the form is enabled
            // again.
            isLoggingIn = false;
            UiInvoker update = delegate ()
            {
                // Re-enabled in every branch. This undoes Enabled = false from btnLogin_Click
                // before the branch either retries or closes.
                Enabled = true;
                switch (Data)
                {
                    case "86020":
                        // Here the fetch runs inside the UI delegate, so it happens on the UI
                        // thread, and its own Invoke executes directly.
                        gainCodeImage();
                        txtCaptcha.Text = "";
                        btnLogin.Text = Common.Language.GetMsg("CaptchaError");
                        break;
                    // Handled the same as the previous code: a new captcha image, a cleared
                    // captcha box, and the form stays open for another try.
                    case "86021":
                        gainCodeImage();
                        txtCaptcha.Text = "";
                        btnLogin.Text = Common.Language.GetMsg("CaptchaError");
                        break;
                    case "86200":
                        btnLogin.Text = Common.Language.GetMsg("LoginSuccess");
                        // All remaining branches set a result message on the button, then close
                        // the dialog.
                        Close();
                        break;
                    case "86202":
                        btnLogin.Text = Common.Language.GetMsg("LoginFailure");
                        Close();
                        break;
                    default:
                        btnLogin.Text = Common.Language.GetMsg("LoginRequestError");
                        Close();
                        break;
                }
            };
            Invoke(update);
        }

        private void Login_Load(object sender, EventArgs e)
        {
            // Localized texts replace the placeholder texts set in InitializeComponent. This runs
            // on each load, before any fetch.
            Text = Common.Language.GetMsg("LoginForm");
            QrLabel.Text = Common.Language.GetMsg("QrCode");
            txtName.WaterText = Common.Language.GetMsg("UserName");
            txtPassword.WaterText = Common.Language.GetMsg("UserPwd");
            txtCaptcha.WaterText = Common.Language.GetMsg("AuthCode");
            btnLogin.Text = Common.Language.GetMsg("Login");
            // The first captcha is fetched off the UI thread. The timer is enabled, but ticks do
            // nothing until QR mode is active.
            new Thread(gainCodeImage).Start();
            // The designer also enables Heart, but Login_FormClosing disables it. Setting it here
            // restarts polling when the same instance is shown again.
            Heart.Enabled = true;
        }

        private void pnlCaptchaImage_Click(object sender, EventArgs e)
        {
            // Shows the loading label and clears the old image first. gainCodeImage hides the
            // label only when a new image arrives.
            lblCaptchaLoading.Visible = true;
            pnlCaptchaImage.BackgroundImage = null;
            new Thread(gainCodeImage).Start();
        }

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional seconds
        /// to the nearest value instead of truncating them.
        /// </summary>
        public static long GetTimeStamp()
        {
            // Convert.ToInt64 on a double rounds half to even. For example, 10.5 seconds gives 10
            // and 11.5 gives 12.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Ignores clicks while a request is in flight. Enabled = false below also blocks input
            // until LoginReq restores it.
            if (isLoggingIn) return;
            // Trim makes a whitespace-only entry count as empty. The checks run in field order,
            // and the first failure shows one message box and stops.
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show(Common.Language.GetMsg("UserInputError"), Common.Language.GetMsg("Mistake"));
                return;
            }
            if (txtPassword.Text.Trim() == "")
            {
                MessageBox.Show(Common.Language.GetMsg("PwdInputError"), Common.Language.GetMsg("Mistake"));
                return;
            }
            if (txtCaptcha.Text.Trim() == "")
            {
                MessageBox.Show(Common.Language.GetMsg("AuthInputError"), Common.Language.GetMsg("Mistake"));
                return;
            }
            btnLogin.Text = Common.Language.GetMsg("Logining");
            // The form is disabled and the flag set before the thread starts, so no second request
            // can begin before LoginReq clears them.
            Enabled = false;
            isLoggingIn = true;
            ParameterizedThreadStart pts = new ParameterizedThreadStart(LoginReq);
            Thread td = new Thread(pts);
            // The name and captcha are trimmed when they are sent, as the emptiness checks above
            // read them; the password goes as typed.
            td.Start(new string[] { txtName.Text.Trim(), txtPassword.Text, txtCaptcha.Text.Trim() });
        }

        private void txtCaptcha_KeyUp(object o, KeyEventArgs KeyEvent)
        {
            // Enter in the captcha box submits the form and goes through the same checks as a
            // button click.
            if (KeyEvent.KeyCode == Keys.Enter)
            {
                // Passes null for sender and args, which btnLogin_Click never reads.
                btnLogin_Click(null, null);
            }
        }
        private void Heart_Tick(object sender, EventArgs e)
        {
            // Polls only in QR mode and only while the current code is not waiting for a refresh.
            // Heart.Interval is 3000 ms.
            if (isRefreshCodeImage || isPasswordMode) return;
            // Each tick starts its own worker thread and does not wait for the poll started by the
            // previous tick.
            new Thread(gainLoginInfoHeart).Start();
        }

        /// <summary>
        /// Toggles between password mode (isPasswordMode true) and QR mode.
        /// </summary>
        private void pnlSwitch_Click(object sender, EventArgs e)
        {
            // Switching from password mode to QR mode: the form fields are hidden and the QR
            // panels shown.
            if (isPasswordMode)
            {
                pnlName.Visible = false;
                pnlPassword.Visible = false;
                pnlCaptcha.Visible = false;
                btnLogin.Visible = false;
                lblCaptchaLoading.Visible = false;
                pnlCaptchaImage.Visible = false;

                pnlQrBackground.Visible = true;
                pnlQrOverlay.Visible = true;
                pnlQrImage.Visible = true;
                lblQrStatus.Visible = true;

                // QrTimeStamp starts at 0, so the first switch always counts as expired. After
                // that, a code older than 120 seconds is cleared and refetched.
                if (GetTimeStamp() - QrTimeStamp > 120) {
                    pnlQrImage.BackgroundImage = null;
                    isRefreshCodeImage = true;
                }
                // Also true when a timeout status arrived earlier, so an expired code is refetched
                // on switching back in.
                if (isRefreshCodeImage)
                {
                    // The stamp records when the fetch starts, not when the image arrives.
                    QrTimeStamp = GetTimeStamp();
                    new Thread(gainQrImage).Start();
                }
                // isLoginPage is true until the first switch after opening the form. FormClosing
                // sets it back, so a reopened form resets the status text.
                if (isLoginPage)
                { 
                    // Restamps on the first entry, so the 120-second window counts from this
                    // switch.
                    QrTimeStamp = GetTimeStamp();
                    lblQrStatus.ForeColor = Color.Black;
                    lblQrStatus.Text = Common.Language.GetMsg("UpdataQr");
                    lblQrStatus.Left = (base.Size.Width - lblQrStatus.Size.Width) / 2;
                    pnlQrOverlay.BackgroundImage = null;

                    showOverlayHover = true;
                    isLoginPage = false;
                }
                pnlSwitch.BackgroundImage = Properties.Resources.BitmapResource05();
                isPasswordMode = false;
            }
            else
            {
                // Back to password mode. The QR image and QrTimeStamp are kept, so switching back
                // within 120 seconds reuses the same code, and Heart_Tick stops polling.
                pnlName.Visible = true;
                pnlPassword.Visible = true;
                pnlCaptcha.Visible = true;
                btnLogin.Visible = true;
                pnlCaptchaImage.Visible = true;

                pnlQrBackground.Visible = false;
                pnlQrOverlay.Visible = false;
                pnlQrImage.Visible = false;
                lblQrStatus.Visible = false;
                pnlSwitch.BackgroundImage = Properties.Resources.BitmapResource08();
                isPasswordMode = true;
            }
        }

        /// <summary>
        /// The switch icon depends on isPasswordMode, so hovering and leaving always match the current
        /// mode.
        /// </summary>
        private void pnlSwitch_MouseEnter(object sender, EventArgs e)
        {
            if (isPasswordMode)
            {
                pnlSwitch.BackgroundImage = Properties.Resources.BitmapResource08();
            }
            else
            {
                pnlSwitch.BackgroundImage = Properties.Resources.BitmapResource05();
            }
        }

        /// <summary>
        /// The leave icons differ from the hover icons set in pnlSwitch_MouseEnter and from the
        /// ones set on a click. Which one is used depends on the mode.
        /// </summary>
        private void pnlSwitch_MouseLeave(object sender, EventArgs e)
        {
            if (isPasswordMode)
            {
                pnlSwitch.BackgroundImage = Properties.Resources.BitmapResource06();
            }
            else
            {
                pnlSwitch.BackgroundImage = Properties.Resources.BitmapResource04();
            }
        }

        private void pnlQrOverlay_Click(object sender, EventArgs e)
        {
            // Only refetches after a status has set isRefreshCodeImage. Clicking a live code does
            // nothing.
            if (isRefreshCodeImage)
            {
                // Unlike pnlSwitch_Click, this leaves QrTimeStamp unchanged, so the 120-second
                // check still counts from the last stamp.
                new Thread(gainQrImage).Start();
            }
        }

        private void pnlQrOverlay_MouseEnter(object sender, EventArgs e)
        {
            // The hover image is only shown while no status image occupies the overlay.
            if (showOverlayHover)
            {
                pnlQrOverlay.BackgroundImage = Properties.Resources.BitmapResource11();
            }

        }

        private void pnlQrOverlay_MouseLeave(object sender, EventArgs e)
        {
            if (showOverlayHover)
            {
                // Removes the hover image, leaving the QR code below visible.
                pnlQrOverlay.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Restores the flags to their initial state so the same instance starts in password mode,
        /// with polling off, if it is shown again.
        /// </summary>
        private void Login_FormClosing(object o, FormClosingEventArgs e)
        {
            // Heart_Tick already returns early once isPasswordMode is true. Disabling the timer
            // also stops its ticks entirely.
            isLoginPage = true;
            isPasswordMode = true;
            Heart.Enabled = false;
        }

        /// <summary>
        /// The components container owns the Heart timer, so disposing it stops and releases that
        /// timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each text box is added as the only child of its panel, which pnlField_Click and the
        /// Enter and Leave handlers rely on. lblCaptchaLoading fills pnlCaptchaImage. The form adds
        /// lblQrStatus and pnlQrOverlay before pnlQrImage, and a control added earlier sits higher
        /// in the WinForms z-order, so the overlay covers the QR image. Heart starts enabled with a
        /// 3000 ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Login));
            pnlName = new DSkin.Controls.DSkinPanel();
            txtName = new DSkin.Controls.DSkinTextBox();
            pnlPassword = new DSkin.Controls.DSkinPanel();
            txtPassword = new DSkin.Controls.DSkinTextBox();
            pnlCaptcha = new DSkin.Controls.DSkinPanel();
            txtCaptcha = new DSkin.Controls.DSkinTextBox();
            pnlCaptchaImage = new DSkin.Controls.DSkinPanel();
            btnLogin = new DSkin.Controls.DSkinButton();
            QrLabel = new DSkin.Controls.DSkinLabel();
            pnlQrImage = new DSkin.Controls.DSkinPanel();
            Heart = new System.Windows.Forms.Timer(components);
            pnlQrBackground = new DSkin.Controls.DSkinPanel();
            pnlSwitch = new DSkin.Controls.DSkinPanel();
            pnlQrOverlay = new DSkin.Controls.DSkinPanel();
            lblQrStatus = new DSkin.Controls.DSkinLabel();
            lblCaptchaLoading = new DSkin.Controls.DSkinLabel();
            pnlName.SuspendLayout();
            pnlPassword.SuspendLayout();
            pnlCaptcha.SuspendLayout();
            pnlCaptchaImage.SuspendLayout();
            SuspendLayout();
            // 
            // pnlName
            // 
            pnlName.BackColor = Color.FromArgb(237, 242, 249);
            pnlName.Borders.AllColor = Color.FromArgb(198, 216, 242);
            pnlName.Borders.BottomColor = Color.FromArgb(198, 216, 242);
            pnlName.Borders.LeftColor = Color.FromArgb(198, 216, 242);
            pnlName.Borders.RightColor = Color.FromArgb(198, 216, 242);
            pnlName.Borders.TopColor = Color.FromArgb(198, 216, 242);
            pnlName.Controls.Add(txtName);
            pnlName.Location = new Point(60, 70);
            pnlName.Name = StringResolver.JxwlqcXLXv(2046);
            pnlName.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(2072));
            pnlName.Size = new Size(300, 38);
            pnlName.TabIndex = 0;
            pnlName.Text = StringResolver.JxwlqcXLXv(2122);
            pnlName.Click += new EventHandler(pnlField_Click);
            // 
            // txtName
            // 
            txtName.BackColor = Color.White;
            txtName.BitmapCache = false;
            txtName.BorderStyle = BorderStyle.None;
            txtName.Font = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            txtName.Location = new Point(14, 10);
            txtName.Name = StringResolver.JxwlqcXLXv(12306);
            txtName.Size = new Size(272, 18);
            txtName.TabIndex = 0;
            txtName.TransparencyKey = Color.White;
            txtName.WaterFont = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            txtName.WaterText = StringResolver.JxwlqcXLXv(12336);
            txtName.WaterTextOffset = new Point(0, 0);
            txtName.Enter += new EventHandler(txtField_Enter);
            txtName.Leave += new EventHandler(txtField_Leave);
            // 
            // pnlPassword
            // 
            pnlPassword.BackColor = Color.FromArgb(237, 242, 249);
            pnlPassword.Borders.AllColor = Color.FromArgb(198, 216, 242);
            pnlPassword.Borders.BottomColor = Color.FromArgb(198, 216, 242);
            pnlPassword.Borders.LeftColor = Color.FromArgb(198, 216, 242);
            pnlPassword.Borders.RightColor = Color.FromArgb(198, 216, 242);
            pnlPassword.Borders.TopColor = Color.FromArgb(198, 216, 242);
            pnlPassword.Controls.Add(txtPassword);
            pnlPassword.Location = new Point(60, 127);
            pnlPassword.Name = StringResolver.JxwlqcXLXv(2316);
            pnlPassword.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(2342));
            pnlPassword.Size = new Size(300, 38);
            pnlPassword.TabIndex = 1;
            pnlPassword.Text = StringResolver.JxwlqcXLXv(2392);
            pnlPassword.Click += new EventHandler(pnlField_Click);
            // 
            // txtPassword
            // 
            txtPassword.BackColor = Color.White;
            txtPassword.BitmapCache = false;
            txtPassword.BorderStyle = BorderStyle.None;
            txtPassword.Font = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            txtPassword.Location = new Point(14, 10);
            txtPassword.Name = StringResolver.JxwlqcXLXv(12358);
            txtPassword.Size = new Size(272, 18);
            txtPassword.TabIndex = 0;
            txtPassword.TransparencyKey = Color.White;
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.WaterFont = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            txtPassword.WaterText = StringResolver.JxwlqcXLXv(12388);
            txtPassword.WaterTextOffset = new Point(0, 0);
            txtPassword.Enter += new EventHandler(txtField_Enter);
            txtPassword.Leave += new EventHandler(txtField_Leave);
            // 
            // pnlCaptcha
            // 
            pnlCaptcha.BackColor = Color.FromArgb(237, 242, 249);
            pnlCaptcha.Borders.AllColor = Color.FromArgb(198, 216, 242);
            pnlCaptcha.Borders.BottomColor = Color.FromArgb(198, 216, 242);
            pnlCaptcha.Borders.LeftColor = Color.FromArgb(198, 216, 242);
            pnlCaptcha.Borders.RightColor = Color.FromArgb(198, 216, 242);
            pnlCaptcha.Borders.TopColor = Color.FromArgb(198, 216, 242);
            pnlCaptcha.Controls.Add(txtCaptcha);
            pnlCaptcha.Location = new Point(60, 184);
            pnlCaptcha.Name = StringResolver.JxwlqcXLXv(2540);
            pnlCaptcha.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(2566));
            pnlCaptcha.Size = new Size(174, 38);
            pnlCaptcha.TabIndex = 2;
            pnlCaptcha.Text = StringResolver.JxwlqcXLXv(2616);
            pnlCaptcha.Click += new EventHandler(pnlField_Click);
            // 
            // txtCaptcha
            // 
            txtCaptcha.BackColor = Color.White;
            txtCaptcha.BitmapCache = false;
            txtCaptcha.BorderStyle = BorderStyle.None;
            txtCaptcha.Font = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            txtCaptcha.Location = new Point(14, 10);
            txtCaptcha.Name = StringResolver.JxwlqcXLXv(12402);
            txtCaptcha.Size = new Size(149, 18);
            txtCaptcha.TabIndex = 0;
            txtCaptcha.TransparencyKey = Color.White;
            txtCaptcha.WaterFont = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            txtCaptcha.WaterText = StringResolver.JxwlqcXLXv(12424);
            txtCaptcha.WaterTextOffset = new Point(0, 0);
            txtCaptcha.Enter += new EventHandler(txtField_Enter);
            txtCaptcha.KeyUp += new KeyEventHandler(txtCaptcha_KeyUp);
            txtCaptcha.Leave += new EventHandler(txtField_Leave);
            // 
            // pnlCaptchaImage
            // 
            pnlCaptchaImage.BackColor = Color.Transparent;
            pnlCaptchaImage.BackgroundImageLayout = ImageLayout.Zoom;
            pnlCaptchaImage.Borders.AllWidth = 0;
            pnlCaptchaImage.Borders.BottomWidth = 0;
            pnlCaptchaImage.Borders.LeftWidth = 0;
            pnlCaptchaImage.Borders.RightWidth = 0;
            pnlCaptchaImage.Borders.TopWidth = 0;
            pnlCaptchaImage.Controls.Add(lblCaptchaLoading);
            pnlCaptchaImage.Cursor = Cursors.Hand;
            pnlCaptchaImage.Location = new Point(240, 184);
            pnlCaptchaImage.Name = StringResolver.JxwlqcXLXv(12440);
            pnlCaptchaImage.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(12462));
            pnlCaptchaImage.Size = new Size(120, 38);
            pnlCaptchaImage.TabIndex = 3;
            pnlCaptchaImage.Text = StringResolver.JxwlqcXLXv(2514);
            pnlCaptchaImage.Click += new EventHandler(pnlCaptchaImage_Click);
            // 
            // btnLogin
            // 
            btnLogin.AdaptImage = true;
            btnLogin.BaseColor = Color.FromArgb(0, 161, 255);
            btnLogin.Borders.AllWidth = 0;
            btnLogin.Borders.BottomWidth = 0;
            btnLogin.Borders.LeftWidth = 0;
            btnLogin.Borders.RightWidth = 0;
            btnLogin.Borders.TopWidth = 0;
            btnLogin.ButtonBorderColor = Color.Transparent;
            btnLogin.ButtonBorderWidth = 0;
            btnLogin.DialogResult = DialogResult.None;
            btnLogin.EffectColor = Color.White;
            btnLogin.Font = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            btnLogin.HoverColor = Color.Empty;
            btnLogin.HoverImage = null;
            btnLogin.IsPureColor = false;
            btnLogin.Location = new Point(60, 248);
            btnLogin.Name = StringResolver.JxwlqcXLXv(12508);
            btnLogin.NormalImage = null;
            btnLogin.PressColor = Color.Empty;
            btnLogin.PressedImage = null;
            btnLogin.Radius = 5;
            btnLogin.ShowButtonBorder = true;
            btnLogin.Size = new Size(300, 38);
            btnLogin.TabIndex = 4;
            btnLogin.Text = StringResolver.JxwlqcXLXv(12536);
            btnLogin.TextAlign = ContentAlignment.MiddleCenter;
            btnLogin.TextPadding = 0;
            btnLogin.Click += new EventHandler(btnLogin_Click);
            // 
            // QrLabel
            // 
            QrLabel.ForeColor = Color.DimGray;
            QrLabel.Location = new Point(54, 306);
            QrLabel.Name = StringResolver.JxwlqcXLXv(382);
            QrLabel.Size = new Size(307, 16);
            QrLabel.TabIndex = 5;
            QrLabel.Text = StringResolver.JxwlqcXLXv(12544);
            // 
            // pnlQrImage
            // 
            pnlQrImage.BackColor = Color.Transparent;
            pnlQrImage.BackgroundImageLayout = ImageLayout.Center;
            pnlQrImage.Cursor = Cursors.Default;
            pnlQrImage.Location = new Point(132, 62);
            pnlQrImage.Name = StringResolver.JxwlqcXLXv(12598);
            pnlQrImage.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(12618));
            pnlQrImage.Size = new Size(159, 159);
            pnlQrImage.TabIndex = 8;
            pnlQrImage.Text = StringResolver.JxwlqcXLXv(12662);
            pnlQrImage.Visible = false;
            // 
            // Heart
            // 
            Heart.Enabled = true;
            Heart.Interval = 3000;
            Heart.Tick += new EventHandler(Heart_Tick);
            // 
            // pnlQrBackground
            // 
            pnlQrBackground.BackColor = Color.Transparent;
            pnlQrBackground.BackgroundImage = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(12670));
            pnlQrBackground.Location = new Point(3, 143);
            pnlQrBackground.Name = StringResolver.JxwlqcXLXv(2438);
            pnlQrBackground.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(2464));
            pnlQrBackground.Size = new Size(415, 147);
            pnlQrBackground.TabIndex = 13;
            pnlQrBackground.Text = StringResolver.JxwlqcXLXv(2514);
            pnlQrBackground.Visible = false;
            // 
            // pnlSwitch
            // 
            pnlSwitch.BackColor = Color.Transparent;
            pnlSwitch.BackgroundImage = Properties.Resources.BitmapResource06();
            pnlSwitch.Location = new Point(357, 269);
            pnlSwitch.Name = StringResolver.JxwlqcXLXv(12728);
            pnlSwitch.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(12754));
            pnlSwitch.Size = new Size(63, 63);
            pnlSwitch.TabIndex = 14;
            pnlSwitch.Text = StringResolver.JxwlqcXLXv(2788);
            pnlSwitch.Click += new EventHandler(pnlSwitch_Click);
            pnlSwitch.MouseEnter += new EventHandler(pnlSwitch_MouseEnter);
            pnlSwitch.MouseLeave += new EventHandler(pnlSwitch_MouseLeave);
            // 
            // pnlQrOverlay
            // 
            pnlQrOverlay.BackColor = Color.Transparent;
            pnlQrOverlay.Location = new Point(123, 55);
            pnlQrOverlay.Name = StringResolver.JxwlqcXLXv(12804);
            pnlQrOverlay.RightBottom = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(12826));
            pnlQrOverlay.Size = new Size(175, 175);
            pnlQrOverlay.TabIndex = 15;
            pnlQrOverlay.Text = StringResolver.JxwlqcXLXv(12872);
            pnlQrOverlay.Visible = false;
            pnlQrOverlay.Click += new EventHandler(pnlQrOverlay_Click);
            pnlQrOverlay.MouseEnter += new EventHandler(pnlQrOverlay_MouseEnter);
            pnlQrOverlay.MouseLeave += new EventHandler(pnlQrOverlay_MouseLeave);
            // 
            // lblQrStatus
            // 
            lblQrStatus.Font = new Font(StringResolver.JxwlqcXLXv(0), 12f);
            lblQrStatus.ForeColor = Color.Black;
            lblQrStatus.Location = new Point(111, 255);
            lblQrStatus.Name = StringResolver.JxwlqcXLXv(12898);
            lblQrStatus.Size = new Size(2, 22);
            lblQrStatus.TabIndex = 16;
            lblQrStatus.TextAlign = ContentAlignment.MiddleCenter;
            lblQrStatus.Visible = false;
            // 
            // lblCaptchaLoading
            // 
            lblCaptchaLoading.AutoSize = false;
            lblCaptchaLoading.BackgroundImageLayout = ImageLayout.Zoom;
            lblCaptchaLoading.Dock = DockStyle.Fill;
            lblCaptchaLoading.Font = new Font(StringResolver.JxwlqcXLXv(0), 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            lblCaptchaLoading.Location = new Point(0, 0);
            lblCaptchaLoading.Name = StringResolver.JxwlqcXLXv(12926);
            lblCaptchaLoading.Size = new Size(120, 38);
            lblCaptchaLoading.TabIndex = 0;
            lblCaptchaLoading.Text = StringResolver.JxwlqcXLXv(12952);
            // 
            // Login
            // 
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            BackgroundImage = (Image)resources.GetObject(StringResolver.JxwlqcXLXv(668));
            BackgroundImageLayout = ImageLayout.None;
            CanResize = false;
            CaptionFont = new Font(StringResolver.JxwlqcXLXv(0), 10f);
            CaptionOffset = new Point(3, 0);
            ClientSize = new Size(420, 332);
            Controls.Add(lblQrStatus);
            Controls.Add(pnlQrOverlay);
            Controls.Add(pnlSwitch);
            Controls.Add(pnlQrImage);
            Controls.Add(pnlCaptchaImage);
            Controls.Add(QrLabel);
            Controls.Add(pnlCaptcha);
            Controls.Add(pnlPassword);
            Controls.Add(pnlName);
            Controls.Add(btnLogin);
            Controls.Add(pnlQrBackground);
            DoubleClickMaximized = false;
            ForeColor = Color.White;
            Icon = (Icon)resources.GetObject(StringResolver.JxwlqcXLXv(3238));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringResolver.JxwlqcXLXv(12992);
            ShowIcon = false;
            ShowInTaskbar = false;
            ShowShadow = true;
            Text = StringResolver.JxwlqcXLXv(11746);
            TopMost = true;
            FormClosing += new FormClosingEventHandler(Login_FormClosing);
            Load += new EventHandler(Login_Load);
            pnlName.ResumeLayout(false);
            pnlName.PerformLayout();
            pnlPassword.ResumeLayout(false);
            pnlPassword.PerformLayout();
            pnlCaptcha.ResumeLayout(false);
            pnlCaptcha.PerformLayout();
            pnlCaptchaImage.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
