/*
 * Turns either the text of a video page or, when ApiData is set, a JSON API reply into a
 * BilibiliVideo with title, description, uploader, times, category and a list of parts. ParseData
 * fills the fields from the text and then passes the same text and the partly filled video to
 * ParseParts. ParseParts tries three list-item layouts in turn and otherwise falls back to
 * getCIDFromhtmlcode for content ids, which may fetch pages and API replies over the network.
 * GetUpImage posts the uploader id to fetch an avatar into the video it gets by ref, and formatCID
 * swaps a content id for one looked up by sid and ssid. Most single steps swallow their own
 * failures and leave defaults such as 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Mode;
using System.Runtime.CompilerServices;

namespace Dal
{
    public static class Data
    {

        /// <summary>
        /// Av is always set on the result. On the API path a login, missing-content or bare code
        /// reply returns early with only a status text in Title and an empty part list. On the page
        /// path the login check gives the same kind of early result, and any exception is rethrown
        /// to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BilibiliVideo ParseData(string HtmlCode, int Av, bool ApiData = false)
        {
            BilibiliVideo res = new BilibiliVideo();
            res.Av = Av;
            if (ApiData)
            {
                res.DownLoadData = new List<BilibiliPInfo>();
                var D = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(HtmlCode);
                #region 判断是否需要登录
                if (HtmlCode.Contains("Not Login"))
                {
                    // The status text depends on whether a cookie is configured: an empty
                    // BilibiliCookie gives "账号信息过期", any other value gives "登陆失败".
                    res.Title = Common.PubliConfig.BilibiliCookie == "" ? "账号信息过期" : "登陆失败";
                    return res;
                }
                else if (HtmlCode.Contains("视频不见了") || HtmlCode.Contains("稿件不存在"))
                {
                    res.Title = "内容不存在";
                    return res;
                }
                else if (D.Count == 2 && D.Keys.Contains("code"))
                {
                    // A reply with exactly two top-level keys, one of them "code", is treated as
                    // an error reply and its code becomes the title. For example,
                    // {"code":-404,"message":"x"} gives Title "-404".
                    res.Title = D["code"].ToString();
                    return res;
                }
                #endregion
                // Fields are read by top-level key through GetValue, so a missing key yields an
                // empty string rather than a KeyNotFoundException.
                res.Title = System.Web.HttpUtility.HtmlDecode(GetValue(D, "title").ToString());
                res.Title = Common.NewC.FormatFileName(res.Title);
                // Tags are stripped after the first decode and the text is decoded again, so
                // escaped markup such as "&lt;b&gt;" is removed as well.
                res.Title = Regex.Replace(res.Title, @"<.*?>", "");
                try { res.Title = HttpUtility.HtmlDecode(res.Title); }
                catch { }
                res.Description = System.Web.HttpUtility.HtmlDecode(GetValue(D, "desc").ToString()); ;
                res.Description = Regex.Replace(res.Description, @"<.*?>", "");
                // Entities still present after the single decode, such as doubly escaped quotes,
                // are removed outright rather than decoded.
                res.Description = res.Description.Replace("&quot;", "").Replace("&#39;", "");
                res.Up = System.Web.HttpUtility.HtmlDecode(GetValue(D, "name").ToString()); ;
                // A create value that cannot be parsed as a date stores 0. The page path below
                // uses the current time instead.
                try { res.BilibiliTime = Common.NewC.ConvertDateTimeInt(Convert.ToDateTime(GetValue(D, "create").ToString())); }
                catch { res.BilibiliTime = 0; }
                res.UpImage = GetValue(D, "face").ToString();
                // A missing mid gives "", which Convert.ToInt32 rejects, so UPID becomes 0.
                try { res.UPID = Convert.ToInt32(GetValue(D, "mid").ToString()); }
                catch { res.UPID = 0; }
                // Addtime is only set on this API path. The page path leaves it as the new object
                // had it.
                res.Addtime = Common.NewC.ConvertDateTimeInt(DateTime.Now);
                res.LastUpdateTime = Common.NewC.ConvertDateTimeInt(DateTime.Now);
                res.Img = GetValue(D, "cover").ToString();
                res.SubSort = GetValue(D, "subtitle").ToString();
                string BilibiliTypeName = res.SubSort;
                // Maps the sub-category name to a top-level Sort. Any name not listed, including
                // an empty one, falls to "游戏"; for example "翻唱" gives "音乐". Two cases that differ
                // only in their separator characters both map to "动画".
                switch (BilibiliTypeName)
                {
                    case "原生浆果":
                    case "综合":
                    case "经验心得":
                    case "演讲•公开课":
                    case "综艺":
                    case "手工":
                    case "科学实验室":
                    case "社会·法律·人文":
                    case "宅舞":
                    case "单机联机":
                    case "网游·电竞":
                    case "Stand Up": res.Sort = "生活"; break;
                    case "短片": res.Sort = "电影"; break;
                    case "原创音乐":
                    case "翻唱":
                    case "演奏":
                    case "VOCALOID·UTAU":
                    case "TV节目":
                    case "音乐选集": res.Sort = "音乐"; break;
                    case "短片原创":
                    case "配音":
                    case "明星": res.Sort = "娱乐"; break;
                    case "设计•创意":
                    case "影视剪辑":
                    case "短片·手书·配音":
                    case "特摄":
                    case "人力VOCALOID":
                    case "布袋戏": res.Sort = "动画"; break;
                    case "轻小说":
                    case "新番吐槽":
                    case "动画杂谈": res.Sort = "文章"; break;
                    case "欧美电影":
                    case "日本电影":
                    case "国产电影":
                    case "其他国家": res.Sort = "番剧"; break;
                    case "日系剧":
                    case "国产动画":
                    case "海外剧":
                    case "纪录片":
                    case "资讯": res.Sort = "纪录"; break;
                    case "短片•手书•配音": res.Sort = "动画"; break;
                    default: res.Sort = "游戏"; break;

                }
                // The JSON text is searched with the same HTML list-item patterns as a page.
                res.DownLoadData=             
                            ParseParts(HtmlCode, res);
                return res;
            }
            try
            {
                bool needsLogin = false;
                // A match on any configured phrase counts as a login failure, and the first match
                // ends the scan.
                foreach (string phrase in Common.PubliConfig.NeedLoginKeys)
                {
                    if (HtmlCode.Contains(phrase)) { needsLogin = true; break; }
                }
                if (needsLogin)
                {
                    res.Title = Common.PubliConfig.BilibiliCookie == "" ? "账号信息过期" : "登陆失败";
                    res.DownLoadData = new List<BilibiliPInfo>();
                    return res;
                }
                // A timeout reply is raised as an exception carrying that text. The outer catch
                // rethrows it, so it reaches the caller.
                if (HtmlCode.StartsWith("Request Timeout:"))
                    throw new Exception(HtmlCode);
                // The title is the text between the first "title":" and the following ",". It is
                // then cut at the site suffix when that is present, otherwise at an underscore.
                res.Title = Common.NewC.GetString(HtmlCode, "title\":\"", "\",\"");
                if (res.Title.Contains("_哔哩哔哩 (゜-゜)つロ 干杯~-bilibili"))
                    res.Title = Common.NewC.GetString(res.Title, "", "_哔哩哔哩 (゜-゜)つロ 干杯~-bilibili");
                else
                    res.Title = Common.NewC.GetString(res.Title, "", "_");
                // Full-width ampersand and angle brackets are turned into ASCII first, so that the
                // following regex also strips tags written with full-width brackets.
                res.Title = res.Title.Replace("＆", "&").Replace("＜", "<").Replace("＞", ">").Trim();
                res.Title = Regex.Replace(res.Title, @"<.*?>", "");
                try { res.Title = HttpUtility.HtmlDecode(res.Title); }
                catch { }
                res.Title = Common.NewC.FormatFileName(res.Title);
                //简介
                res.Description = Common.NewC.GetString(HtmlCode, ",\"description\":\"", "\",\"area_id\":");
                // When the first end marker finds nothing, a second end marker is tried. A third
                // pattern, with a space after the colon, is tried further down.
                if (res.Description == "") res.Description = Common.NewC.GetString(HtmlCode, ",\"description\":\"", "\",\"source\":{");
                res.Description = Regex.Replace(res.Description, @"<.*?>", "");
                // UpSign holds the raw block between these markers and may still contain markup.
                res.UpSign = Common.NewC.GetString(HtmlCode, "<div class=\"user-info\">", "user-attention");
                if (res.Description == string.Empty) res.Description = Common.NewC.GetString(HtmlCode, ",\"description\": \"", "＞");
                res.Description = res.Description.Replace("\\n ", "");
                res.Key = Common.NewC.GetString(HtmlCode, "name=\"keywords\" content=\"", "\",\"area_id\":");
                //投稿信息
                string TougaoTime = Common.NewC.GetString(HtmlCode, "<div class=\"video-data\">发表于", ">");

                // An empty match, or one longer than 100 characters, is treated as a failed match
                // and retried with the breadcrumb time markup.
                if (TougaoTime == string.Empty || TougaoTime.Length > 100)
                    TougaoTime = Common.NewC.GetString(HtmlCode, "<span class=\"a-crumbs\">投稿：<span class=\"time\">", "\",\"area_id\":");
                res.Up = Common.NewC.GetString(HtmlCode, "\" class=\"name\">", "</a>");
                try
                {
                    // A value between the markers that is not numeric leaves UPID unchanged.
                    res.UPID = Convert.ToInt32(Common.NewC.GetString(HtmlCode, "//space.bilibili.com/", "\" class=\"name\">"));
                }
                catch { }
                // A name match that runs into a video link is discarded, and an empty uploader
                // name becomes "bilibili".
                if (res.Up.Contains("<a href=\"//www.bilibili.com/video/")) res.Up = "";
                if (res.Up == string.Empty) res.Up = "bilibili";
                // Uses the first date-time in the page, such as "2015-03-01 12:05:09". With no
                // match, indexing [0] throws and the current time is stored instead.
                try { res.BilibiliTime = Common.NewC.ConvertDateTimeInt(Convert.ToDateTime(Regex.Matches(HtmlCode, "[0-9]{4}-[0-9]{2}-[0-9]{2} [0-9]+:[0-9]+:[0-9]+")[0].ToString())); }
                catch { res.BilibiliTime = Common.NewC.ConvertDateTimeInt(DateTime.Now); }
                res.LastUpdateTime = Common.NewC.ConvertDateTimeInt(DateTime.Now);
                MatchCollection ms = Regex.Matches(HtmlCode, "<a target=\"_blank\" href=\"//www.bilibili.com/video/bangumi-(.*?)\" class=\"v-crumbs-item\">(.*?)<");
                try
                {
                    // Category and sub-category are the names shown by the second and third
                    // breadcrumb matches; with fewer matches both keep their previous values.
                    res.Sort = ms[1].Groups[2].ToString();
                    res.SubSort = ms[2].Groups[2].ToString();
                }
                catch { }

                try
                {
                    // Fetching the avatar costs one network request and is skipped when no
                    // positive uploader id was found.
                    if (res.UPID > 0)
                    {
                        GetUpImage(ref res);
                    }

                }
                catch
                {
                    res.UpImage = res.UpSign = "";
                }

                ms = Regex.Matches(HtmlCode, "<meta itemprop=\"image\" content=\"(.*?)\" />");
                if (ms.Count > 0)
                {
                    res.Img = "http:" + ms[0].Groups[1].Value;
                }
                res.DownLoadData =
                    ParseParts(HtmlCode, res);
                return res;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Looks only at top-level keys. For a missing key it returns the empty string, which
        /// callers then call ToString on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
    private static object GetValue(Dictionary<string, object> D, string Key)
        {
            if (D.ContainsKey(Key))
            {
                return D[Key];
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Returns at the first layout that has any match: new bangumi items, then old bangumi
        /// items, then data-index items, and finally a single fallback part. Every part gets the
        /// video's Av, its Title as Name, and P numbered from 1 in match order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
    private static List<BilibiliPInfo> ParseParts(string HtmlCode, BilibiliVideo v)
        {
            List<BilibiliPInfo> s = new List<BilibiliPInfo>();
            #region 新版番剧信息修改
            MatchCollection ms = Regex.Matches(HtmlCode, "<li class=\"list-item clearfix multi-page\"><a href=\"/bangumi/play/ep([0-9]+)\".*?title=\"(.*?)\">");
            if (ms.Count > 0)
            {
                int i = 1;
                foreach (Match m in ms)
                {
                    // The ep number becomes the content id, and the decoded title attribute
                    // becomes the part name.
                    s.Add(new BilibiliPInfo() { Av = v.Av, Cid = Convert.ToInt32(m.Groups[1].Value), PName = HttpUtility.HtmlDecode(m.Groups[2].Value), Name = v.Title, P = i++ });
                }
                return s;
            }
            #endregion
            #region 旧的番剧模式
            // In this layout the content id is taken from the first capture group and the part
            // name from the second, prefixed as "P1:name", "P2:name" and so on.
            ms = Regex.Matches(HtmlCode, "<li class=\"v1-bangumi-list-part-item\"[.*?]*\"ep-id=\"([0-9]+)\"[.*?]*title=\"(.*?)\">[\\s.]*<em>[0-9]*</em>(.*?)[\\s.]*</a>");
            if (ms.Count > 0)
            {
                int i = 1;
                foreach (Match m in ms)
                {
                    // The name goes through ToGB2312 and is then decoded along with its "P"
                    // prefix. Note that i is read for the prefix before P = i++ increments it.
                    s.Add(new BilibiliPInfo() { Av = v.Av, Cid = Convert.ToInt32(m.Groups[1].Value), PName = HttpUtility.HtmlDecode(string.Format("P{0}:{1}", i, Common.NewC.ToGB2312(m.Groups[2].Value))), Name = v.Title, P = i++ });
                }
                return s;
            }
            #endregion
            ms = Regex.Matches(HtmlCode, "<li data-index=\"(.*?)\" class=\"(.*?)\" data-page=\"(.*?)\" data-cid=\"(.*?)\" data-view-index=\"(.*?)\"><a href=\"(.*?)\" title=\"(.*?)\" class=\"clearfix cid-c\">(.*?)");
            // With no list items, one part P1 is built from the page text itself. Its name comes
            // from the API title lookup when that lookup ran and succeeded, otherwise it is "".
            if (ms.Count == 0)
            {
                //兼容之前的模式
                string Name = "";
                int ptCID = getCIDFromhtmlcode(HtmlCode, v.Av, out Name);
                s.Add(new BilibiliPInfo() { Av = v.Av, Cid = ptCID, PName = Name == "" ? "" : Name, Name = v.Title, P = 1 });
            }
            else
            {
                int i = 1;
                foreach (Match m in ms)
                {
                    string Name = "";
                    // Each list item is looked up separately by building the address of its page
                    // from the video and its data-page, so one network request may be made per part.
                    int ptCID = getCIDFromhtmlcode(string.Format("http://www.bilibili.com/video/av{0}/?p={1}", v.Av, m.Groups[3].Value), v.Av, out Name);
                    // When no name came back from the lookup, the part name falls back to the
                    // item's title attribute, passed through ToGB2312.
                    s.Add(new BilibiliPInfo() { Av = v.Av, Cid = ptCID, PName =Name==""? Common.NewC.ToGB2312(m.Groups[7].Value):Name, Name = v.Title, P = i++ });
                }
            }
            return s;
        }
        /// <summary>
        /// 根据旧的方式获取内容
        /// </summary>
        /// <param name="HtmlCode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
    private static int getCIDFromhtmlcode(string HtmlCode, int AV, out string Name)
        {
            // The input is either page text or an address starting with "http:". The result is 0
            // when every source fails, because all exceptions end in the outer catch, which
            // returns whatever CID holds at that point.
            Name = "";
            int CID = 0;
            try
            {
                // The player param is tried on the given text before anything is fetched. For an
                // address string this usually finds nothing.
                try
                { CID = Convert.ToInt32(Common.NewC.GetString(HtmlCode, "<param name=\"cid\" value=\"", "")); }
                catch
                {
                }
                if (CID > 0) return CID;
                if (HtmlCode.StartsWith("http:"))
                {
                    // The address is replaced by the downloaded page, which is fetched with the
                    // configured cookie.
                    HtmlCode = Common.NewC.GET_HTTP(HtmlCode, Common.PubliConfig.BilibiliCookie, false);

                }

                // Three marker pairs are tried in order on the lowercased text. TryParse writes 0
                // on failure, which lets the next "CID == 0" check fire.
                int.TryParse(Common.NewC.GetString(HtmlCode.ToLower(), "<a href=\"/playlist?cid=", "&amp;id=playlist&amp;player=1\""), out CID);
                if (CID == 0) int.TryParse(Common.NewC.GetString(HtmlCode.ToLower(), "<a href=\"/playlist?cid=", "&amp;color=ffbf7f&amp;autoplay=0\""), out CID);
                if (CID == 0) int.TryParse(Common.NewC.GetString(HtmlCode.ToLower(), "cid=", "\" class=\"name\">"), out CID);
                if (CID == 0)
                {
                    // As a last resort, the stat API is requested and the aid is read from the
                    // redirected address. That aid drives a title lookup at data.info.title and a
                    // page-list POST whose data.cid becomes the result. Name can therefore be set
                    // even when reading the cid then fails and CID stays 0.
                    string OutUrl = Common.NewC.Get302Url(string.Format("{0}://api.bilibili.com/archive_stat/stat?callback=GetCID&aid={1}", Common.PubliConfig.HttpProt, AV));
                    if (OutUrl != "")
                    {
                        string afn = Common.NewC.GetString(OutUrl, "aid=", "");
                        string CIDCode = Common.NewC.GET_HTTP(string.Format("{0}://api.bilibili.com/archive_stat/stat?callback=?&aid={1}", Common.PubliConfig.HttpProt, afn), "", false);
                        var D = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(CIDCode);
                        Name = ((Dictionary<string, object>)((Dictionary<string, object>)D["data"])["info"])["title"].ToString();
                        Name = HttpUtility.HtmlDecode(Name);
                        CIDCode = Common.NewC.POST_HTTP(string.Format("{0}://www.bilibili.com/widget/getPageList", Common.PubliConfig.HttpProt), string.Format("aid={0}", afn), "", false);
                        D = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(CIDCode);
                        CID = Convert.ToInt32(((Dictionary<string, object>)(((Dictionary<string, object>)D["data"])))["cid"]);
                    }
                }
            }
            catch { }
            return CID;
        }
        /// <summary>
        /// Posts the uploader id as a form field and reads data.face from the JSON reply. Any
        /// failure leaves UpImage as it was, because every exception is caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
    public static void GetUpImage(ref BilibiliVideo VideoInfo)
        {
            try
            {
                using (System.Net.WebClient www = new System.Net.WebClient())
                {
                    www.Encoding = Encoding.UTF8;
                    www.Headers.Set("Cache-Control", "no-cache");
                    www.Headers.Set("Accept", "application/json, text/plain, */*");
                    www.Headers.Set("Content-Type", "application/x-www-form-urlencoded");
                    string HtmlCode = www.UploadString(string.Format("{0}://space.bilibili.com/ajax/member/GetInfo", Common.PubliConfig.HttpProt),
                      "POST", string.Format("mid={0}", VideoInfo.UPID));
                    var D = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(HtmlCode);
                    VideoInfo.UpImage = ((Dictionary<string, object>)D["data"])["face"].ToString();
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// The id is only replaced when Temp has both "sid" and "ssid". A lookup result of 0 falls
        /// back to the first part's Cid, then to the original. For example, with a lookup of 0 and
        /// a first part Cid of 123 the result is 123; with an empty part list the original Cid is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
    public static int formatCID(int Cid, BilibiliVideo VideoInfo, Dictionary<string, object> Temp)
        {
            int oldCid = Cid;
            if (Temp.ContainsKey("sid") && Temp.ContainsKey("ssid"))
            {
                Cid = Bilibili.getAnimeCIDForAnimeIDAndEpisodeID(Convert.ToInt32(Temp["sid"]), Convert.ToInt32(Temp["ssid"]));
                if (Cid == 0 && VideoInfo.DownLoadData.Count > 0)
                {
                    Cid = VideoInfo.DownLoadData[0].Cid;
                }
                if (Cid == 0) Cid = oldCid;

            }
            return Cid;
        }
    }
}
