/*
 * Gzip-compresses the entire input stream into a new in-memory stream.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Zaltenor.SmartFormats.Converters
{

	internal class Gzip : BaseConverter
	{
		override public IConvData Convert(IConvData data)
		{
			Stream ms_input = data.Stream;
			MemoryStream ms_output = new MemoryStream();
			// leaveOpen is true, so closing the compressor writes the gzip trailer while ms_output
			// stays usable.
			GZipStream cs = new GZipStream(ms_output, CompressionMode.Compress, true);
			byte[] block = new byte[ms_input.Length];
			ms_input.Read(block, 0, (int)ms_input.Length);
			cs.Write(block, 0, (int)ms_input.Length);
			cs.Close();
			return ConvData.CreateFromStream(ms_output);
		}
	}
}
