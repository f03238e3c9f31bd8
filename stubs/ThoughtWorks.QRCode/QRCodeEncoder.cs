// Stand-in for ThoughtWorks.QRCode (QRCodeEncoder): the members AlsaTec calls, the code drawn by QRCoder.
using System.Drawing;
using System.Text;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        /// <summary>Pixels per module.</summary>
        public int QRCodeScale { get; set; }
        /// <summary>0 lets the size follow the content.</summary>
        public int QRCodeVersion { get; set; }

        public QRCodeEncoder()
        {
            QRCodeScale = 4;
        }

        public Bitmap Encode(string content, Encoding encoding)
        {
            bool utf8 = encoding is UTF8Encoding;
            QRCodeData data = new QRCodeGenerator().CreateQrCode(content ?? "", QRCodeGenerator.ECCLevel.M, utf8, utf8, QRCodeGenerator.EciMode.Default, QRCodeVersion > 0 ? QRCodeVersion : -1);
            return new QRCoder.QRCode(data).GetGraphic(QRCodeScale > 0 ? QRCodeScale : 4);
        }
    }
}
