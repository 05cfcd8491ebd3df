/*
 * Loads an EMF from the input stream or file and turns it into placeable WMF bytes held in memory,
 * using GDI+ through a native handle.
 */
using System;
using System.IO;
using System.Drawing.Imaging;

namespace Zaltenor.SmartFormats.Converters
{
	internal class Emf2Wmf : BaseConverter
	{
		override public IConvData Convert(IConvData data)
		{
			IConvData result = null;

			Metafile emf = null;
			// The Stream status flag picks the source; otherwise the file name is used.
			if ((data.Status & ConvDataState.Stream) != 0)
			{
				emf = new Metafile(data.Stream);
			}
			else
			{
				emf = new Metafile(data.FileName);
			}

			using (emf)
			{
				Stream s = MetafileToWmfBits(emf);
				result = ConvData.CreateFromStream(s);
			}
			return result;
		}
		
		public static Stream MetafileToWmfBits(Metafile emf)
		{
			Stream ms_wmf = null;
			IntPtr hEnhMf = emf.GetHenhmetafile();

			try
			{
				// The first call passes no buffer and returns only the required size, which sizes
				// the buffer for the second call that fills it.
				uint bufferSize = Win32NativeMethods.GdipEmfToWmfBits(hEnhMf, 0, null,
					Win32NativeMethods.MM_ANISOTROPIC,
					Win32NativeMethods.EmfToWmfBitsFlags.EmfToWmfBitsFlagsIncludePlaceable);

				byte[] buffer = new byte[bufferSize];
				uint convertedSize = Win32NativeMethods.GdipEmfToWmfBits(hEnhMf, bufferSize, buffer,
					Win32NativeMethods.MM_ANISOTROPIC,
					Win32NativeMethods.EmfToWmfBitsFlags.EmfToWmfBitsFlagsIncludePlaceable);

				// If the second call converts nothing, the method returns null.
				if (0 < convertedSize)
				{
					MemoryStream ms = new MemoryStream(buffer);
					ms.Write(buffer, 0, (int)bufferSize);
					ms_wmf = ms;
				}
			}
			finally
			{
				// The handle from GetHenhmetafile belongs to the caller, so it is released here
				// even if conversion throws.
				Win32NativeMethods.DeleteEnhMetaFile(hEnhMf);
			}

			return ms_wmf;
		}
	}
}
