/*
 * Checks QRCodeHelper's image output on disk. Create_CodeImages writes a QR image into a folder
 * named for today's date under the save path and deletes dated folders left from earlier days. It
 * can also lay one icon over the code and a second icon over the first. Icon writes solid-colour
 * PNGs, and Is compares colours with a tolerance, so single sampled pixels show which layer covers
 * a point. KiResizeImage and CombinImage are also checked directly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SolroMex.Common;
using Xunit;

namespace SolroMex.Tests
{
    public class QrTests : TestBase
    {
        /// <summary>
        /// Writes a solid PNG of the given size into folder and returns its full path.
        /// </summary>
        private static string Icon(string folder, string name, int width, int height, Color color)
        {
            string path = Path.Combine(folder, name);
            using (Bitmap icon = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(icon))
            {
                g.Clear(color);
                icon.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// The colours match when the summed absolute difference of R, G and B is under 30.
        /// </summary>
        private static bool Is(Color expected, Color actual)
        {
            // Resizing blends a little at the edges.
            return Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B) < 30;
        }

        [Fact]
        public void QrImagesWithIconsInDatedFolders()
        {
            // The folder has a unique name and a trailing separator, because returned file names
            // are appended to it by plain concatenation.
            string folder = Path.Combine(Path.GetTempPath(), "solromex-qr-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // A stale dated folder; the next call must delete it.
            Directory.CreateDirectory(folder + "2020-01-01");

            // Module size 4 and no icon. The returned name is relative, under today's folder, and
            // starts with "qrcode_".
            string name = QRCodeHelper.Create_CodeImages("https://pay.example/order?id=1001", folder, 4, null);
            Assert.StartsWith(today + "/qrcode_", name);
            Assert.False(Directory.Exists(folder + "2020-01-01"));
            using (Bitmap code = new Bitmap(folder + name))
            {
                Assert.Equal(code.Width, code.Height);
                Assert.Equal(0, code.Width % 4);
                // The smallest QR symbol is 21 modules wide, so at 4 pixels per module the image
                // is at least 84 pixels.
                Assert.True(code.Width >= 21 * 4);
            }

            Directory.CreateDirectory(folder + "2020-01-02");
            string icons = Path.Combine(Path.GetTempPath(), "solromex-icons-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(icons);
            string red = Icon(icons, "red.png", 20, 20, Color.Red);
            string blue = Icon(icons, "blue.png", 50, 50, Color.Blue);
            // Red is drawn at 30 by 16 and blue at 6 by 6, both centred. Blue covers the centre.
            // Red reaches x+12 but not x+17 (half width 15), and y+6 but not y+9 (half height 8).
            Assert.Equal("combined.png", QRCodeHelper.Create_CodeImages("1001", folder, 6, red, 30, 16, blue, 6, 6, "combined.png"));
            Assert.False(Directory.Exists(folder + "2020-01-02"));
            Assert.True(Directory.Exists(folder + today));
            using (Bitmap combined = new Bitmap(folder + "combined.png"))
            {
                int x = combined.Width / 2, y = combined.Height / 2;
                Assert.True(Is(Color.Blue, combined.GetPixel(x, y)));
                Assert.True(Is(Color.Red, combined.GetPixel(x + 12, y)));
                Assert.True(Is(Color.Red, combined.GetPixel(x, y + 6)));
                Assert.False(Is(Color.Red, combined.GetPixel(x, y + 9)));
                Assert.False(Is(Color.Red, combined.GetPixel(x + 17, y)));
            }

            // The image is resized to exactly 16 by 9 although the source is square, so the aspect
            // ratio is not kept.
            using (Image small = QRCodeHelper.KiResizeImage(Image.FromFile(blue), 16, 9, 0))
            {
                Assert.Equal(new Size(16, 9), small.Size);
            }
            // A 10 by 4 red icon centred on the QR image covers x+4 and y+1 but not y+3 (half
            // height 2).
            using (Image onBack = QRCodeHelper.CombinImage(folder + name, red, 10, 4))
            {
                Assert.True(Is(Color.Red, ((Bitmap)onBack).GetPixel(onBack.Width / 2 + 4, onBack.Height / 2 + 1)));
                Assert.False(Is(Color.Red, ((Bitmap)onBack).GetPixel(onBack.Width / 2, onBack.Height / 2 + 3)));
            }
            // A missing first icon file gives an empty string instead of an exception.
            Assert.Equal("", QRCodeHelper.Create_CodeImages("1001", folder, 6, Path.Combine(icons, "missing.png"), 30, 20, blue, 6, 6, "x.png"));

            // A save path without its trailing separator still gets the image inside it.
            string bare = folder.TrimEnd(Path.DirectorySeparatorChar);
            // Path.Combine is used here, so the check passes only if the image landed inside the
            // bare folder, both with a generated name and with a given one.
            Assert.True(File.Exists(Path.Combine(bare, QRCodeHelper.Create_CodeImages("1002", bare, 4, null))));
            Assert.True(File.Exists(Path.Combine(bare, QRCodeHelper.Create_CodeImages("1002", bare, 4, "given.png"))));
        }
    }
}
