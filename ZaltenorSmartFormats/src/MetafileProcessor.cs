/*
 * Rasterises a metafile, read from the data's stream or else its file name, into a 32-bit bitmap
 * of the metafile's Width and Height, drawn with antialiasing and high-quality interpolation, and
 * stores it as Image.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Zaltenor.SmartFormats
{
    /// <summary>
    /// Processor for metafiles
    /// </summary>
    class MetafileProcessor : ImageProcessor
    {
      public override void Load(IConvData data)
        {
            Metafile emf_source = null;
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                emf_source = new Metafile(data.Stream);
            }
            else
            {
                emf_source = new Metafile(data.FileName);
            }

            Bitmap bmp = null;
            // The bitmap is fully drawn before the metafile is disposed, so it stays usable
            // afterwards.
            using (emf_source)
            {
                bmp = new Bitmap(emf_source.Width, emf_source.Height, PixelFormat.Format32bppRgb);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;

                    // Format32bppRgb has no alpha channel, so clearing to white first makes areas
                    // the metafile does not paint come out white.
                    g.Clear(Color.White);
                    g.DrawImage(emf_source, 0, 0, emf_source.Width, emf_source.Height);
                }
            }

            this.Image = bmp;
        }
    }
}
