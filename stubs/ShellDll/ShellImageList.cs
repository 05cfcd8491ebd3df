// Stand-in for ShellDll.ShellImageList (a Windows shell-namespace library): the shell's icons by
// index. Here a small list of drawn icons: folder, open folder, file, desktop, drive (the file
// system root) and the user's folder; ShellItem.ImageIndex points into it.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace ShellDll
{
    public static class ShellImageList
    {
        public const int FolderIcon = 0;
        public const int OpenFolderIcon = 1;
        public const int FileIcon = 2;
        public const int DesktopIcon = 3;
        public const int DriveIcon = 4;
        public const int HomeIcon = 5;
        private const int IconCount = 6;

        private static readonly Dictionary<int, Icon> Icons = new Dictionary<int, Icon>();
        private static readonly object Lock = new object();

        /// <summary>The icon with the given index, 16 pixels (small) or 32; null for an unknown index.</summary>
        public static Icon GetIcon(int index, bool small)
        {
            if (index < 0 || index >= IconCount)
            {
                return null;
            }
            int size = small ? 16 : 32;
            lock (Lock)
            {
                Icon icon;
                int key = index * 100 + size;
                if (!Icons.TryGetValue(key, out icon))
                {
                    using (Bitmap bitmap = _Draw(index, size))
                    {
                        icon = _ToIcon(bitmap);
                    }
                    Icons[key] = icon;
                }
                return icon;
            }
        }

        private static Bitmap _Draw(int index, int size)
        {
            Bitmap bitmap = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            float s = size / 16f;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.ScaleTransform(s, s);
                using (Pen outline = new Pen(Color.FromArgb(120, 90, 20), 1f / s))
                {
                    switch (index)
                    {
                        case FolderIcon:
                        case OpenFolderIcon:
                            g.FillRectangle(Brushes.Goldenrod, 1, 3, 6, 2);
                            g.FillRectangle(Brushes.Gold, 1, 4, 14, 10);
                            g.DrawRectangle(outline, 1, 4, 14, 10);
                            if (index == OpenFolderIcon)
                            {
                                PointF[] flap = { new PointF(3, 8), new PointF(15.5f, 8), new PointF(14, 14), new PointF(1, 14) };
                                g.FillPolygon(Brushes.LightYellow, flap);
                                g.DrawPolygon(outline, flap);
                            }
                            break;
                        case FileIcon:
                            PointF[] page = { new PointF(3, 1), new PointF(10, 1), new PointF(13, 4), new PointF(13, 15), new PointF(3, 15) };
                            g.FillPolygon(Brushes.White, page);
                            g.DrawPolygon(Pens.DimGray, page);
                            g.DrawLines(Pens.DimGray, new[] { new PointF(10, 1), new PointF(10, 4), new PointF(13, 4) });
                            break;
                        case DesktopIcon:
                            g.FillRectangle(Brushes.SteelBlue, 1, 2, 14, 9);
                            g.DrawRectangle(Pens.DarkSlateGray, 1, 2, 14, 9);
                            g.FillRectangle(Brushes.DarkSlateGray, 6, 11, 4, 2);
                            g.FillRectangle(Brushes.DarkSlateGray, 4, 13, 8, 1);
                            break;
                        case DriveIcon:
                            g.FillRectangle(Brushes.Silver, 1, 5, 14, 7);
                            g.DrawRectangle(Pens.DimGray, 1, 5, 14, 7);
                            g.FillRectangle(Brushes.LimeGreen, 11, 9, 2, 1);
                            break;
                        case HomeIcon:
                            PointF[] roof = { new PointF(8, 1), new PointF(15, 8), new PointF(1, 8) };
                            g.FillPolygon(Brushes.Firebrick, roof);
                            g.FillRectangle(Brushes.Wheat, 3, 8, 10, 7);
                            g.DrawRectangle(Pens.SaddleBrown, 3, 8, 10, 7);
                            g.FillRectangle(Brushes.SaddleBrown, 7, 11, 3, 4);
                            break;
                    }
                }
            }
            return bitmap;
        }

        /// <summary>Writes the bitmap as a 32-bit icon file and loads it.</summary>
        private static Icon _ToIcon(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            int maskStride = (width + 31) / 32 * 4;
            int colorSize = width * height * 4;
            int maskSize = maskStride * height;
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                // ICONDIR and its one entry
                writer.Write((short)0);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write((byte)width);
                writer.Write((byte)height);
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(40 + colorSize + maskSize);
                writer.Write(22);
                // BITMAPINFOHEADER (the height counts the colour and mask rows)
                writer.Write(40);
                writer.Write(width);
                writer.Write(height * 2);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(0);
                writer.Write(colorSize + maskSize);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        writer.Write(c.B);
                        writer.Write(c.G);
                        writer.Write(c.R);
                        writer.Write(c.A);
                    }
                }
                for (int y = height - 1; y >= 0; y--)
                {
                    byte[] row = new byte[maskStride];
                    for (int x = 0; x < width; x++)
                    {
                        if (bitmap.GetPixel(x, y).A == 0)
                        {
                            row[x / 8] |= (byte)(0x80 >> (x % 8));
                        }
                    }
                    writer.Write(row);
                }
                writer.Flush();
                stream.Position = 0;
                return new Icon(stream);
            }
        }
    }
}
