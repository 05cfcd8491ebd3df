using System.Drawing.Imaging;

using Zaltenor.Toys;

namespace Zaltenor.SmartFormats.Converters
{
	/// <summary>
	/// Converts EMF to its raster version like BMP, JPG etc.
	/// </summary>
	class Emf2Raster: RasterConverter
	{

		private MetafileProcessor _metaprc = new MetafileProcessor();

		public Emf2Raster(ImageFormat dest_format)
			:
			base(dest_format)
		{}

		/// <summary>
		/// Swaps in a metafile-aware processor so EMF input loads through the same resize and save
		/// path.
		/// </summary>
		protected override ImageProcessor ImageProcessor
		{
			get { return _metaprc; }
		}

	}
}
