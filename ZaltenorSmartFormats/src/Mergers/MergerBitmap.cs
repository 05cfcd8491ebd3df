/*
 * Stacks two images vertically on one canvas, the first above the second, with Margin pixels
 * between them. The canvas is as wide as the wider image and is filled with the background colour;
 * the narrower image is shifted by Align. Initialize registers the properties once, with Quality
 * added only for JPEG output, and HandleProperties reads them again at the start of every Merge.
 * The canvas lives in _imgprc, which also holds the output format and JPEG quality, and it is
 * saved in that format to a new memory stream.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Zaltenor.Toys;

namespace Zaltenor.SmartFormats.Mergers
{
    internal class MergerBitmap : MergerBase
    {
        /// <summary>
        /// Vertical gap in pixels between the two images. It stays 0 until a parseable Margin value
        /// is read.
        /// </summary>
        private int _margin;

        /// <summary>
        /// Where the narrower image sits horizontally. It defaults to Left.
        /// </summary>
        private Align _align;

        /// <summary>
        /// Holds the output format, the JPEG quality and the canvas of the latest merge.
        /// </summary>
        private ImageProcessor _imgprc = new ImageProcessor();

        /// <summary>
        /// Canvas fill colour, white until a Background value is parsed.
        /// </summary>
        private Color _color = Color.White;

        private enum Align
        {
            Left,
            Center,
            Right
        }

        public MergerBitmap(ImageFormat dest_format)
        {
            this.Initialize(dest_format);
        }

        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            ImageProcessor imageProcessor = ImageProcessor.LoadFromImage(doc1);
            ImageProcessor imageProcessor2 = ImageProcessor.LoadFromImage(doc2);
            this.HandleProperties();
            // Example: images 300x100 and 200x80 with margin 10 give a 300x190 canvas, and the
            // second image starts at y = 110.
            int width = Math.Max(imageProcessor.Image.Width, imageProcessor2.Image.Width);
            int height = imageProcessor.Image.Height + imageProcessor2.Image.Height + this._margin;
            int x1 = 0;
            int y1 = 0;
            int x2 = 0;
            int y2 = imageProcessor.Image.Height + this._margin;
            // Only the narrower image is offset; the wider one stays at x = 0. With equal widths,
            // x2 gets 0 from CalcPosition.
            if (imageProcessor.Image.Width < imageProcessor2.Image.Width)
            {
                x1 = this.CalcPosition(imageProcessor2.Image.Width, imageProcessor.Image.Width);
            }
            else
            {
                x2 = this.CalcPosition(imageProcessor.Image.Width, imageProcessor2.Image.Width);
            }
            // The previous merge's canvas is released before the new one replaces it.
            if (this._imgprc.Image != null)
                this._imgprc.Image.Dispose();
            this._imgprc.Image = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(this._imgprc.Image);
            graphics.Clear(this._color);
            graphics.DrawImage(imageProcessor.Image, x1, y1);
            graphics.DrawImage(imageProcessor2.Image, x2, y2);
            graphics.Dispose();
            // The sources are needed only until they are drawn, so they are released here.
            imageProcessor.Image.Dispose();
            imageProcessor2.Image.Dispose();
            MemoryStream memoryStream = new MemoryStream();
            this._imgprc.Save(memoryStream);
            return ConvData.CreateFromStream(memoryStream);
        }

        /// <summary>
        /// Returns the left offset of an image of width w2 inside width w1. Left gives 0, Center
        /// half the difference and Right the full difference; for 300 and 200 that is 0, 50 or 100.
        /// </summary>
        private int CalcPosition(int w1, int w2)
        {
            int result = 0;
            Align align = this._align;
            if (align != Align.Center)
            {
                if (align == Align.Right)
                {
                    result = Math.Abs(w1 - w2);
                }
            }
            else
            {
                result = Math.Abs(w1 - w2) / 2;
            }
            return result;
        }

        private void Initialize(ImageFormat dest_format)
        {
            this._imgprc.ImageFormat = dest_format;
            if (ImageFormat.Jpeg == dest_format)
            {
                // The default shown is the processor's current JPEG quality.
                this.Properties.Add("Quality", new Property(this._imgprc.JpegQuality, "Jpeg quality in % [must be between 0 and 100]"));
            }
            this.Properties.Add("Margin", new Property(0, "Margin is space in pixels between images"));
            string[] choices = new string[]
            {
                "LEFT",
                "CENTER",
                "RIGHT"
            };
            // The choices are matched case-insensitively in HandleProperties.
            this.Properties.Add("Align", new Property(0, choices, "Specify where to place image with less size"));
            this.Properties.Add("Background", new Property("#FFFFFF", "Backgroud color #RRGGBB hex-value (red/green/blue), typical using FFFFFF for white or html-style #FFFFFF"));
        }

        private void HandleProperties()
        {
            // An empty or unparseable Margin keeps whatever value the last merge set.
            if (!string.IsNullOrEmpty(this.Properties["Margin"].Value))
            {
                int margin = 0;
                if (int.TryParse(this.Properties["Margin"].Value, out margin))
                {
                    this._margin = margin;
                }
            }
            string value = this.Properties["Align"].Value;
            // An empty Align keeps the previous alignment; any text other than left, center or
            // right falls back to Left.
            if (!string.IsNullOrEmpty(value))
            {
                if (value.ToLower() == "left")
                {
                    this._align = Align.Left;
                }
                else if (value.ToLower() == "center")
                {
                    this._align = Align.Center;
                }
                else if (value.ToLower() == "right")
                {
                    this._align = Align.Right;
                }
                else
                {
                    this._align = Align.Left;
                }
            }
            int quality=100;
            if (!string.IsNullOrEmpty(this.Properties["Quality"].Value) && int.TryParse(this.Properties["Quality"].Value, out quality))
            {
                this._imgprc.JpegQuality = quality;
            }
            string background = this.Properties["Background"].Value;
            // A named colour such as "Red" is tried first; otherwise the text is read as hex, with
            // an optional leading '#'.
            if (!string.IsNullOrEmpty(background))
            {
                Color color = Color.FromName(background);
                if (!color.IsKnownColor)
                {
                    if (background[0] == '#')
                    {
                        background = background.Remove(0, 1);
                    }
                    int colorHex;
                    if (int.TryParse(background, NumberStyles.HexNumber, null, out colorHex))
                    {
                        // The inner FromArgb keeps the alpha byte of the parsed number, which is 0
                        // for six hex digits, so it is forced to 255. "#336699" becomes opaque
                        // 0x336699.
                        color = Color.FromArgb(255, Color.FromArgb(colorHex));
                    }
                    else
                    {
                        // Text that is neither a known colour name nor hex gives white.
                        color = Color.White;
                    }
                }
                this._color = color;
            }
        }
    }
}
