/*
 * Produces no output: Convert returns null for any input.
 */
using System;

namespace Zaltenor.SmartFormats.Converters
{
	internal class Mht2Pdf : BaseConverter
	{
		override public IConvData Convert(IConvData data)
		{
			return null;
		}
	}
}
