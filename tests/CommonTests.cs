/*
 * Tests the file naming helpers of NewC and that SetLog returns even when the Log folder cannot be
 * created.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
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
            // A part name such as P2 is dropped and the index is put in front ("2.Name"), while a
            // real part name like Intro follows the title.
            Assert.Equal(@"D\2.Name_V100_2.flv", NewC.GetFilePath(2, "Name", "P2", 100, "flv", "D"));
            Assert.Equal("ab", NewC.FormatFileName("a?:*b"));
            // HTML entities are decoded first. The ':' from &#58; and the '/' from &#47; are then
            // stripped with the other characters not allowed in file names.
            Assert.Equal("Q&A 12", NewC.FormatFileName("Q&amp;A&#58; 1&#47;2"));
        }

        [Fact]
        public void Download_log_gives_up_on_a_log_folder_it_cannot_write()
        {
            // A plain file named Log takes the folder's place, so writing the log there must fail.
            // Any existing Log folder is moved aside and restored in finally.
            string logs = Path.Combine(Application.StartupPath, "Log"), kept = logs + ".kept";
            if (Directory.Exists(logs)) Directory.Move(logs, kept);
            File.WriteAllText(logs, "not a folder");
            try
            {
                // SetLog must return within 20 seconds instead of retrying forever.
                Assert.True(Task.Run(() => NewC.SetLog(1, 1, 1, "line")).Wait(20000));
            }
            finally
            {
                File.Delete(logs);
                if (Directory.Exists(kept)) Directory.Move(kept, logs);
            }
        }
    }
}
