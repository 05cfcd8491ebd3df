/*
 * Loads an image from the input's stream when its Stream status flag is set, or else from its file
 * name. It then adds the image as one image element to the last page of the PDF document that the
 * base converter passes in.
 */
using System.Drawing;
using EvoPdf;

namespace Zaltenor.SmartFormats.Converters
{
	/// <summary>
	/// Converts images to PDF.
	/// </summary>
	internal class Image2Pdf : PDFConverter {
		public Image2Pdf() {}

		protected override void AddContent(IConvData data, ref Document document) {
			Image image = null;
			if((data.Status & ConvDataState.Stream) != 0)
				image = Image.FromStream(data.Stream);
			else
				image = Image.FromFile(data.FileName);

			// An image with more than one page frame is added with multi-frame rendering switched
			// on; otherwise the image is placed as loaded.
			int framesCount = image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
			if(framesCount > 1)
				AddMultipageContent(image, ref document);
			else
				AddImage(image, ref document);
		}

		private void AddMultipageContent(Image image, ref Document document) {
			float imgWidth = 57.600002f;

			ImageElement mfElement = new ImageElement(imgWidth, 0, image);
			mfElement.RenderMultiFrame = true;
			document.Pages[document.Pages.Count - 1].AddElement(mfElement);
		}

		private void AddImage(Image image, ref Document document) {
			float imgWidth = 57.600002f;

			ImageElement imgElement = new ImageElement(imgWidth, 0, image);
			document.Pages[document.Pages.Count - 1].AddElement(imgElement);
		}
	}
}
