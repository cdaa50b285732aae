/*
 * Drives a web login to bilibili through its passport pages, either by QR code or by user name,
 * RSA-encrypted password and captcha. The session cookie is kept in static fields. Each request
 * sends the accumulated cookie string and passes the cookies of its reply back through cookieAdd;
 * the captcha and QR paths first make a throwaway captcha request to seed that session. A
 * successful login copies the cookie into the shared config and saves it AES-encrypted to a file.
 * User reads that file back when constructed, and getUserInfo checks it against the account info
 * endpoint, retrying on failure.
 */
using System;
using System.Net;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Common;
using System.Net.Security;
using Gma.QrCodeNet.Encoding;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Dal.bi
{
    public static class Login
    {
        /// <summary>
        /// Cookie header sent with each request; cookieAdd rebuilds it and the login replies append
        /// to it.
        /// </summary>
        private static string BilibiliCookie;
        /// <summary>
        /// Holds the first DedeUserID value seen; it is set only while empty, so later replies
        /// cannot replace it.
        /// </summary>
        private static string tmpCookie;
        /// <summary>
        /// Key of the QR login in progress, set by GetQrImage and posted by GetLoginInfoHeart to
        /// ask for its state.
        /// </summary>
        private static string oauthKey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Login()
        {
            BilibiliCookie = "";
            tmpCookie = "";
            oauthKey = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetVerCodeImageHack()
        {
            // The random number in the query makes each captcha URL unique. The body is read and
            // dropped; only the cookies of the reply are kept.
            HttpWebRequest req = (HttpWebRequest)System.Net.WebRequest.Create(string.Format("{0}://passport.bilibili.com/captcha?r=", PubliConfig.HttpProt) + new Random().NextDouble().ToString());
            req.Headers.Add("Cookie", BilibiliCookie);
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            {
                StreamReader sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.Default);
                string s = sr.ReadToEnd();
                cookieAdd(res.Cookies);//添加cookie
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void cookieAdd(CookieCollection cookies)
        {
            // A reply without cookies leaves the header as it was. Otherwise the header is rebuilt
            // from just these two values, so a reply with no SESSDATA sets SESSDATA to empty.
            if (cookies.Count == 0) return;
            string SESSDATA = "";
            foreach (Cookie c in cookies)
            {
                if (c.Name == "DedeUserID")
                {
                    if (tmpCookie == "") tmpCookie = c.Value;
                }
                else if (c.Name == "SESSDATA")
                {
                    SESSDATA = c.Value;
                }
            }
            // For example, DedeUserID 42 and SESSDATA abc give "DedeUserID=42;SESSDATA=abc; ".
            BilibiliCookie = string.Format("DedeUserID={0};SESSDATA={1}; ", tmpCookie, SESSDATA);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetJsonAsync(out string oauthKey)
        {


            HttpWebRequest req = (HttpWebRequest)System.Net.WebRequest.Create(string.Format("{0}://passport.bilibili.com/web/login/index?r=", PubliConfig.HttpProt) + new Random().NextDouble().ToString());
            req.Headers.Add("Cookie", BilibiliCookie);
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            {
                StreamReader sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.Default);
                string s = sr.ReadToEnd();
                // The token and the key are cut from the raw page text between fixed markers, not
                // parsed as JSON, so they depend on the fields around them. LoginBilibili passes
                // the token as the RSA key and prepends the oauthKey to the password.
                string token = NewC.GetString(s, "\"token\":\"", "\",\"rsa\"");
                oauthKey = NewC.GetString(s, "oauthKey\":\"", "\"},\"area\"");
                cookieAdd(res.Cookies);//添加cookie
                return token;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetRSAHack(string key)
        {
            // Requests the given URL with the session cookie and keeps only the cookies of the
            // reply.
            HttpWebRequest req = (HttpWebRequest)System.Net.WebRequest.Create(key);
            req.Headers.Add("Cookie", BilibiliCookie);
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            {
                StreamReader sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.Default);
                string s = sr.ReadToEnd();
                cookieAdd(res.Cookies);//添加cookie
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap GetVerCodeImage()
        {
            // The first captcha request refreshes the session cookies, so the image request below
            // already carries them.
            GetVerCodeImageHack();
            ////请求图片
            HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(string.Format("{0}://passport.bilibili.com/captcha?r=", PubliConfig.HttpProt) + new Random().NextDouble().ToString());
            request.Referer = "https://passport.bilibili.com/login";
            request.Headers.Add("Accept-Language", "zh-CN,zh;q=0.9,en;q=0.8,ja;q=0.7,zh-TW;q=0.6");
            request.UserAgent = PubliConfig.UserAgent;
            // With no cookie yet, a CookieContainer is attached so that response.Cookies is filled
            // for cookieAdd.
            if (BilibiliCookie == "")
            {
                request.CookieContainer = new CookieContainer();
            }
            else
            {
                request.Headers.Add("Cookie", BilibiliCookie);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                Stream postData = response.GetResponseStream();
                using (Image retImage = Image.FromStream(postData))
                {
                    cookieAdd(response.Cookies);//添加cookie
                    // The image is copied into a new Bitmap because the one read from the stream
                    // is disposed when the using block ends.
                    return new Bitmap(retImage);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap GetQrImage()
        {
            GetVerCodeImageHack();
            var json = NewC.GET_HTTP(string.Format("{0}://passport.bilibili.com/qrcode/getLoginUrl", PubliConfig.HttpProt));
            var retData = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(json);
            // Any code other than "0" returns null, so callers must check before showing the
            // image.
            if (retData["code"].ToString() == "0")
            {
                var url = ((Dictionary<string, object>)retData["data"])["url"].ToString();

                oauthKey = ((Dictionary<string, object>)retData["data"])["oauthKey"].ToString();

                var QC = new QrCode();
                var enc = new QrEncoder(ErrorCorrectionLevel.H);
                // The login URL is encoded at the highest error-correction level, H.
                var b = enc.TryEncode(url, out QC);

                MemoryStream ms = new MemoryStream();
                // Renders a 171-pixel PNG with a two-module quiet zone into memory, which is then
                // loaded as the returned Bitmap. The stream is left open, since a GDI+ Bitmap
                // needs its source stream.
                new Gma.QrCodeNet.Encoding.Windows.Render.GraphicsRenderer(new Gma.QrCodeNet.Encoding.Windows.Render.FixedCodeSize(171, Gma.QrCodeNet.Encoding.Windows.Render.QuietZoneModules.Two), Brushes.Black, Brushes.White)
                .WriteToStream(QC.Matrix, System.Drawing.Imaging.ImageFormat.Png, ms);

                return new Bitmap(ms);
            }
            else
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLoginInfoHeart()
        {
            // Each call posts the stored key once and returns what the server reports about that
            // QR login.
            if (oauthKey != null)
            {
                var url = string.Format("{0}://passport.bilibili.com/qrcode/getLoginInfo", PubliConfig.HttpProt);
                System.Net.HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.KeepAlive = true;
                request.Referer = "https://passport.bilibili.com/login";
                request.Accept = "application/json, text/plain, */*";
                request.ContentType = "application/x-www-form-urlencoded;";
                request.UserAgent = PubliConfig.UserAgent;
                request.Headers.Add("Accept-Language", "zh-CN,zh;q=0.9,en;q=0.8,ja;q=0.7,zh-TW;q=0.6");
                request.Headers.Add("Origin", "https://passport.bilibili.com");
                request.Headers.Add("Cookie", BilibiliCookie);
                // The body is the single form field oauthKey=<key>, sent as UTF-8.
                byte[] buffer = Encoding.UTF8.GetBytes(string.Format("oauthKey={0}", oauthKey));
                request.ContentLength = buffer.Length;
                using (Stream outStream = request.GetRequestStream())
                {
                    outStream.Write(buffer, 0, buffer.Length);
                }

                HttpWebResponse retResponse = (HttpWebResponse)request.GetResponse();
                using (StreamReader sr = new StreamReader(retResponse.GetResponseStream(), Encoding.UTF8))
                {
                    string ret = sr.ReadToEnd();
                    var retData = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(ret);
                    // Code -4, like any reply that signs nobody in (it sets no cookie), is handed
                    // back as its data, before any cookie parsing. The caller reads the state in it.
                    if (retData["code"].ToString() == "-4" || retResponse.Headers["Set-Cookie"] == null) return retData["data"].ToString();
                    // Set-Cookie joins all cookies with commas. Dropping "HttpOnly," and splitting
                    // on ';' yields name=value pieces, and the hash, expiry and path pieces are
                    // skipped. For example, "SESSDATA=x; Path=/; HttpOnly, bili_jct=y" appends
                    // SESSDATA=x and bili_jct=y. A piece without '=' throws on kv[1] and is
                    // dropped by the empty catch.
                    var CooKies = retResponse.Headers["Set-Cookie"].ToString().Replace("HttpOnly,", "").Split(new[] { ';' });
                    foreach (var item in CooKies)
                    {
                        try
                        {
                            var kv = item.Split(new[] { '=' });
                            if (kv[0].Trim() == "DedeUserID__ckMd5") continue;
                            if (kv[0].Trim() == "expires") continue;
                            if (kv[0].Trim() == "Path") continue;
                            BilibiliCookie += string.Format("{0}={1}; ", kv[0].Trim(), kv[1].Trim());
                        }
                        catch { }
                    }
                    // The full cookie becomes the shared session for other requests and is written
                    // to disk; the raw reply text goes back to the caller.
                    Common.PubliConfig.BilibiliCookie = BilibiliCookie;
                    SaveCookies();
                    return ret;
                }
            }
            else
            {
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when the platform found no policy errors.
            return errors == SslPolicyErrors.None;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LoginBilibili(string UserName, string Password, string Code)
        {

            // The callback is set on ServicePointManager, which is process-wide, so it applies to
            // every later HTTPS request of the application as well.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

            string hash;
            var Token = GetJsonAsync(out hash).Replace("\\\\", "");

            // The oauthKey cut from the login page is prepended to the password, and the result is
            // RSA-encrypted with the page's token as the key.
            Password = Common.RSAFromPkcs8.encryptData(hash + Password, Token, "UTF-8");

            var client = string.Format("userid={0}&pwd={1}&captcha={2}",
            HttpUtility.UrlEncode(UserName, Encoding.UTF8), //这是+ URL编码执行UTF-8编码的域名密码相同的
            HttpUtility.UrlEncode(Password, Encoding.UTF8),
            Code);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("{0}://passport.bilibili.com/web/login/v2", PubliConfig.HttpProt));
            request.ProtocolVersion = HttpVersion.Version10; //这里是http 1。0 
            request.Method = "POST";
            request.KeepAlive = true;
            request.Referer = "https://passport.bilibili.com/login";
            request.Accept = "application/json, text/plain, */*";
            request.ContentType = "application/x-www-form-urlencoded;";
            request.UserAgent = PubliConfig.UserAgent;
            request.Headers.Add("Accept-Language", "zh-CN,zh;q=0.9,en;q=0.8,ja;q=0.7,zh-TW;q=0.6");
            request.Headers.Add("Origin", "https://passport.bilibili.com");
            request.Headers.Add("Cookie", BilibiliCookie);

            byte[] buffer = Encoding.UTF8.GetBytes(client);
            request.ContentLength = buffer.Length;
            using (Stream outStream = request.GetRequestStream())
            {
                outStream.Write(buffer, 0, buffer.Length);
            }


            HttpWebResponse retResponse = (HttpWebResponse)request.GetResponse();
            using (StreamReader sr = new StreamReader(retResponse.GetResponseStream(), Encoding.UTF8))
            {
                string ret = sr.ReadToEnd();
                var retData = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(ret);
                // A reply with more than two top-level keys is treated as a failure and no cookie
                // is stored. Its message comes from data.message, or from the top-level message
                // when data has none.
                if (retData.Count > 2)
                {
                    try
                    {
                        return ((Dictionary<string, object>)retData["data"])["message"].ToString();
                    }
                    catch
                    {
                        return retData["message"].ToString();
                    }
                }
                // Cookies are parsed the same way as in GetLoginInfoHeart and appended to the
                // session cookie.
                var CooKies = retResponse.Headers["Set-Cookie"].ToString().Replace("HttpOnly,", "").Split(new[] { ';' });
                foreach (var item in CooKies)
                {
                    try
                    {
                        var kv = item.Split(new[] { '=' });
                        if (kv[0].Trim() == "DedeUserID__ckMd5") continue;
                        if (kv[0].Trim() == "expires") continue;
                        if (kv[0].Trim() == "Path") continue;
                        BilibiliCookie += string.Format("{0}={1}; ", kv[0].Trim(), kv[1].Trim());
                    }
                    catch { }
                }
                Common.PubliConfig.BilibiliCookie = BilibiliCookie;

                SaveCookies();
                return ret;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SaveCookies()
        {
            try
            {
                // The cookie is stored AES-encrypted, and User decrypts it in its constructor. Any
                // encryption or write error is swallowed, so the session then exists only in
                // memory.
                var STr = Common.Aes.Encrypt_AES(Common.PubliConfig.BilibiliCookie);
                File.WriteAllText(Common.PubliConfig.BilibiliCookieFilePath, STr);
            }
            catch { }
        }
    }

    public class User
    {

        /// <summary>
        /// Set from the saved cookie file at construction and updated by getUserInfo from the
        /// server's answer.
        /// </summary>
        public bool IsLogin;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public User()
        {
            IsLogin = false;
            // The user counts as logged in only if the file exists and decrypts to a non-empty
            // string; a file that does not decrypt counts as none. The cookie is not checked
            // against the server here.
            if (File.Exists(PubliConfig.BilibiliCookieFilePath))
            {
                try { Common.PubliConfig.BilibiliCookie = Common.Aes.Decrypt_AES(File.ReadAllText(Common.PubliConfig.BilibiliCookieFilePath)); }
                catch { Common.PubliConfig.BilibiliCookie = ""; }
                IsLogin = PubliConfig.BilibiliCookie == "" ? false : true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mode.BilibiliUserInfo getUserInfo()
        {
            // N counts failed attempts. The loop retries at once, without delay, and gives up on
            // the seventh failure, when N++ > 5 first holds. It then returns a placeholder user
            // and clears both login flags.
            int N = 0;
            while (true)
            {
                try
                {
                    var retJson = NewC.GET_HTTP(string.Format("{0}://api.bilibili.com/x/web-interface/nav", PubliConfig.HttpProt), Common.PubliConfig.BilibiliCookie);
                    var retData = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(retJson);
                    // If data is missing or is not an object, retData becomes null, so the next
                    // lookup throws and counts as a failed attempt.
                    retData = retData["data"] as Dictionary<string, object>;
                    var b = new Mode.BilibiliUserInfo()
                    {
                        bcoins = Convert.ToInt32(retData["bcoins"]),
                        coins = Convert.ToInt32(retData["coins"]),
                        face = retData["face"].ToString(),
                        nameplateCurrent = retData["nameplate_current"].ToString(),
                        uName = retData["uname"].ToString(),
                        userStatus = retData["userStatus"].ToString(),
                        vipType = Convert.ToInt32(retData["vipType"]),
                        vipStatus = Convert.ToInt32(retData["vipStatus"]),
                        officialVerify = Convert.ToInt32(retData["authenticationStatus"])
                    };
                    // Only a fully parsed reply marks the user as logged in, both here and in the
                    // shared config.
                    Common.PubliConfig.BilibiliIsLogin = true;
                    this.IsLogin = true;
                    return b;
                }
                catch
                {
                    if (N++ > 5)
                    {
                        Common.PubliConfig.BilibiliIsLogin = false;
                        this.IsLogin = false;
                        return new Mode.BilibiliUserInfo() { uName = "未登录" };
                    }
                }
            }
        }
    }
}
