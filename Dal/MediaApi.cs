/*
 * Wraps two calls to a music web API. The first signs a request with a timestamp and a secret key,
 * then returns the code, message and data of the JSON reply. The second reports a click statistic
 * from a background thread. Before posting, the click path records each "id|type" key in a shared
 * list under a lock, so a key already in that list is not posted again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.CompilerServices;

using Common;
using Mode;

namespace Dal
{
    public static class MediaApi
    {
        /// <summary>
        /// 获取MP3URL  失败返回空字符串，成功返回MP3URL
        /// </summary>
        /// <param name="Cid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ReturnData GetMp3Url(int Cid)
        {
            try
            {
                long time = NewC.ConvertDateTimeInt(DateTime.Now);
                // The signature is the MD5 of the query text with the secret key appended right
                // after the time value, with no separator. The same id and time go into the URL so
                // the server can rebuild the signed text.
                string sign = NewC.Get_MD5($"appid={PubliConfig.AppID}&id={Cid}&time={time}{PubliConfig.SK}");
                string url = $"{PubliConfig.HttpProt}://www.fenbevio.com/api/music/parse?appid={PubliConfig.AppID}&id={Cid}&time={time}&sign={sign}";
                string ret = NewC.GET_HTTP(url);
                var tmp = Common.JsonToDictionary.JSONToObject<Dictionary<string, object>>(ret);
                return new ReturnData() { Code = Convert.ToInt32(tmp["code"]), Msg = tmp["msg"].ToString(), Data = tmp["data"].ToString() };
            }
            catch
            {
                // A failure in the request, the JSON parse or a missing key comes back as Code 0
                // with empty Msg and Data rather than as an exception.
                return new ReturnData() { Code = 0, Msg = "", Data = "" };
            }
        }

        /// <summary>
        /// 统计点击量
        /// </summary>
        /// <param name="CID">歌曲的ID，播客频道的ID等...</param>
        /// <param name="Type">0为歌曲的点击量统计，1为频道的点击量统计，2为歌词卡的导出统计 ，3 海报导出统计</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void analysisClick(int CID, int Type = 0)
        {
            // The POST runs on its own thread, so this method returns at once. Both arguments
            // travel boxed in one object array.
            Thread t = new Thread(threadMethod);
            t.Start(new object[] { CID, Type });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void threadMethod(object o)
        {
            int CID = (int)(o as object[])[0];
            int Type = (int)(o as object[])[1];
            // For example, song 12 with Type 1 gives the key "12|1", so a song and a channel with
            // the same number are counted apart.
            var ID = $"{CID}|{Type}";
            lock (PubliConfig.analysisClickList)
            {
                if (PubliConfig.analysisClickList.Contains(ID)) return;
                PubliConfig.analysisClickList.Add(ID);
            }

            NewC.POST_HTTP($"{PubliConfig.HttpProt}://www.fenbevio.com/api/music/stat", $"id={CID}&state={Type}");
        }
    }
}
