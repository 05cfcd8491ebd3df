/*
 * Builds a PDF from HTML with the EvoPdf page-element API. It serves as the fallback used by
 * Html2Pdf. A document comes from Factory with the properties applied, and printing is allowed.
 * The HTML is rewritten with VML stripped into a temporary file. That file is placed on the first
 * page as an HtmlToPdfElement, and PdfHelper turns the document into the returned data.
 */
using System;
using System.IO;
using System.Text;
using EvoPdf;

using Zaltenor.Toys;
using Zaltenor.SmartFormats.Mergers;

namespace Zaltenor.SmartFormats.Converters
{
    public class LegacyHtml2Pdf : BaseConverter
    {
        /// <summary>
        /// Rewrites the HTML with VML stripped, into a new file in the same folder as the source.
        /// Staying in that folder keeps relative links resolving. A failure, such as a folder that
        /// cannot be written, reaches the caller.
        /// </summary>
        private string htmlFileFromFile(string filePath)
        {
            string tempFile = null;

            string htmlString = MergerHtml.LoadToString(filePath);
            htmlString = MergerHtml.HtmlStripVml(htmlString);
            Encoding enc = MergerHtml.DetectHtmlStringEncoding(htmlString);
            if (enc == Encoding.Unicode)
            {
                //si no no salen los Chinos
                enc = Encoding.UTF8;
            }

            // Only the generated file name is kept when the source has a folder, so the rewrite
            // sits beside the source.
            tempFile = GetTmpFileName("html");
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory))
            {
                tempFile = Path.Combine(directory, Path.GetFileName(tempFile));
            }

            using (StreamWriter sw = new StreamWriter(tempFile, false, enc))
            {
                sw.Write(htmlString);
                sw.Flush();
            }

            return tempFile;
        }

        /// <summary>
        /// Stream input is written to a temporary file as UTF-16 and then passed through
        /// htmlFileFromFile, which creates a second file with VML stripped. Disposing the reader
        /// also closes the caller's stream.
        /// </summary>
        private string htmlFileFromStream(Stream htmlStream)
        {
            string htmlString;
            using (StreamReader sr = new StreamReader(htmlStream))
            {
                htmlString = sr.ReadToEnd();
            }
            string tempFile = GetTmpFileName("html");
            using (StreamWriter sw = new StreamWriter(tempFile, false, Encoding.Unicode))
            {
                sw.Write(htmlString);
                sw.Flush();
            }
            return htmlFileFromFile(tempFile);
        }

        public override IConvData Convert(IConvData data)
        {
            Document document = Factory.CreateNewDocumentPDF(this.Properties);
            PDFConverter.HandleProperties(this.Properties, ref document);

            document.Security.CanPrint = true;
            document.Security.UserPassword = "";

            document.ViewerPreferences.HideToolbar = false;

            PdfPage page;

            // 0.2 inch is 14.4 points; the HTML element starts at x = 4 × 14.4 = 57.6 points, y =
            // 0.
            float margin = 0.2f * 72f; // 0.2 inch in points
            // A document from Factory that already has pages keeps its first page and margins;
            // otherwise a Letter portrait page is added.
            if (document.Pages.Count == 0)
            {
                Margins m = new Margins(0, margin, margin, margin);
                document.Margins = m;
                page = document.Pages.AddNewPage(PdfPageSize.Letter, m, PdfPageOrientation.Portrait);
            }
            else
            {
                page = document.Pages[0];
            }

            HtmlToPdfElement html = null;

            IConvData fileData = null;
            if ((data.Status & ConvDataState.File) != 0)
            {
                string htmlfile = htmlFileFromFile(data.FileName);
                fileData = ConvData.HoldFile(htmlfile);
                html = new HtmlToPdfElement(margin * 4, 0, new Uri(htmlfile).ToString());
            }
            else
            {
                html = new HtmlToPdfElement(margin * 4, 0, new Uri(htmlFileFromStream(data.Stream)).ToString());
            }

            if (html == null)
            {
                return null;
            }

            html.FitWidth = true;
            html.EmbedFonts = true;
            html.LiveUrlsEnabled = true;

            if (Html2PdfConf.HtmlViewerWidth > 0)
            {
                html.HtmlViewerWidth = Html2PdfConf.HtmlViewerWidth;
            }

            page.AddElement(html);
            // Only the file branch creates a holder, so only that branch disposes one, once the
            // element is on the page.
            if (fileData != null) fileData.Dispose();

            document.CompressionLevel = PdfCompressionLevel.Normal;
            return PdfHelper.CreateDataFromDocument(document);
        }
    }
}
