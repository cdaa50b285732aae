using System.Collections;
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;

namespace QuavaZa.Tests
{
    [Collection("site")]
    public class CommonTests
    {
        private readonly Site site;
        public CommonTests(Site site) { this.site = site; }

        [Fact]
        public void Json_gives_dictionaries_and_array_lists_as_the_dal_reads_them()
        {
            var d = JsonToDictionary.ToDictionaryForJavaScriptSerializer("{\"result\":{\"weekday\":3,\"episodes\":[{\"av_id\":\"7\"}]}}");
            var result = (Dictionary<string, object>)d["result"];
            Assert.Equal(3, result["weekday"]);
            var episode = (Dictionary<string, object>)((ArrayList)result["episodes"])[0];
            Assert.Equal("7", episode["av_id"]);
            Assert.Equal(new List<string> { "a", "b" }, JsonToDictionary.JSONToObject<List<string>>(JsonToDictionary.ObjectToJSON(new[] { "a", "b" })));
        }

        [Fact]
        public void GetString_with_three_arguments_cuts_between_the_markers()
        {
            string page = "x{\"title\":\"Hello\",\"desc\":\"d\"}";
            Assert.Equal("Hello", NewC.GetString(page, "title\":\"", "\",\""));
            Assert.Equal("", NewC.GetString(page, "nothing", "\""));
        }

        [Fact]
        public void File_path_names_the_part_and_drops_bare_part_numbers()
        {
            Assert.Equal(@"D\Name.Intro_V100_2.mp4", NewC.GetFilePath(2, "Name", "Intro", 100, "mp4", "D"));
            Assert.Equal(@"D\2.Name_V100_2.flv", NewC.GetFilePath(2, "Name", "P2", 100, "flv", "D"));
            Assert.Equal("ab", NewC.FormatFileName("a?:*b"));
        }

        [Fact]
        public void Curl_fetches_a_byte_range_into_its_block()
        {
            string block = Site.NewDir() + "block";
            Assert.True(Curl.DownFile("http://cn-media.example/media/2002.flv", block, new long[] { 10, 19 }, 1, 1, 0, out string finish, ""));
            Assert.Equal(block, finish);
            byte[] whole = File.ReadAllBytes(Path.Combine(Site.Root, "stubs", "site", "media", "2002.flv"));
            Assert.Equal(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(System.Linq.Enumerable.Skip(whole, 10), 10)), File.ReadAllBytes(block));
            Assert.False(Curl.DownFile("http://cn-media.example/media/missing.flv", block + "2", new long[] { 0, 9 }, 1, 1, 0, out finish, ""));
        }

        [Fact]
        public void Aes_round_trips_the_cookie()
        {
            string cookie = "DedeUserID=5;SESSDATA=abc; ";
            string saved = Aes.Encrypt_AES(cookie);
            Assert.NotEqual(cookie, saved);
            Assert.Equal(cookie, Aes.Decrypt_AES(saved));
        }

        [Fact]
        public void GetMsg_reads_the_shipped_language_file_by_key_and_number()
        {
            Assert.Equal("下载中", Language.GetMsg("Downing"));
            Assert.Equal("FLV 高清", Language.GetMsg(227));
            Assert.Equal("", Language.GetMsg("no such key"));
        }
    }
}
