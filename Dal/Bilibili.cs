/*
 * Fetches video, season and download-address data from Bilibili over HTTP through NewC.GET_HTTP
 * and turns the answers into Mode objects. GetVideoInfo sends a signed API request first, falls
 * back to the video's HTML page with the configured cookie, follows a replacement av number when
 * the page carries the expiry marker, and hands the text to Data.ParseData. GetDownInfo asks
 * GetDownLoadURLB for durl entries, which tries the BLB-signed playurl address and then the
 * APP-signed one; if both give nothing, it retries with an anime CID found by getAnimeCIDForAv.
 * Season data comes from a seasoninfo JSONP address whose wrapper is stripped before the JSON is
 * parsed. The only shared state is read from PubliConfig (protocol, cookie, debug flag, temp
 * directory), and nothing is kept between calls.
 */
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Dal
{
    /// <summary>
    /// 获取Bilibili Av信息，结果：Mode.BilibiliVideo
    /// </summary>
    public static class Bilibili
    {

        #region 获取视频信息
        /// <summary>
        /// 获取视频信息
        /// </summary>
        /// <param name="Av">AV号</param>
        /// <param name="Page">分页，若为0则返回所有分页</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Mode.BilibiliVideo GetVideoInfo(int Av,int Page=1)
        {
            #region 第一次获取视频信息
            // isApiData tells ParseData whether result holds API JSON (true) or page HTML (false).
            // It becomes false whenever the web page is fetched instead.
            bool isApiData = true;
            Mode.BilibiliVideo video = new Mode.BilibiliVideo();

            // Placeholders are filled out of order: {0} is Av, {2} is Page and {1} is the current
            // time from ConvertDateTimeInt. Per the doc comment, a Page of 0 asks for all pages.
            string apiString = string.Format("appkey=YOUR_APP_KEY&id={0}&otype=json&page={2}&platform=android&ts={1}", Av, NewC.ConvertDateTimeInt(DateTime.Now), Page);
            // The sign is the lowercased MD5 of exactly the apiString text with the secret
            // appended. Any change to the parameter text after signing makes the sign stop
            // matching it.
            string url = string.Format("http://api.bilibili.com/view?{0}&sign={1}", apiString, NewC.Get_MD5(apiString + "YOUR_APP_SECRET", false).ToLower(), PubliConfig.HttpProt);
            string result = NewC.GET_HTTP(url,"", PubliConfig.Debug);
            if (PubliConfig.Debug)
            {
                // In debug mode the request URL and the raw answer are written to the temp
                // directory. Write errors are swallowed so that debugging output never stops the
                // lookup.
                try { File.WriteAllText(PubliConfig.TempDir + "urlAPIString.txt", url); File.WriteAllText(PubliConfig.TempDir + "api_View.txt", result); }
                catch { }
            }
            // The API answer counts as refused when it holds one of these codes, is empty, or
            // contains one of the listed page markers. In that case the web page is read with the
            // login cookie instead, and isApiData is set to false so ParseData treats the text as
            // HTML.
            if (result.Contains("\"code\":2")||result.Contains("\"code\":4")|| result.Contains("\"code\":403")||result==""||result.Contains("è®¿é—®æƒé™")||result.Contains("æ²¡æ‰¾åˆ°")|| result.Contains("notFoundPage"))
            {
                isApiData = false;
                result = NewC.GET_HTTP(string.Format("{0}://www.bilibili.com/video/av{1}", PubliConfig.HttpProt,Av), PubliConfig.BilibiliCookie, PubliConfig.Debug);
                if (PubliConfig.Debug)
                {
                    try { File.WriteAllText(PubliConfig.TempDir + "api_ViewHTML.txt", result); }
                    catch { }
                }
            }
            // The new av number is cut from the first text between "a href="/video/av" and "/"" in
            // the lowercased page. For example, a link "/video/av123/" yields 123, and the page
            // for av123 is fetched next. Text that does not parse as an int throws.
            if(result.Contains("该视频已失效"))//失效而存在新的AV
            {
                var newAv = NewC.GetString(result.ToLower(), "a href=\"/video/av", "/\"");
                int av = 0;
                if (!int.TryParse(newAv, out av))
                {
                    throw new Exception("获取视频信息失败");
                }
                // Av is overwritten so that the number passed to ParseData matches the page that
                // was actually read.
                Av = av;
                result = NewC.GET_HTTP(string.Format("{0}://www.bilibili.com/video/av{1}", PubliConfig.HttpProt, Av), PubliConfig.BilibiliCookie, false);
            }
            // If parsing the API answer fails, a second attempt reads the HTML page. If the text
            // was already HTML (isApiData is false), the failure goes to the caller.
            try
            {
                video=Dal.Data.ParseData(result, Av,isApiData);
            }
            catch
            {
                // Only a failed parse of API JSON gets a second try. This block repeats the HTML
                // fetch and the expiry-marker redirect from the first pass.
                if (isApiData)
                {
                    //尝试第二次HTML获取
                    isApiData = false;
                    result = NewC.GET_HTTP(string.Format("{0}://www.bilibili.com/video/av{1}", PubliConfig.HttpProt, Av), PubliConfig.BilibiliCookie, false);
                    if (result.Contains("该视频已失效"))//失效而存在新的AV
                    {
                        var newAv = NewC.GetString(result.ToLower(), "a href=\"/video/av", "/\"");
                        int av = 0;
                        if (!int.TryParse(newAv, out av))
                        {
                            throw new Exception("获取视频信息失败");
                        }
                        Av = av;
                        result = NewC.GET_HTTP(string.Format("{0}://www.bilibili.com/video/av{1}", PubliConfig.HttpProt, Av), PubliConfig.BilibiliCookie, false);
                    }
                    // An exception from this second parse is not caught here and reaches the
                    // caller.
                    video = Data.ParseData(result, Av, isApiData);
                }
                else throw;
            }
            return video;
            #endregion
        }
        #endregion
        #region 获取指定CID、av下载地址。
        /// <summary>
        /// 获取指定CID、av下载地址。
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="isMP4"></param>
        /// <param name="qu"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Mode.bilibiliDownInfo GetDownLoadURLB(int cid, bool isMP4 = true, int qu = -1)
        {
            // CID is set and Durls is created before any request, so a lookup that finds no
            // address returns an empty list rather than null.
            Mode.bilibiliDownInfo info = new Mode.bilibiliDownInfo();
            info.CID = cid;
            info.Durls = new List<Mode.DownInfoDurl>();
            var result = NewC.GET_HTTP(GetDownLoadURL(cid, qu, isMP4), "", true);
            // Each match captures order, length, size and the first URL of one <durl> block. The
            // pattern only matches when these elements appear in exactly this order with no
            // whitespace between the tags.
            var matchs = System.Text.RegularExpressions.Regex.Matches(result, "<durl><order>(\\d+)</order><length>(\\d+)</length><size>(\\d+)</size><url><!\\[CDATA\\[(.+?)\\]\\]></url>.+?</durl>");
            // When the BLB-signed address gives no durl entries, the APP-signed address is
            // requested. The regex then runs again on whichever answer result now holds.
            if (matchs.Count == 0)
            {
                result = NewC.GET_HTTP(GetDownLoadURLBAPP(cid, qu, isMP4), "", true);
            }
            matchs = System.Text.RegularExpressions.Regex.Matches(result, "<durl><order>(\\d+)</order><length>(\\d+)</length><size>(\\d+)</size><url><!\\[CDATA\\[(.+?)\\]\\]></url>.+?</durl>");
            foreach (System.Text.RegularExpressions.Match m in matchs)
            {
                // Every CDATA section followed by a closing tag inside the block is collected.
                // Urls therefore holds the main address first, then any further addresses in that
                // block, each trimmed.
                var cdata = System.Text.RegularExpressions.Regex.Matches(m.ToString(), "<\\!\\[CDATA\\[(.+?)\\]\\]></\\w+?>");
                string[] urls = new string[cdata.Count];
                for (int i = 0; i < cdata.Count; i++)
                {
                    urls[i] = cdata[i].Groups[1].Value.Trim();
                }
                // The captured groups are digits only, but an order value too large for Int32
                // makes Convert.ToInt32 throw OverflowException.
                info.Durls.Add(
                new Mode.DownInfoDurl
                {
                    Order = Convert.ToInt32(m.Groups[1].Value),
                    Length = Convert.ToInt64(m.Groups[2].Value),
                    Size = Convert.ToInt64(m.Groups[3].Value),
                    Urls = urls
                }
                );
            }
            return info;
        }
        #endregion
        #region 获取Bilibili视频下载地址
        /// <summary>
        /// 获取Bilibili视频下载地址
        /// </summary>
        /// <param name="Pinfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Mode.bilibiliDownInfo GetDownInfo(Mode.BilibiliPInfo Pinfo)
        {
            // The video's own Cid is tried first, with the Mp4 flag and quality taken from Pinfo.
            Mode.bilibiliDownInfo result = GetDownLoadURLB(Pinfo.Cid, Pinfo.IsMp4, Pinfo.Qu);
            if (result.Durls.Count == 0)
            {
                // A stored AnimeCID is reused. Otherwise it is looked up from the av number and
                // written back into Pinfo, so later calls with the same Pinfo skip that lookup. If
                // the lookup gives 0, the empty result is returned.
                if (Pinfo.AnimeCID > 0)
                {
                    result = GetDownLoadURLB(Pinfo.AnimeCID, Pinfo.IsMp4, Pinfo.Qu);
                }
                else
                {
                    Pinfo.AnimeCID = getAnimeCIDForAv(Pinfo.Av);
                    if (Pinfo.AnimeCID > 0)
                    {
                        result = GetDownLoadURLB(Pinfo.AnimeCID, Pinfo.IsMp4, Pinfo.Qu);
                    }
                }
            }
            return result;
        }
        #endregion
        #region 获取番剧信息
        /// <summary>
        /// 获取番剧信息
        /// </summary>
        /// <param name="AnimeID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, Object> GetAnimeDownStr(int AnimeID)
        {
            string result;
            string url = string.Format("http://bangumi.bilibili.com/jsonp/seasoninfo/{0}.ver?callback=seasonListCallback&jsonp=jsonp&_={1}tatic=1&mobi_app={2}", AnimeID, NewC.ConvertDateTimeInt(DateTime.Now), PubliConfig.HttpProt);
            result = NewC.GET_HTTP(url, "", false);

            // A null return makes GetAnimeDownString throw when it reads dic["title"], and that
            // exception is rethrown to its caller.
            if ((!result.Contains("seasonListCallback")) || result.Trim() == String.Empty)
            {
                return null;
            }
            else
            {
                // This strips the JSONP prefix and its closing ");" and turns escaped "\/" back
                // into "/" before the JSON is parsed.
                result = result.Replace("seasonListCallback(", "").Replace("\\/", "/").TrimEnd(' ', '\r', '\n', ';', ')');
                // Only the "result" object is returned. The as cast gives null when that entry is
                // not a dictionary.
                return Common.JsonToDictionary.ToDictionaryForJavaScriptSerializer(result)["result"] as Dictionary<string, Object>;
            }
        }

        /// <summary>
        /// 获取番剧信息
        /// </summary>
        /// <param name="AnimeID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Mode.BilibiliSP GetAnimeDownString(int AnimeID)
        {
            try
            {
                Dictionary<string, object> dic = GetAnimeDownStr(AnimeID);
                Mode.BilibiliSP bsi = new Mode.BilibiliSP();
                bsi.SpID = AnimeID;
                // The title, cover, evaluate, weekday, seasons and episodes keys are read
                // directly, so a missing key throws KeyNotFoundException. is_finish and is_started
                // default to 0 when absent.
                bsi.Title = dic["title"].ToString();
                bsi.Cover = dic["cover"].ToString();
                // Line breaks are removed from the description in all three spellings: "<br/>",
                // "<br />" and "<br>".
                bsi.Description = dic["evaluate"].ToString().Replace("<br/>", "").Replace("<br />", "").Replace("<br>", "");
                bsi.IsFinish = dic.ContainsKey("is_finish") ? Convert.ToInt32(dic["is_finish"]) : 0;
                bsi.IsStared = dic.ContainsKey("is_started") ? Convert.ToInt32(dic["is_started"]) : 0;
                bsi.Weekday = Convert.ToInt32(dic["weekday"]);
                // Seasons and Episodes are kept only when the parsed value is exactly an
                // ArrayList; any other value leaves them null.
                bsi.Season = null != dic["seasons"] && dic["seasons"].GetType() == typeof(ArrayList) ? (dic["seasons"] as ArrayList) : null;
                bsi.Episodes = null != dic["episodes"] && dic["episodes"].GetType() == typeof(ArrayList) ? (dic["episodes"] as ArrayList) : null;
                return bsi;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region 电影ID转化到视频ID
        /// <summary>
        /// 电影ID转化到视频ID
        /// </summary>
        /// <param name="MovieID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetAvForMovieID(int MovieID)
        {
            string result;
            int bs;
            try
            {
                // The av number is cut from the HTML-escaped text between "vid":"av and ","pic".
                // Any failure in the fetch or the conversion yields 0, so callers must read 0 as
                // not found.
                result = NewC.GET_HTTP(string.Format("{0}://www.bilibili.com/movie/{1}.html", PubliConfig.HttpProt, MovieID), "", false);
                bs = Convert.ToInt32(NewC.GetString(result, "&quot;vid&quot;:&quot;av", "&quot;,&quot;pic&quot;"));
            }
            catch
            {
                bs = 0;
            }
            return bs;
        }
        #endregion

        #region 用于获取视频地址(BLB)
        /// <summary>
        /// 用于获取视频地址(BLB)
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="qu"></param>
        /// <param name="isMp4"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDownLoadURL(int cid, int qu, bool isMp4 = true)
        {
            // Parameters are sorted by key, joined with "&" with the trailing "&" dropped, and
            // signed with the MD5 of that text plus the decrypted secret. For example, cid 1001
            // with qu -1 and isMp4 true gives "appkey=…&cid=1001&qn=json&quality=2". Here "qn"
            // sorts before "quality" because n precedes u.
            string appsec = "YOUR_ENCRYPTED_APP_SECRET";
            string cut = string.Empty;
            IDictionary<string, string> dic = new Dictionary<string, string>();

            dic.Add("appkey","YOUR_APP_KEY");
            dic.Add("cid", cid.ToString());
            // A qu of -1 means no quality number was chosen, so qn carries "json" or "xml".
            // Otherwise qn carries the number. In both cases quality is 2 for MP4 and 3 otherwise.
            if (qu == -1)
            {
                dic.Add("quality", isMp4 ? "2" : "3");
                dic.Add("qn", isMp4 ? "json" : "xml");
            }
            else
            {
                dic.Add("quality", isMp4 ? "2" : "3");
                dic.Add("qn", qu.ToString());
            }
            var arg = dic.OrderBy(objDic => objDic.Key);
            StringBuilder sb = new StringBuilder();
            foreach (var item in arg)
            {
                sb.Append(item.Key + "=" + item.Value + "&");
            }
            cut = GetMD5(Encoding.UTF8.GetBytes(sb.ToString().Substring(0, sb.Length - 1) + NewC.Decrypt(appsec, "YOUR_DECRYPT_KEY"))).ToLower();
            string xml = String.Format("http://interface.bilibili.com/playurl?",PubliConfig.HttpProt) + sb.ToString().Substring(0, sb.Length - 1) + "&sign=" + cut;
            return xml;
        }
        #endregion
        #region 用于获取视频地址(APP)
        /// <summary>
        /// 用于获取视频地址(APP)
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="qu"></param>
        /// <param name="isMp4"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDownLoadURLBAPP(int cid, int qu, bool isMp4 = true)
        {
            // This variant adds platform and ts and signs with its own encrypted secret. After
            // sorting, the order is appkey, cid, platform, qn, quality, ts. Because ts is the
            // current time, the sign differs from call to call.
            string appsec = "YOUR_ENCRYPTED_APP_SECRET_ANDROID";
            string cut = string.Empty;
            IDictionary<string, string> dic = new Dictionary<string, string>();

            dic.Add("appkey", "YOUR_APP_KEY");
            dic.Add("platform", "android");
            dic.Add("ts", NewC.ConvertDateTimeInt(DateTime.Now).ToString());
            dic.Add("cid", cid.ToString());
            if (qu == -1)
            {
                dic.Add("quality", isMp4 ? "2" : "3");
                dic.Add("qn", isMp4 ? "json" : "xml");
            }
            else
            {
                dic.Add("quality", isMp4 ? "2" : "3");
                dic.Add("qn", qu.ToString());
            }
            var arg = dic.OrderBy(objDic => objDic.Key);
            StringBuilder sb = new StringBuilder();
            foreach (var item in arg)
            {
                sb.Append(item.Key + "=" + item.Value + "&");
            }
            cut = GetMD5(Encoding.UTF8.GetBytes(sb.ToString().Substring(0, sb.Length - 1) + NewC.Decrypt(appsec, "YOUR_DECRYPT_KEY"))).ToLower();
            string xml = String.Format("http://interface.bilibili.com/playurl?", PubliConfig.HttpProt) + sb.ToString().Substring(0, sb.Length - 1) + "&sign=" + cut;
            return xml;
        }
        #endregion
        #region 获取MD5
        /// <summary>
        /// 获取MD5
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetMD5(byte[] data)
        {
            string result = "";
            byte[] hash;
            // Each hash byte becomes two lowercase hex digits, so a 16-byte MD5 gives 32
            // characters; for example, byte 0x0A becomes "0a".
            using (MD5 md5 = MD5.Create()) hash = md5.ComputeHash(data);
            for (int i = 0; i < hash.Length; i++)
            {
                result += hash[i].ToString("x2");

            }
            return result;
        }
        #endregion

        #region 登录获取Cookies
        /// <summary>
        /// 登录获取Cookies
        /// </summary>
        /// <param name="Username"></param>
        /// <param name="Password"></param>
        /// <param name="Code"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Login(string Username, string Password, string Code)
        {
            string result = "";
            result = bi.Login.LoginBilibili(Username, Password, Code);
            return "";
        }



        #endregion

        /// <summary>
        /// 获取av对应的AnimeCID
        /// </summary>
        /// <param name="Av"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int getAnimeCIDForAv(int Av)
        {
            try
            {
                // The video page is fetched with the login cookie. An episode number is then cut
                // from between "bangumi/play/ep" and "" report-scm". Empty text means no episode
                // link was found, and the method returns 0.
                string url = string.Format("{0}://www.bilibili.com/video/av{1}", PubliConfig.HttpProt, Av);
                string html = NewC.GET_HTTP(url, PubliConfig.BilibiliCookie, false);

                html = html.Replace("404 Not Found", "");

                string AnimeEid = NewC.GetString(html, "bangumi/play/ep", "\" report-scm");
                int eid = 0;
                if (!string.IsNullOrEmpty(AnimeEid))
                    eid = Convert.ToInt32(AnimeEid);
                else
                    return 0;
                // The number found after "ep" is placed where the season number goes in the
                // seasoninfo address. The JSONP wrapper is then cut off at 392 before parsing.
                url = string.Format("http://bangumi.bilibili.com/jsonp/seasoninfo/{0}.ver?callback=seasonListCallback&jsonp=jsonp&_={1}", eid, NewC.ConvertDateTimeInt(DateTime.Now));
                html = NewC.GET_HTTP(url, PubliConfig.BilibiliCookie, false);
                html = NewC.GetString(html, "seasonListCallback(", ");");
                Dictionary<string, object> tDic = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(html);
                var result = tDic["result"] as Dictionary<string, object>;
                ArrayList episodes = result["episodes"] as ArrayList;
                // The first episode whose av_id text equals Av gives the returned cid. Any
                // exception, such as a network error, a missing key or an entry that is not a
                // dictionary, is swallowed and the method returns 0.
                foreach (Dictionary<string, object> ep in episodes)
                {
                    if (ep["av_id"].ToString() == Av.ToString())
                    {
                        return Convert.ToInt32(ep["cid"]);
                    }
                }
            }
            catch
            {
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int getAnimeCIDForAnimeIDAndEpisodeID(int AnimeID, int EpisodeID)
        {
            // tRepCount++ < 3 allows three retries after the first attempt, so at most four
            // requests are made, with a one-second pause before each retry. After that the method
            // returns 0.
            int tRepCount = 0;
            while (true)
            {
                try
                {
                    string bangumiNumberApiString = string.Format("http://bangumi.bilibili.com/jsonp/seasoninfo/{0}.ver?callback=seasonListCallback&jsonp=jsonp", AnimeID);
                    string jsonString = NewC.GET_HTTP(bangumiNumberApiString, PubliConfig.BilibiliCookie, false);
                    jsonString = NewC.GetString(jsonString, "seasonListCallback(", ");");
                    Dictionary<string, object> jsonDict = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(jsonString);
                    // Here "result" is expected to be an array of episode entries. If the cast
                    // fails, control goes to the catch block and the request is retried.
                    foreach (Dictionary<string, object> tAnimeEpData in (ArrayList)jsonDict["result"])
                    {
                        // An entry matches when its cid text equals EpisodeID, so a found value
                        // always equals EpisodeID. A successful parse with no match returns 0
                        // without retrying.
                        if (tAnimeEpData["cid"].ToString() == EpisodeID.ToString())
                        {
                            return Convert.ToInt32(tAnimeEpData["cid"]);
                        }
                    }
                    return 0;
                }
                catch
                {
                    if (tRepCount++ < 3)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }
                    return 0;
                }
            }
        }
    }
}
