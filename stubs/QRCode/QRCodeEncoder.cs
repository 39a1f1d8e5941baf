// Stand-in for ThoughtWorks.QRCode.Codec.QRCodeEncoder, which NuGet does not serve here: it hands the encoding on to QRCoder.
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { BYTE }

        public enum ERROR_CORRECTION { L, M, Q, H }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }

        /// <summary>
        /// Pixels a module.
        /// </summary>
        public int QRCodeScale { get; set; }

        /// <summary>
        /// 0 takes the smallest version that holds the text.
        /// </summary>
        public int QRCodeVersion { get; set; }

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; }

        public Bitmap Encode(string content)
        {
            QRCodeGenerator.ECCLevel level = (QRCodeGenerator.ECCLevel)(int)QRCodeErrorCorrect;
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, level, true, false, QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1))
            using (QRCoder.QRCode code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(QRCodeScale);
            }
        }
    }
}
