// STAND-IN for the QR code library the sign-in form uses, which no registry serves: only the
// members the code calls. The encoding is handed on to QRCoder; the drawing is done here.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    /// <summary>
    /// Only H is defined in this stub, while the library's ErrorCorrectionLevel also has L, M and
    /// Q.
    /// </summary>
    public enum ErrorCorrectionLevel { H }

    /// <summary>The dark (true) and light modules of a code, without its quiet zone.</summary>
    public class BitMatrix
    {
        private readonly bool[,] modules;
        public BitMatrix(bool[,] modules) { this.modules = modules; }
        public int Width { get { return modules.GetLength(0); } }
        public bool this[int x, int y] { get { return modules[x, y]; } }
    }

    public class QrCode
    {
        public BitMatrix Matrix { get; internal set; }
    }

    public class QrEncoder
    {
        private readonly ErrorCorrectionLevel level;
        public QrEncoder(ErrorCorrectionLevel level) { this.level = level; }

        public bool TryEncode(string content, out QrCode code)
        {
            code = new QrCode();
            try
            {
                QRCodeData data = new QRCodeGenerator().CreateQrCode(content, (QRCodeGenerator.ECCLevel)Enum.Parse(typeof(QRCodeGenerator.ECCLevel), level.ToString()), false, false, QRCodeGenerator.EciMode.Default, -1);
                int border = 4, size = data.ModuleMatrix.Count - 2 * border;
                bool[,] modules = new bool[size, size];
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                        modules[x, y] = data.ModuleMatrix[y + border][x + border];
                code.Matrix = new BitMatrix(modules);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    /// <summary>
    /// Only Two is defined in this stub, while the library's QuietZoneModules also has Zero and
    /// Four.
    /// </summary>
    public enum QuietZoneModules { Two = 2 }

    public class FixedCodeSize
    {
        public int QrCodeWidth { get; }
        public QuietZoneModules QuietZone { get; }
        public FixedCodeSize(int qrCodeWidth, QuietZoneModules quietZone)
        {
            QrCodeWidth = qrCodeWidth;
            QuietZone = quietZone;
        }
    }

    public class GraphicsRenderer
    {
        private readonly FixedCodeSize size;
        private readonly Brush dark, light;

        public GraphicsRenderer(FixedCodeSize size, Brush darkBrush, Brush lightBrush)
        {
            this.size = size;
            dark = darkBrush;
            light = lightBrush;
        }

        /// <summary>Draws the code centred on a square of the fixed width.</summary>
        public void WriteToStream(BitMatrix matrix, ImageFormat format, Stream stream)
        {
            int width = size.QrCodeWidth, quiet = (int)size.QuietZone;
            int module = Math.Max(1, width / (matrix.Width + 2 * quiet));
            int offset = (width - module * matrix.Width) / 2;
            using (Bitmap bitmap = new Bitmap(width, width))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(light, 0, 0, width, width);
                for (int y = 0; y < matrix.Width; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        if (matrix[x, y]) g.FillRectangle(dark, offset + x * module, offset + y * module, module, module);
                bitmap.Save(stream, format);
            }
        }
    }
}
