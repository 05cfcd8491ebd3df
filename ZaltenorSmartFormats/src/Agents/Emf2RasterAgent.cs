using System.Drawing.Imaging;

using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats.Agents
{
	/// <summary>
	/// Converts EMF to its raster version like BMP, JPG etc.
	/// </summary>
	class Emf2RasterAgent : RasterAgent
	{
		/// <summary>
		/// Source format is always EMF; only the raster target varies per instance.
		/// </summary>
		internal Emf2RasterAgent(ImageFormat format)
			:
			base(ImageFormat.Emf, format)
		{}

		protected override string ToString(ImageFormat format)
		{
			// EMF needs its own name here; other formats fall back to the raster agent's naming.
			if (ImageFormat.Emf == format)
				return "emf";
			return base.ToString(format);
		}

		/// <summary>
		/// Weight 5 gives this agent precedence over the lower-weighted agents in this tool.
		/// </summary>
		public override int Weight
		{
			get { return 5;}
		}

		public override IConverter Create()
		{
			return new Emf2Raster(_out_format);
		}
	}
}
