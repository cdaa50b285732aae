/*
 * Plain data holders with no behaviour of their own: a series record, a download record that owns
 * a list of URL segments, and per-part settings for one video, all carrying only values set by
 * calling code.
 */
using System;
using System.Collections.Generic;

namespace Mode
{
    public class BilibiliBangumi
    {

        public int ID { get; set; }

        public int BID { get; set; }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public long StartTime { get; set; }

        public string Area { get; set; }

        public List<string> Tag { get; set; }

        public List<string> Seiyuu { get; set; }

        public List<string> Type { get; set; }

        public string Desc { get; set; }



    }

    public class bilibiliDownInfo
    {

        public int CID { get; set; }

        /// <summary>
        /// Each element is one DownInfoDurl, and nothing in these classes sorts the list or checks
        /// its Order values against their list positions.
        /// </summary>
        public List<DownInfoDurl> Durls { get; set; }

    }
    public class DownInfoDurl
    {

        public long Size { get; set; }

        public long Length { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Left unassigned, this array stays null rather than empty.
        /// </summary>
        public string[] Urls { get; set; }

    }

    public class BilibiliPInfo
    {

        public int Av { get; set; }

        public int Cid { get; set; }

        public int AnimeID { get; set; }

        public int AnimeCID { get; set; }

        public double Progress { get; set; }

        /// <summary>
        /// Unlike its neighbours, Type is a public field rather than a property.
        /// </summary>
        public int Type;

        /// <summary>
        /// Quality starts at -1 until set, and Qu reads and writes this same value.
        /// </summary>
        public int Quality { get; set; } = -1;

        /// <summary>The quality under the name the Dal and the batch form use.</summary>
        public int Qu { get { return Quality; } set { Quality = value; } }

        /// <summary>Part number (page) of the video.</summary>
        public double P { get; set; }

        public string PName { get; set; }

        public string Name { get; set; }

        public bool IsMp4 { get; set; }

        public string Mp3Url { get; set; }

        public string dirPath { get; set; }

    }
}
