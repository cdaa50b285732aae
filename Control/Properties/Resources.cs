using System.Drawing;

namespace Control.Properties
{
    /// <summary>Icons of the download items: blank placeholders, the art is not in the project.</summary>
    internal static class Resources
    {
        internal static Bitmap IconFile_160000 { get { return new Bitmap(64, 64); } }
        internal static Bitmap IconFile_180000 { get { return new Bitmap(64, 64); } }
        internal static Bitmap IconFile_190000 { get { return new Bitmap(64, 64); } }
    }
}
