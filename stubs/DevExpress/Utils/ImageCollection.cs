// Stand-in for DevExpress.Utils.ImageCollection (DevExpress WinForms): a list of images that
// controls show by index.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageCollection : Component
    {
        public ImageCollection()
        {
            Images = new List<Image>();
            ImageSize = new Size(16, 16);
        }

        public List<Image> Images { get; }

        public Size ImageSize { get; set; }

        public Color TransparentColor { get; set; }

        public void AddImage(Image image)
        {
            Images.Add(image);
        }
    }
}
