using System;
using System.Linq;
using System.IO;
using System.Drawing.Imaging;

namespace Zaltenor.SmartFormats.Converters
{
    /// <summary>
    /// Extracts the raw bytes of the metafile's enhanced metafile handle and wraps them as output
    /// data. Returns null if no bytes are obtained.
    /// </summary>
    class Wmf2Emf : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            IConvData result = null;
            Metafile metWmf = null;
            if ((data.Status & ConvDataState.Stream) != 0)
                metWmf = new Metafile(data.Stream);
            else
                metWmf = new Metafile(data.FileName);

            using (metWmf)
            {
                // Take the original Wmf file and create a Emf data stream out of it;
                // Get the Enhanced Metafile and generate a stream of it
                IntPtr metHand = metWmf.GetHenhmetafile();
                try
                {
                    // Figure out the memory required to store this this EMF file.
                    uint memNeeded = Win32NativeMethods.GetEnhMetaFileBits(metHand, 0, null);

                    // Reserve the memory and create a stream that will be used to fetch the EMF bits
                    Byte[] emfArray = new byte[memNeeded];

                    uint storedNow = Win32NativeMethods.GetEnhMetaFileBits(metHand, memNeeded, emfArray);

                    // Okay the EMF data is available, 
                    // Create a MemoryStream from this EMF data image stream
                    if (storedNow > 0)
                    {
                        // Generate a metafile from the emf data
                        IntPtr emfHandle = Win32NativeMethods.SetEnhMetaFileBits(memNeeded, emfArray);
                        // The returned handle only serves as a success check and is deleted again.
                        if (emfHandle != IntPtr.Zero)
                        {
                            Win32NativeMethods.DeleteEnhMetaFile(emfHandle);
                            // The stream is built over the array and then overwritten with the
                            // same bytes, so its content equals the array.
                            MemoryStream memoryStream = new MemoryStream(emfArray);
                            memoryStream.Write(emfArray, 0, (int)memNeeded);
                            result = ConvData.CreateFromStream(memoryStream);
                        }
                    }

                }
                finally
                {
                    // Do not want to forget this step or else our app will keep eating away memory
                    Win32NativeMethods.DeleteEnhMetaFile(metHand);
                }
            }

            return result;
        }
    }
}
