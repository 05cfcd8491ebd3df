/*
 * Raster converter for icon input: it passes one IconProcessor per instance to the base
 * RasterConverter through the ImageProcessor override, with dest_format as the target.
 */
using System.Drawing.Imaging;

namespace Zaltenor.SmartFormats.Converters
{
    class Ico2Raster : RasterConverter
    {
        IconProcessor _icoprc = new IconProcessor();

        public Ico2Raster(ImageFormat dest_format) : base(dest_format) { }

        protected override ImageProcessor ImageProcessor { get { return _icoprc; } }
    }
}
