// STAND-IN for the maker's audio extraction program (ExtractAudio.exe), which the settings page
// starts when its extract-audio box is ticked or unticked: it can't be had, so this one
// extracts nothing. It says so and ends.
namespace ExtractAudio
{
    internal static class Program
    {
        private static int Main()
        {
            System.Console.WriteLine("ExtractAudio stand-in: nothing to do.");
            return 0;
        }
    }
}
