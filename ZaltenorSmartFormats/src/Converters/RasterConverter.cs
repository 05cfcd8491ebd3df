/*
 * Converts an image to a raster format: the image processor loads the input, the properties may
 * resize it and set JPEG quality, and the result is saved to memory. Subclasses can supply their
 * own processor through the virtual ImageProcessor property.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;

using Zaltenor.Toys;
using Zaltenor.SmartFormats;

namespace Zaltenor.SmartFormats.Converters
{

	internal class RasterConverter : BaseConverter
	{
		private ImageProcessor _imgprc = new ImageProcessor();

		protected virtual ImageProcessor ImageProcessor
		{
			get {return _imgprc;}
		}

		public RasterConverter(ImageFormat dest_format)
		{
			Initialize(dest_format);
		}

		/// <summary>
		/// Quality is added only for JPEG (default 90); Scale defaults to 100 and LockAspectRatio
		/// to true, while Height and Width start empty.
		/// </summary>
		internal static void FillDefaultProperties(PropertyStorage properties, ImageFormat dest_format)
		{
			if (ImageFormat.Jpeg == dest_format)
			{
				properties.Add("Quality", new Property(90, Localizer.Desc_Quality));
			}

			properties.Add("Scale", new Property(100, Localizer.Desc_Scale));
			properties.Add("LockAspectRatio", new Property(true, Localizer.Desc_LockAspectRatio));
			properties.Add("Height", new Property("", Property.ValueType.Int, Localizer.Desc_Height));
			properties.Add("Width", new Property("", Property.ValueType.Int, Localizer.Desc_Width));
		}

		private void Initialize(ImageFormat dest_format)
		{
			// The target format is set on the processor before the default properties for it are
			// loaded.
			ImageProcessor.ImageFormat = dest_format;
						
			Properties = Factory.DefaultProperties(dest_format.ToString());
		}

		public override IConvData Convert(IConvData data)
		{
			MemoryStream ms_output = new MemoryStream();

			// The image must be loaded before HandleProperties, which reads its width and height.
			ImageProcessor.Load(data);

			HandleProperties();

			ImageProcessor.Save(ms_output);

			return ConvData.CreateFromStream(ms_output);
		}

		protected void HandleProperties()
		{
			// A set, changed Scale wins; otherwise Height and Width decide the size.
			if (!String.IsNullOrEmpty(Properties["Scale"].Value) && Properties["Scale"].Dirty)
			{
				float scale;
				if (!Single.TryParse(Properties["Scale"].Value, out scale))
					scale = 100.0f;
				// Zero, negative or above 1000 percent falls back to 100, and 100 means no resize;
				// 50 gives Resize(0.5).
				if (0 >= scale || scale > 1000)
					scale = 100.0f;
				if (100.0f != scale)
					ImageProcessor.Resize(scale / 100.0f);
			}
			else
			{
				String lockAspectRatio = Properties["LockAspectRatio"].Value;
				if (!String.IsNullOrEmpty(lockAspectRatio) && lockAspectRatio.ToLower() == "true")
				{
					// The smaller of the two ratios keeps the image inside both limits: a 400x300
					// image with Height 150 and Width 100 gives 0.5 and 0.25, so it shrinks to
					// 100x75.
					float ratio = 1.0f;
					Int32 size = 0;
					if (Int32.TryParse(Properties["Height"].Value, out size) && size > 0)
					{
						ratio = ((float)size) / ImageProcessor.Image.Height;
					}
					size = 0;
					if (Int32.TryParse(Properties["Width"].Value, out size) && size > 0)
					{
						float widthRatio = ((float)size) / ImageProcessor.Image.Width;
						ratio = Math.Min(ratio, widthRatio);
					}
					if (1.0f != ratio)
						ImageProcessor.Resize(ratio);
				}
				else
				{
					// Without a locked ratio, each dimension that is missing or not positive keeps
					// its current value, so the image may stretch.
					Int32 w = ImageProcessor.Image.Width;
					Int32 h = ImageProcessor.Image.Height;
					Int32 width = w;
					Int32 height = h;
					Int32 value = 0;
					if (Int32.TryParse(Properties["Height"].Value, out value) && value > 0)
						height = value;
					value = 0;
					if (Int32.TryParse(Properties["Width"].Value, out value) && value > 0)
						width = value;
					if (w != width || h != height)
						ImageProcessor.Resize(width, height);
				}
			}

			// Quality is applied only when it parses as an integer.
			Int32 quality = 0;
			if (!String.IsNullOrEmpty(Properties["Quality"].Value)
				&& Int32.TryParse(Properties["Quality"].Value, out quality))
			{
				ImageProcessor.JpegQuality = quality;
			}
		}
	}
}
