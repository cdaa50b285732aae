using System;
using System.Collections;
using System.Collections.Generic;

namespace Mode
{
    /// <summary>
    /// The string properties default to empty. FillVideoTab reads Title.Length without a null
    /// check.
    /// </summary>
    public class BilibiliVideo
    {
        public int Av { get; set; }
        public int MovieID { get; set; }
        public int UPID { get; set; }
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        public string Up { get; set; } = "";
        public string UpSign { get; set; } = "";
        public string UpImage { get; set; } = "";
        public string Img { get; set; } = "";
        public string Sort { get; set; } = "";
        public string SubSort { get; set; } = "";
        public string Key { get; set; } = "";
        /// <summary>Unix times.</summary>
        public int BilibiliTime { get; set; }
        public int Addtime { get; set; }
        public int LastUpdateTime { get; set; }
        /// <summary>
        /// Starts empty, but a setter can assign null, and FillVideoTab tests for that.
        /// </summary>
        public List<BilibiliPInfo> DownLoadData { get; set; } = new List<BilibiliPInfo>();
        /// <summary>
        /// Has no default, so it is null until set.
        /// </summary>
        public List<object> batchList { get; set; }
    }

    public class BilibiliSP
    {
        public int SpID { get; set; }
        /// <summary>
        /// FillSeasonTab treats 1 as finished. It shows Weekday only when this is not 1.
        /// </summary>
        public int IsFinish { get; set; }
        public int IsStared { get; set; }
        public int Weekday { get; set; }
        public string Title { get; set; } = "";
        public string Cover { get; set; } = "";
        public string Description { get; set; } = "";
        public string CreateTime { get; set; } = "";
        /// <summary>Arrays of Dictionary&lt;string, object&gt; as the season info gives them.</summary>
        public ArrayList Season { get; set; } = new ArrayList();
        /// <summary>
        /// Every entry must be a Dictionary&lt;string, object&gt; with "EPID" and "Title".
        /// FillSeasonTab adds "AnimeID" to each entry in place.
        /// </summary>
        public ArrayList Episodes { get; set; } = new ArrayList();
    }

    public class BilibiliUserInfo
    {
        public int bcoins { get; set; }
        public int coins { get; set; }
        public int vipType { get; set; }
        public int vipStatus { get; set; }
        public int officialVerify { get; set; }
        public string face { get; set; }
        public string nameplateCurrent { get; set; }
        public string userStatus { get; set; }
        /// <summary>
        /// UpdateUserInfo treats the literal "未登录" as not logged in.
        /// </summary>
        public string uName { get; set; }
    }

    /// <summary>One entry of the saved download queue: the part to fetch again.</summary>
    public class JJ_DownInfo
    {
        /// <summary>
        /// DownListInfo.Remove receives this same object, both from Del and after a finished
        /// download.
        /// </summary>
        public BilibiliPInfo PInfo { get; set; }
    }
}

/// <summary>Answer of the music API: code, message and data.</summary>
public class ReturnData
{
    public int Code { get; set; }
    public string Msg { get; set; }
    public string Data { get; set; }
}
