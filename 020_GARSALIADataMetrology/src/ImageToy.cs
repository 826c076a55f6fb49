/*
 * Holds an optional System.Drawing image and saves it through the Blur serializer as PNG bytes, or
 * as a null array when there is no image. On load, a null array leaves TheImage null. Otherwise
 * the bytes are decoded and copied into a new Bitmap that owns its own pixels.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.Drawing.Imaging;

namespace GARSALIA.Data.Metrology
{
    [GARSALIA.Core.Blur("ImageToy", 0)]
    public class ImageToy : MetrologyBuildingToy
    {
        public override string DescriptiveName { get => Strings.Image; }

        public Image TheImage { get; set; } = null;

        #region Constructor

        public ImageToy() : base()
        {
        }

        #endregion

        #region Serialization

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            if (TheImage != null)
            {
                using (MemoryStream imageStream = new MemoryStream())
                {
                    // Any source format is re-encoded as PNG, so the stored bytes are lossless but
                    // are not the bytes of the original file.
                    TheImage.Save(imageStream, ImageFormat.Png);
                    imageStream.Flush();
                    // ToArray copies the whole buffer whatever the stream position is, so no
                    // rewind is needed before this call.
                    s.Write(imageStream.ToArray());
                }
            }
            else
                s.Write((byte[])null);
        }

        protected ImageToy(BlurSerializer s) : base(s)
        {
            var bitmapBuffer = s.ReadArray<byte>();
            if (bitmapBuffer != null)
                using (MemoryStream imageStream = new MemoryStream(bitmapBuffer))
                {
                    // System.Drawing expects the stream to stay open for the life of an image made
                    // by Image.FromStream, so a copy that does not depend on this stream is kept.
                    using (Image loadedImage = Image.FromStream(imageStream))
                        TheImage = new Bitmap(loadedImage);
                }
        }
        #endregion
    }
}
