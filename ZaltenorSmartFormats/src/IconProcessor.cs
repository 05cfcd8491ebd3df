/*
 * Loads an icon from the data's stream, or from its file name when no stream is flagged, converts
 * it to a bitmap stored as Image and disposes the icon afterwards.
 */
using System.Drawing;

namespace Zaltenor.SmartFormats
{
    /// <summary>
    /// Processor for icons
    /// </summary>
    class IconProcessor : ImageProcessor
    {
        public override void Load(IConvData data)
        {
            Icon icon = null;
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                icon = new Icon(data.Stream);
            }
            else
            {
                icon = new Icon(data.FileName);
            }

            using (icon)
            {
                Bitmap bitmap = icon.ToBitmap();

                this.Image = bitmap;
            }
        }
    }
}
