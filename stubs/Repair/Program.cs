// STAND-IN for the maker's repair program (QuavaZa_Update.exe), which the crash handler fetches
// and starts: it can't be had, so this one repairs nothing. It says so and ends.
namespace Repair
{
    internal static class Program
    {
        private static int Main()
        {
            System.Console.WriteLine("QuavaZa_Update stand-in: nothing to repair.");
            return 0;
        }
    }
}
