// Stand-in for EvoPdf's page settings (an HTML renderer's options): only the sizes and the
// orientation html2Pdf sets.
namespace EvoPdf
{
    public class PdfDocumentOptions
    {
        public PdfDocumentOptions()
        {
            PdfPageSize = PdfPageSize.A4;
            PdfPageOrientation = PdfPageOrientation.Portrait;
        }

        public PdfPageSize PdfPageSize { get; set; }

        public PdfPageOrientation PdfPageOrientation { get; set; }
    }

    public class PdfPageSize
    {
        // Sizes in points (1/72 inch).
        public static readonly PdfPageSize A4 = new PdfPageSize(595, 842);
        public static readonly PdfPageSize Letter = new PdfPageSize(612, 792);

        PdfPageSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        internal double Width { get; private set; }

        internal double Height { get; private set; }
    }

    public enum PdfPageOrientation
    {
        Portrait,
    }
}
