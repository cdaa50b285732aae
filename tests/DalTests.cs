/*
 * Tests the data layer against the shared site fixture. It covers video info parsing and its page
 * fallback, segment lists for flv and mp4, season and movie lookups, cid choice for episode
 * entries, the music API and click counting, and both downloaders. Files under stubs/site/media
 * serve as the expected bytes and sizes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Common;
using Dal;
using Mode;
using Xunit;

namespace QuavaZa.Tests
{
    [Collection("site")]
    public class DalTests
    {
        private readonly Site site;
        public DalTests(Site site) { this.site = site; }

        private static string Media(string name) => Path.Combine(Site.Root, "stubs", "site", "media", name);

        [Fact]
        public void Refused_api_falls_back_to_the_page_and_its_part_list()
        {
            BilibiliVideo v = Bilibili.GetVideoInfo(1002);
            Assert.Equal("Two part lesson", v.Title);
            Assert.Equal("A lesson in two parts.", v.Description);
            Assert.Equal(new[] { 2002, 2003 }, v.DownLoadData.Select(p => p.Cid));
            Assert.Equal(new[] { "Part one", "Part two" }, v.DownLoadData.Select(p => p.PName));
            Assert.EndsWith("face502.jpg", v.UpImage);
            Assert.Equal("生活", v.Sort);
            Assert.Equal("演讲•公开课", v.SubSort);
        }

        [Fact]
        public void Listed_parts_are_looked_up_on_their_own_pages()
        {
            // Each item has a zero-based data-index, a one-based data-page and an empty data-cid,
            // so the cids must come from each part's own page. The second title's HTML entity must
            // be decoded in PName.
            string item = "<li data-index=\"{0}\" class=\"item\" data-page=\"{1}\" data-cid=\"\" data-view-index=\"{1}\"><a href=\"/video/av1002/?p={1}\" title=\"{2}\" class=\"clearfix cid-c\">";
            BilibiliVideo v = Data.ParseData(string.Format(item, 0, 1, "Part one") + string.Format(item, 1, 2, "Part &#x4E8C;"), 1002);
            Assert.Equal(new[] { 2002, 2003 }, v.DownLoadData.Select(p => p.Cid));
            Assert.Equal(new[] { "Part one", "Part 二" }, v.DownLoadData.Select(p => p.PName));
        }

        [Fact]
        public void Unknown_video_gets_the_not_found_title()
        {
            BilibiliVideo v = Bilibili.GetVideoInfo(999999);
            Assert.Equal("内容不存在", v.Title);
            Assert.Empty(v.DownLoadData);
        }

        [Fact]
        public void Download_info_lists_each_segment_with_its_size()
        {
            // The flv request yields two segments, ordered 1 and 2. The first has two addresses,
            // and the second's size must equal the served file's length.
            var info = Bilibili.GetDownInfo(new BilibiliPInfo { Av = 1001, Cid = 2001, IsMp4 = false });
            Assert.Equal(new[] { 1, 2 }, info.Durls.Select(d => d.Order));
            Assert.Equal(new FileInfo(Media("2001-2.flv")).Length, info.Durls[1].Size);
            Assert.EndsWith("/media/2001-1.flv", info.Durls[0].Urls[0]);
            Assert.Equal(2, info.Durls[0].Urls.Length);
            // The mp4 request is a single segment, and Av is not set here.
            Assert.EndsWith("/media/2001.mp4", Bilibili.GetDownInfo(new BilibiliPInfo { Cid = 2001, IsMp4 = true }).Durls.Single().Urls[0]);
        }

        [Fact]
        public void Anime_part_without_segments_of_its_own_takes_the_season_cid()
        {
            // Cid 77 has no segments of its own. GetDownInfo writes the season cid 2004 into the
            // part passed in and downloads that instead.
            var part = new BilibiliPInfo { Av = 1003, Cid = 77, IsMp4 = true };
            var info = Bilibili.GetDownInfo(part);
            Assert.Equal(2004, part.AnimeCID);
            Assert.EndsWith("/media/2004.mp4", info.Durls.Single().Urls[0]);
        }

        [Fact]
        public void Unknown_season_throws()
        {
            Assert.ThrowsAny<Exception>(() => Bilibili.GetAnimeDownString(399));
        }

        [Fact]
        public void Movie_id_gives_its_video_and_an_unknown_one_zero()
        {
            Assert.Equal(1001, Bilibili.GetAvForMovieID(601));
            // An unknown movie id gives 0 rather than throwing, unlike an unknown season above.
            Assert.Equal(0, Bilibili.GetAvForMovieID(602));
        }

        [Fact]
        public void Episode_entry_gets_its_cid_through_formatCID()
        {
            var v = new BilibiliVideo { DownLoadData = new List<BilibiliPInfo> { new BilibiliPInfo { Cid = 9 } } };
            // ssid 2005 is returned as is, while ssid 2999 falls back to the first part's cid, 9.
            // An entry with neither key gives 1, the value of the first argument here.
            Assert.Equal(2005, Data.formatCID(1, v, new Dictionary<string, object> { { "sid", 301 }, { "ssid", 2005 } }));
            Assert.Equal(9, Data.formatCID(1, v, new Dictionary<string, object> { { "sid", 301 }, { "ssid", 2999 } }));
            Assert.Equal(1, Data.formatCID(1, v, new Dictionary<string, object>()));
        }

        [Fact]
        public void Music_api_gives_the_audio_address_and_counts_a_click_once()
        {
            ReturnData mp3 = MediaApi.GetMp3Url(2002);
            Assert.Equal(1, mp3.Code);
            Assert.EndsWith("/media/2002.mp3", mp3.Data);
            // A cid the API knows no audio for gives Code 0.
            Assert.Equal(0, MediaApi.GetMp3Url(1).Code);
            MediaApi.analysisClick(2003, 1);
            string log = "";
            // The first click is sent off the calling thread. The recorded log is polled up to 50
            // times at 100 ms until it mentions id 2003.
            for (int i = 0; i < 50 && !log.Contains("\"2003\""); i++)
            {
                Thread.Sleep(100);
                log = Site.Recorded();
            }
            MediaApi.analysisClick(2003, 1);
            Thread.Sleep(500);
            log = Site.Recorded();
            // Single with a predicate needs exactly one matching record, so the second click,
            // given 0.5 s to arrive, must not have been recorded again.
            Assert.Single(JsonToDictionary.JSONToObject<List<Dictionary<string, object>>>(log),
                r => r["kind"].Equals("click") && ((Dictionary<string, object>)r["query"])["id"].Equals("2003") && ((Dictionary<string, object>)r["query"])["state"].Equals("1"));
        }

        [Fact]
        public void MultiThreadDownload_merges_its_curl_blocks_byte_for_byte()
        {
            // PubliConfig is static, so the curl mode is reset in finally to keep it from leaking
            // into other tests.
            PubliConfig.CurlDownType = true;
            try
            {
                string target = Site.NewDir() + "out.flv";
                string log = Path.Combine(System.Windows.Forms.Application.StartupPath, "Log", "1002_1_1.txt");
                // The log is named from the av and the last two constructor arguments (1002_1_1).
                // It is deleted first so the existence check proves this run wrote it.
                File.Delete(log);
                var d = new MultiThreadDownload(0, new[] { "http://cn-media.example/media/2002.flv" }, target, 1002, 1, 1);
                d.Start();
                // Waits up to 30 seconds, in 100 ms steps.
                for (int i = 0; i < 300 && !d.IsComplete; i++) Thread.Sleep(100);
                Assert.True(d.IsComplete);
                Assert.False(d.Error);
                Assert.Equal(File.ReadAllBytes(Media("2002.flv")), File.ReadAllBytes(target));
                Assert.True(File.Exists(log));
            }
            finally
            {
                PubliConfig.CurlDownType = false;
            }
        }

        [Fact]
        public void Downloaders_fail_on_an_address_without_a_file()
        {
            var d = new NewMultiThreadDownload(1, new[] { "http://cn-media.example/media/none.flv" }, Site.NewDir() + "none.flv", 9, 1, new BilibiliPInfo());
            d.Start();
            var old = new MultiThreadDownload(0, new[] { "http://cn-media.example/media/none.flv" }, Site.NewDir() + "none.flv", 9, 1, 1);
            old.Start();
            // Both downloaders are started before waiting. The loop ends early only when both are
            // complete, and Error is asserted even if the 10 seconds run out.
            for (int i = 0; i < 100 && !(d.IsComplete && old.IsComplete); i++) Thread.Sleep(100);
            Assert.True(d.Error);
            Assert.True(old.Error);
        }
    }
}
