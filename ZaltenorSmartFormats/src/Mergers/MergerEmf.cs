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
            IConvData[] docs = new IConvData[]
            {
                doc1,
                doc2
            };
            Metafile[] metafiles = new Metafile[2];
            for (int i = 0; i < 2; i++)
            {
                // A document held as a stream is read from the stream, otherwise from its file.
                // A load error reaches the caller.
                if ((docs[i].Status & ConvDataState.Stream) != 0)
                {
                    metafiles[i] = new Metafile(docs[i].Stream);
                }
                else
                {
                    metafiles[i] = new Metafile(docs[i].FileName);
                }
            }
            int width = Math.Max(metafiles[0].Width, metafiles[1].Width);
            int height = metafiles[0].Height + metafiles[1].Height;
            RectangleF rect = new RectangleF(0f, 0f, width, height);
            // A screen device context gives the reference resolution for the new metafile; it and
            // its Graphics are released once the metafile exists.
            Graphics graphics = Graphics.FromHwndInternal(IntPtr.Zero);
            IntPtr hdc = graphics.GetHdc();
            Metafile metafile = new Metafile(new MemoryStream(), hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            graphics.ReleaseHdc();
            graphics.Dispose();
            Graphics metafileGraphics = Graphics.FromImage(metafile);
            metafile.GetMetafileHeader();
            metafileGraphics.PageUnit = GraphicsUnit.Pixel;
            // Drawing is clipped to the combined bounds: the wider width by the two heights added.
            metafileGraphics.SetClip(rect);
            metafileGraphics.FillRectangle(new SolidBrush(Color.White), rect);
            metafileGraphics.DrawImage(metafiles[0], 0, 0);
            // The second drawing starts exactly at the height of the first.
            metafileGraphics.DrawImage(metafiles[1], 0, metafiles[0].Height);
            metafileGraphics.Dispose();
            IntPtr henhmetafile = metafile.GetHenhmetafile();
            // The first call with a null buffer returns the byte size; the second call fills a
            // buffer of that size.
            uint bitsSize = Zaltenor.SmartFormats.Mergers.Win32NativeMethods.GetEnhMetaFileBits(henhmetafile, 0U, null);
            byte[] bits = new byte[bitsSize];
            Zaltenor.SmartFormats.Mergers.Win32NativeMethods.GetEnhMetaFileBits(henhmetafile, bitsSize, bits);
            // The bits are copied, so the handle and the metafiles are released.
            Zaltenor.SmartFormats.Mergers.Win32NativeMethods.DeleteEnhMetaFile(henhmetafile);
            metafile.Dispose();
            metafiles[0].Dispose();
            metafiles[1].Dispose();
            MemoryStream memoryStream = new MemoryStream((int)bitsSize);
            memoryStream.Write(bits, 0, (int)bitsSize);
            return ConvData.CreateFromStream(memoryStream);
        }
    }
}
