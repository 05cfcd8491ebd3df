using System;
using System.IO;
using System.IO.Compression;

namespace Zaltenor.SmartFormats.Converters
{

	internal class GUnzip : BaseConverter
	{
		public override IConvData Convert(IConvData data)
		{
			Stream ms_input = data.Stream;
			MemoryStream ms_output = new MemoryStream();
			// Input must be gzip data; the fully decompressed content is held in memory. The
			// decompressor is released and the input stream left open.
			using (GZipStream cs = new GZipStream(ms_input, CompressionMode.Decompress, true))
				cs.CopyTo(ms_output);
			return ConvData.CreateFromStream(ms_output);
		}
	}
}
