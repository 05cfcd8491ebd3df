using System.Drawing;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Image conversions.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// A bitmap of the icon at its own size, keeping its transparency.
        /// </summary>
        public static Image ConvertIconToImage(Icon icon)
        {
            return icon.ToBitmap();
        }
    }
}
