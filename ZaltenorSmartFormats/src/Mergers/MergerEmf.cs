using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaltenor.SmartFormats.Mergers
{
    /// <summary>
    /// Stacks two vector drawings vertically with no margin, on a white background, into an
    /// EMF-only stream.
    /// </summary>
    internal class MergerEmf : MergerBase
    {
        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            IConvData[] array = new IConvData[]
            {
                doc1,
                doc2
            };
            Metafile[] array2 = new Metafile[2];
            for (int i = 0; i < 2; i++)
            {
                // A document held as a stream is read from the stream, otherwise from its file.
                // A load error reaches the caller.
                if ((array[i].Status & ConvDataState.Stream) != 0)
                {
                    array2[i] = new Metafile(array[i].Stream);
                }
                else
                {
                    array2[i] = new Metafile(array[i].FileName);
                }
            }
            int num = Math.Max(array2[0].Width, array2[1].Width);
            int num2 = array2[0].Height + array2[1].Height;
            RectangleF rect = new RectangleF(0f, 0f, num, num2);
            // A screen device context gives the reference resolution for the new metafile; it and
            // its Graphics are released once the metafile exists.
            Graphics graphics = Graphics.FromHwndInternal(IntPtr.Zero);
            IntPtr hdc = graphics.GetHdc();
            Metafile metafile = new Metafile(new MemoryStream(), hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            graphics.ReleaseHdc();
            graphics.Dispose();
            Graphics graphics2 = Graphics.FromImage(metafile);
            metafile.GetMetafileHeader();
            graphics2.PageUnit = GraphicsUnit.Pixel;
            // Drawing is clipped to the combined bounds: the wider width by the two heights added.
            graphics2.SetClip(rect);
            graphics2.FillRectangle(new SolidBrush(Color.White), rect);
            graphics2.DrawImage(array2[0], 0, 0);
            // The second drawing starts exactly at the height of the first.
            graphics2.DrawImage(array2[1], 0, array2[0].Height);
            graphics2.Dispose();
            IntPtr henhmetafile = metafile.GetHenhmetafile();
            // The first call with a null buffer returns the byte size; the second call fills a
            // buffer of that size.
            uint enhMetaFileBits = Zaltenor.SmartFormats.Mergers.Win32NativeMethods.GetEnhMetaFileBits(henhmetafile, 0U, null);
            byte[] array3 = new byte[enhMetaFileBits];
            Zaltenor.SmartFormats.Mergers.Win32NativeMethods.GetEnhMetaFileBits(henhmetafile, enhMetaFileBits, array3);
            // The bits are copied, so the handle and the metafiles are released.
            Zaltenor.SmartFormats.Mergers.Win32NativeMethods.DeleteEnhMetaFile(henhmetafile);
            metafile.Dispose();
            array2[0].Dispose();
            array2[1].Dispose();
            MemoryStream memoryStream = new MemoryStream((int)enhMetaFileBits);
            memoryStream.Write(array3, 0, (int)enhMetaFileBits);
            return ConvData.CreateFromStream(memoryStream);
        }
    }
}
