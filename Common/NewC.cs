/*
 * Static helpers for a downloading tool: they fetch pages over HTTP, cut text between markers,
 * convert Unix timestamps, hash and encrypt data, download and size files, build output file
 * names, and write per-item log files. GET_HTTP and POST_HTTP build RestSharp requests through
 * GetSource and PostSource. DownFile, GetFilePath and FfmpegIsReady read paths from PubliConfig.
 * Encrypt and Decrypt are layered overloads: string forms turn into Base64 and bytes, then reach
 * one TripleDES core keyed by an MD5 of the key bytes. Many methods catch every exception and
 * return "", 0 or false, so callers must test for those values rather than catch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using RestSharp;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Mode;

namespace Common
{
    public static class NewC
    {
        #region HTTP
        /// <summary>
        /// Wraps GetSource so a failed request never throws: the caller gets "" or, when retError
        /// is true, "GetError" followed by the exception text, which callers can detect by that
        /// prefix.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GET_HTTP(string url, string Cookie = "", bool retError = false)
        {
            try
            {
                return GetSource(url, Cookie);
            }
            catch (Exception ex)
            {
                string Error = ex.ToString();
                if (retError) return "GetError" + Error;
                return "";
            }
        }

        /// <summary>
        /// Same error contract as GET_HTTP, but the body is sent through PostSource as a
        /// form-encoded POST.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string POST_HTTP(string url, string PostData, string Cookie = "", bool retError = false)
        {
            try
            {
                return PostSource(url, PostData, Cookie);
            }
            catch (Exception ex)
            {
                string Error = ex.ToString();
                if (retError) return "GetError" + Error;
                return "";
            }
        }

        /// <summary>
        /// 通过URL获取页面HTML
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSource(string d, string o)//调用GetSource函数返回url的页面
        {
            // A new client per call, so no cookies or settings carry over between requests.
            RestClient restClient = new RestClient(d);//RestClient类声明restClient对象，并传入url参数
            restClient.ReadWriteTimeout = 15000;//ReadWriteTimeout：指示需要等待同步的读取和写入的毫秒数(读写两个方向)
            restClient.Timeout = 15000;//Timeout：确定超时之前，System.Net.HttpWebRequest 等待请求的响应的超时值（毫秒）
            RestRequest restRequest = new RestRequest(Method.GET);//RestRequest类声明restRequest对象
            restRequest.AddHeader("Accept-Language", "zh-CN");//用于初步进行的服务器协商
            restRequest.AddHeader("User-Agent", "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0)");//定义操作系统、浏览器和用户
            // The cookie string is read as "name=value" pairs separated by ';'. With "a=1; b=2" it
            // adds cookies a and b; an empty string or a pair without '=' makes the index 1 read
            // throw, and that pair is skipped.
            string[] strArray = o.Split(new char[] { ';' });//分割cookie值
            string str;
            for (int i = 0; i < strArray.Length; i++)
            {
                try
                {
                    string[] strArray2 = strArray[i].Split(new char[] { '=' });//分割cookie的名称和值
                    // Pairs whose name contains "Version" are not sent; the rest are trimmed on
                    // both sides.
                    if (!strArray2[0].Contains("Version"))
                        restRequest.AddCookie(strArray2[0].Trim().ToString(), strArray2[1].Trim().ToString());
                }
                catch
                {
                }
            }
            // Only the response body is returned; status code and headers are dropped, so an error
            // page comes back as ordinary content.
            IRestResponse irestResponse = restClient.Execute(restRequest);
            str = irestResponse.Content;
            return str;
        }

        /// <summary>
        /// 通过URL获取页面HTML，RestSharp
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string PostSource(string d, string o, string Cookies)
        {
            // Unlike GetSource, no timeouts are set here and every cookie pair is sent, including
            // "Version" ones.
            RestClient restClient = new RestClient(d);
            RestRequest restRequest = new RestRequest(Method.POST);
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            restRequest.AddHeader("Accept-Language", "zh-CN");
            string[] strArray = Cookies.Split(new char[] { ';' });
            string str;
            for (int i = 0; i < strArray.Length; i++)
            {
                try
                {
                    string[] strArray2 = strArray[i].Split(new char[] { '=' });
                    restRequest.AddCookie(strArray2[0].Trim().ToString(), strArray2[1].Trim().ToString());
                }
                catch
                {
                }
            }
            // With ParameterType.RequestBody the string o is sent as the raw body, so it must
            // already be URL-encoded form data such as "a=1&b=2".
            restRequest.AddParameter("application/x-www-form-urlencoded", o, ParameterType.RequestBody);
            IRestResponse irestResponse = restClient.Execute(restRequest);
            str = irestResponse.Content;
            return str;
        }

        /// <summary>
        /// Returns the text between the first tou and the first wei after it; empty tou or wei
        /// means the start or end of shuju. Example: shuju "a[x]b", tou "[", wei "]" gives "x".
        /// With pd true the markers are kept, giving "[x]". weiyi moves the end of the cut by that
        /// many characters. Any missing marker or bad offset lands in the catch and gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string shuju, string tou, string wei, bool pd = false, int weiyi = 0)//用于从字串shuju中，通过头尾获取内容
        {
            try
            {
                if (tou == string.Empty) tou = "<tou50w>";//如果头部无任何字符串，则头部为<tou50w>
                if (wei == string.Empty) wei = "<wei50w>";//如果尾部无任何字符串，则尾部为<wei50w>
                // The sentinels make the empty-marker defaults findable: an empty tou matches the
                // added head, an empty wei the added tail.
                shuju = "<tou50w>" + shuju + "<wei50w>";//在shuju前加头，后加尾
                string CidList = "";
                string str;
                if (pd)
                {
                    // The search for wei starts at tou's own position, so a wei equal to tou
                    // matches tou itself.
                    string SubStr = shuju.Substring(shuju.IndexOf(tou), shuju.Length - shuju.IndexOf(tou));
                    CidList = SubStr.Substring(0, SubStr.IndexOf(wei) + weiyi + wei.Length);
                }
                else
                {
                    string SubStr = shuju.Substring(shuju.IndexOf(tou), shuju.Length - shuju.IndexOf(tou));
                    CidList = SubStr.Substring(0, SubStr.IndexOf(wei) + weiyi + wei.Length);
                    // The longer marker is removed first, so removing a shorter marker cannot
                    // break up a longer one that contains it.
                    if (!(tou.Length < wei.Length))
                    {
                        CidList = CidList.Replace(tou, "").Replace(wei, "").Trim();
                    }
                    else
                    {
                        CidList = CidList.Replace(wei, "").Replace(tou, "").Trim();
                    }
                }
                // Strips the sentinels that survive when a default marker was used or the cut
                // reached the edge.
                str = CidList.Replace("<wei50w>", "").Replace("<tou50w>", "");
                return str;
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 转换时间函数.

        /// <summary>
        /// 将c# DateTime时间格式转换为Unix时间戳格式  C#时间转换为时间戳
        /// </summary>
        /// <param name="time">时间</param>
        /// <returns>Unix时间戳格式</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ConvertDateTimeInt(System.DateTime time)
        {
            // The 1970 epoch is shifted to local time, so the result counts seconds from local
            // midnight of 1970-01-01. The cast to int drops any fraction of a second.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return (int)(time - startTime).TotalSeconds;
        }
        /// <summary>
        /// 时间戳转时间格式
        /// </summary> 
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetTime(string timeStamp)//时间戳加上最初的时间，得出实际时间.
        {
            DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区.
            // Appending seven zeros multiplies the seconds by 10,000,000, the tick count per
            // second: "60" becomes 600000000 ticks, which is one minute. The string must hold
            // digits only, or long.Parse throws.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dateTimeStart.Add(toNow);
        }
        #endregion

        /// <summary>
        /// Joins the major and minor parts as decimal text and parses it: version 2.5 gives 25. A
        /// missing file or unreadable version info gives 99999999.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetVer(string FilePath)//判断文件的版本.
        {
            try
            {
                FileVersionInfo FV = FileVersionInfo.GetVersionInfo(FilePath);
                string Ver = string.Format("{0}{1}", FV.FileMajorPart, FV.FileMinorPart);
                return Convert.ToInt32(Ver);
            }
            catch
            {

            }
            return 99999999;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMD5HashFromFile(string fileName) //根据地址，获取MD5值.
        {
            try
            {
                // FileShare.ReadWrite lets the hash be taken while another process still has the
                // file open for writing.
                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    MD5 md5 = new MD5CryptoServiceProvider();//计算散列
                    byte[] retVal = md5.ComputeHash(file);//计算给定输入数据的哈希值
                    file.Close();

                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        // "x2" writes each byte as two lowercase hex digits, so the 16-byte hash
                        // becomes a 32-character string.
                        sb.Append(retVal[i].ToString("x2"));//返回16进制
                    }
                    return sb.ToString();//转换为字符串！、
                }
            }
            catch
            {
                // Any error, such as a missing file, gives "", which FfmpegIsReady relies on.
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Get_MD5(string str, bool code = false)
        {
            if (code)
            {
                // With code true it keeps 16 of the 32 hex characters, those at index 8 through
                // 23, in upper case.
                return get_MD5(str).ToUpper().Substring(8, 16);
            }
            else
            {
                return get_MD5(str).ToUpper();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String get_MD5(String sDataIn)
        {
            byte[] bytValue, bytHash;
            // The text is hashed as GB2312 bytes, so for non-ASCII input the result differs from
            // an MD5 of the UTF-8 bytes.
            bytValue = System.Text.Encoding.GetEncoding("GB2312").GetBytes(sDataIn);//可支持中文 
            System.Security.Cryptography.MD5 Md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            bytHash = Md5.ComputeHash(bytValue);//计算散列
            string sTemp = "";
            for (int i = 0; i < bytHash.Length; i++)
            {
                sTemp += bytHash[i].ToString("x2");//返回16进制
            }
            return sTemp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void KillProcess(string Name)
        {
            // Matching is a case-insensitive substring test, so every process whose name contains
            // Name is ended, not just an exact match.
            foreach (Process myProc in Process.GetProcesses())
            {
                try
                {
                    // A process that has exited or cannot be ended throws; the catch skips it and
                    // the loop goes on.
                    if (myProc.ProcessName.ToLower().Contains(Name.ToLower())) myProc.Kill();
                }
                catch
                {

                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetLog(int Av, double P, int Type, string Data)
        {
            // A log that stays unwritable is given up after a few tries.
            for (int tries = 0; tries < 5; tries++)
            {
                try
                {
                    string LogPath = Application.StartupPath + "\\Log\\";
                    if (!Directory.Exists(LogPath))
                        Directory.CreateDirectory(LogPath);
                    // One file per Av, Type and P value: Av 100, Type 2, P 1 writes to
                    // Log\100_2_1.txt under the program folder.
                    string fileName = LogPath + string.Format("{0}_{1}_{2}.txt", Av, Type, P);
                    // Each entry starts with a line break, so the file begins with an empty line
                    // and entries never run together.
                    File.AppendAllText(fileName, "\r\n" + string.Format("[{0}] {1}", DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒"), Data));
                    break;
                }
                catch
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }


        #region  代码区域

        /// <summary>
        /// 下载文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DownFile(string Url, string FilePath)
        {
            try
            {
                // When the curl executable configured in PubliConfig is present, the download is
                // handed to Curl.DownFile, which writes the same .tmp file; otherwise
                // HttpWebRequest streams it here.
                if (File.Exists(PubliConfig.CurlPath))
                {
                    Curl.DownFile(Url, FilePath + ".tmp", false);
                }
                else
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url);//HttpWebRequest发送Http请求.
                    req.Method = "GET";
                    req.Headers.Set("Pragma", "no-cache");
                    req.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0)";
                    req.Referer = Url;
                    req.CookieContainer = new CookieContainer();
                    req.ReadWriteTimeout = 2 * 60 * 1000;
                    using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())//HttpWebResponse获取HTTP响应
                    {
                        // The whole file is fetched, so a part left by a failed try is replaced.
                        using (FileStream fs = new FileStream(FilePath + ".tmp", FileMode.Create))
                        using (Stream st = res.GetResponseStream())
                        {
                            // The body is copied in 10 KB chunks until Read returns 0, so the
                            // whole file never has to sit in memory.
                            int chunkSize = 10 * 1024;
                            byte[] buffer = new byte[chunkSize];
                            int length = st.Read(buffer, 0, chunkSize);
                            while (length > 0)
                            {
                                fs.Write(buffer, 0, length);
                                length = st.Read(buffer, 0, chunkSize);
                            }
                        }
                        res.Close();
                        req.Abort();
                    }
                }
                // The target is replaced only after the download has finished, and the .tmp file
                // is then removed; on any failure the exception is swallowed and an earlier file
                // at FilePath stays as it was.
                File.Copy(FilePath + ".tmp", FilePath, true);
                File.Delete(FilePath + ".tmp");
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToGB2312(string str)
        {
            // Finds references with four hex digits such as "&#x00E9;". Group 1 is the high byte
            // and group 2 the low byte; they are stored low byte first, the order Encoding.Unicode
            // (UTF-16 little-endian) reads, giving U+00E9.
            MatchCollection matchlist = Regex.Matches(str, "&#x(\\w{2})(\\w{2});", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            byte[] bytes = new byte[2];
            foreach (Match match in matchlist)
            {
                bytes[0] = (byte)int.Parse(match.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                bytes[1] = (byte)int.Parse(match.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                str = str.Replace(match.ToString(), Encoding.Unicode.GetString(bytes));//用传入的字符相同的字符表示.
            }
            // "&nbsp;" is removed entirely rather than turned into a space.
            return str.Replace("&nbsp;", "");
        }
        /// 获取302网页的URL
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Get302Url(string Url)
        {
            try
            {
                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(Url);
                http.Referer = Url;
                // With automatic redirects off, the 3xx response itself is returned, so its
                // Location header holds the target. A response without that header, or any error,
                // gives "".
                http.AllowAutoRedirect = false;
                using (System.Net.WebResponse webResponse = http.GetResponse())
                {
                    string location = webResponse.Headers["Location"];
                    return location == null ? string.Empty : location;
                }
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region Encrypt 加密

        /// <summary>
        /// MD5加密
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] MakeMD5(byte[] original)
        {
            // Returns the 16-byte hash; Encrypt and Decrypt use it to turn a key of any length
            // into a TripleDES key.
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();//通过按块计算哈希表来计算对象的 MD5 哈希值
            byte[] keyhash = hashmd5.ComputeHash(original);//计算指定的字节数组的哈希值
            hashmd5 = null;
            return keyhash;
        }
        /// <summary>
        /// 对一个字符串进行加密
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Encrypt(byte[] original, byte[] key)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();//创建派生自 SymmetricAlgorithm 的加密对象，这些加密对象用于生成流模式的密码。
            // A 16-byte key makes TripleDES use two-key mode.
            des.Key = MakeMD5(key);//des.Key 获取或设置算法的密钥。
            // ECB with the provider's default padding: the output length is the input rounded up
            // to the next multiple of 8 bytes, with a full padding block when the input is already
            // a multiple.
            des.Mode = CipherMode.ECB;//用于在加密或解密时处理分组的分组模式，即确定 CipherMode 枚举的电子密码本(Electronic Code Book，ECB)模式。

            return des.CreateEncryptor().TransformFinalBlock(original, 0, original.Length);//加密后的字节
        }

        /// <summary>
        /// 对一个字符串进行解密
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Decrypt(byte[] encrypted, byte[] key)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            // Must match Encrypt's key derivation and mode exactly, or TransformFinalBlock fails
            // on the padding or yields garbage.
            des.Key = MakeMD5(key);
            des.Mode = CipherMode.ECB;
            return des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
        }

        //使用缺省密钥字符串加密/解密
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Encrypt(byte[] original)
        {
            // The key text is turned into bytes with Encoding.Default, the same way the string
            // overloads do, so byte and string forms with the default key decrypt each other.
            byte[] key = System.Text.Encoding.Default.GetBytes("DefautKey");
            return Encrypt(original, key);
        }

        /// <summary>
        /// 使用缺省密钥解密
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Decrypt(byte[] encrypted)
        {
            byte[] key = System.Text.Encoding.Default.GetBytes("DefautKey");
            return Decrypt(encrypted, key);
        }

        /// <summary>
        /// 加密方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(string original)
        {
            try
            {
                // On failure it returns the exception text instead of throwing, so the result is
                // not always Base64.
                return Encrypt(original, "DefautKey"); ;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        /// <summary> 解密 </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string original)
        {
            // The string Decrypt overloads all lead to Decrypt(string, string, Encoding) and
            // differ only in which key and output encoding they pass.
            return Decrypt(original, "DefautKey", Encoding.Default);
        }

        /// <summary>
        /// 解密方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string original, string key)
        {
            return Decrypt(original, key, Encoding.Default);
        }


        /// <summary>
        /// 使用缺省密钥字符串解密string
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string original, Encoding encoding)
        {
            return Decrypt(original, "DefautKey", encoding);
        }
        #endregion

        #region Encrypt 加密 解密

        /// <summary>
        /// 加密文本，返回base64编码的文本
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(string original, string key)
        {
            try
            {
                // Plain text and key both become bytes through Encoding.Default. Decrypting with
                // Encoding.Default as the output encoding gives back the original string.
                byte[] Original = Encoding.Default.GetBytes(original);//获取默认编码方式
                byte[] Key = Encoding.Default.GetBytes(key);

                return Convert.ToBase64String(Encrypt(Original, Key));
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }
        /// <summary>
        /// 解密base64编码的文本
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string encrypted, string key, Encoding encoding)
        {
            try
            {
                // Input that is not valid Base64, a wrong key or bad padding all end in the catch
                // and give "".
                byte[] Encrypted = Convert.FromBase64String(encrypted);
                byte[] Key = Encoding.Default.GetBytes(key);

                return encoding.GetString(Decrypt(Encrypted, Key));
            }
            catch
            {
                return "";
            }
        }
        #endregion

        /// <summary>
        /// Divides by 1024 until the value drops below 1024 or GB is reached: 1536 gives "1.50 KB",
        /// and 2048 GB stays "2048.00 GB".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatSize(double len)
        {
            string[]lenStr= { "B", "KB", "MB", "GB" };
            int i = 0;
            while (len >= 1024.0 && i + 1 < lenStr.Length) { ++i; len /= 1024.0; }
            string str = string.Format("{0:F} {1}", len, lenStr[i]);
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatFileName(string Name)
        {
            // Characters from this list are removed, not replaced: "a:b?.mp4" becomes "ab.mp4".
            string[] s1 = new string[] { "\\", "\"", ":", "?", "/", "\"", "|", "“", "”", "*", "!" };
            // Decoded first, so an encoded character is removed as well.
            Name = HttpUtility.HtmlDecode(Name);
            foreach (string s in s1)
            {
                Name = Name.Replace(s, "");
            }
            return Name;
        } 

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFilePath(double P, string Name, string PName, int Av, string Extension, string dirPath = "")
        {
            // A part name that is only a "P" plus one digit at its end, such as "P3", is dropped;
            // "P12" does not match, since the digit before the last is not "P".
            if (Regex.IsMatch(PName, "P\\d$")) PName = "";
            // Example: dirPath "D:\dl", Name "Show", PName "P1", Av 123, P 1, Extension "mp4".
            // PName becomes "", GetFileName gives "1.Show", and the path is
            // "D:\dl\1.Show_V123_1.mp4". An empty dirPath uses PubliConfig.DownloadDir.
            return string.Format(@"{0}\{1}_V{2}_{3}.{4}",
                string.IsNullOrEmpty(dirPath)?PubliConfig.DownloadDir:dirPath,
                GetFileName(P, Name, PName),
                Av,
                P,
                Extension);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetFileLength(string Url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Referer = "http://www.bilibili.com";
                request.Headers.Add("Pragma", "no-cache");
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0)";
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // ContentLength is -1 when the server sends no length; any request error gives 0
                // instead.
                long length = response.ContentLength;

                request.Abort();
                response.Close();
                return length;

            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Registers a URL scheme under HKEY_CLASSES_ROOT: the empty "URL Protocol" value marks the
        /// key as a protocol handler, and the open command starts this executable with "/" plus the
        /// full link. Writing there needs rights to HKEY_CLASSES_ROOT; without them the method
        /// returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegProtocol()
        {
            try
            {
                using (RegistryKey user = Registry.ClassesRoot.CreateSubKey("beltero"), shell = user.CreateSubKey("shell"), open = shell.CreateSubKey("open"),
                    command = open.CreateSubKey("command"))//创建新的项或打开现有的项并为其赋予写入的权限.
                {
                    user.SetValue("URL Protocol", "");
                    string strFileName = Application.ExecutablePath;
                    command.SetValue("", "\"" + strFileName + "\"" + " /%1");
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool FfmpegIsReady()
        {
            // The hash is taken before the existence check; a missing file gives "" from
            // GetMD5HashFromFile, which the Str != "" test rejects.
            string Str = GetMD5HashFromFile(PubliConfig.FFMPEGFilePath).ToUpper();
            // Both hashes are upper-cased, so the configured hash can be written in either case.
            if (File.Exists(PubliConfig.FFMPEGFilePath) && Str != "" && Str == PubliConfig.FFMPEGFileMD5.ToUpper())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds up the sizes of all files below dirPath, going into subfolders. A missing folder is
        /// created and counts as 0. Each call catches its own errors, so an unreadable subfolder
        /// adds whatever was counted before the error and the parent carries on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetDirLength(string dirPath)
        {
            long size = 0;
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(dirPath);
                if (!directoryInfo.Exists) { directoryInfo.Create(); return 0; }
                foreach (DirectoryInfo ChildDirectory in directoryInfo.GetDirectories())
                {
                    size += GetDirLength(ChildDirectory.FullName);
                }
                foreach (FileInfo fileInfo in directoryInfo.GetFiles())

                {
                    size += fileInfo.Length;
                }
            }
            catch
            {
            }
            return size;
        }

        /// <summary>
        /// Same units as FormatSize but with fixed thresholds and a throw on negative sizes: 1536
        /// gives "1.50 KB", 500 gives "500.00 B".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatFileSize(long fileSize)
        {
            if (fileSize < 0)
            {
                throw new ArgumentOutOfRangeException("fileSize");
            }
            else if (fileSize >= 1024 * 1024 * 1024)
            {
                return string.Format("{0:########0.00} GB", ((double)fileSize) / (1024 * 1024 * 1024));
            }
            else if (fileSize >= 1024 * 1024)
            {
                return string.Format("{0:####0.00} MB", ((double)fileSize) / (1024 * 1024));
            }
            else if (fileSize >= 1024)
            {
                return string.Format("{0:####0.00} KB", ((double)fileSize) / 1024);
            }
            else
            {
                return string.Format("{0:####0.00} B", fileSize);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Get_Rand_Int(int Start_Int,int End_Int)
        {
            // Each call seeds a new Random from a fresh Guid's hash, so calls made within the same
            // clock tick still give different values.
            Random Rnd_Num = new Random(Guid.NewGuid().GetHashCode());
            // End_Int is exclusive: Get_Rand_Int(1, 10) returns 1 through 9.
            return Rnd_Num.Next(Start_Int,End_Int);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileName(BilibiliPInfo Info)
        {
            // Same rules as GetFileName(double, string, string), taking the three values from
            // Info.
            if (Info.Name.Contains(Info.PName))
            {
                if (Info.Name.StartsWith(Info.P + "."))
                {
                    return Info.Name;
                }
                return string.Format("{0}.{1}", Info.P, Info.Name);
            }
            return string.Format("{0}.{1}", Info.Name, Info.PName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileName(double P, string Name, string PName)
        {
            // When Name already holds the part name, only the part number is put in front: P 2,
            // Name "Part One", PName "Part" gives "2.Part One". An empty PName is always
            // contained, so it takes this branch too.
            if (Name.Contains(PName))
            {
                // For a whole-number P, P + "." is text such as "2.", so a name already numbered
                // is returned as it is.
                if (Name.StartsWith(P + "."))
                {
                    return Name;
                }
                return string.Format("{0}.{1}", P, Name);
            }
            // Otherwise the part name is appended: Name "Intro", PName "Part" gives "Intro.Part".
            return string.Format("{0}.{1}", Name, PName);
        }
    }
}
