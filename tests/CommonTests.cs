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
        public void File_path_names_the_part_and_drops_bare_part_numbers()
        {
            Assert.Equal(@"D\Name.Intro_V100_2.mp4", NewC.GetFilePath(2, "Name", "Intro", 100, "mp4", "D"));
            Assert.Equal(@"D\2.Name_V100_2.flv", NewC.GetFilePath(2, "Name", "P2", 100, "flv", "D"));
            Assert.Equal("ab", NewC.FormatFileName("a?:*b"));
        }
    }
}
