// Stand-in for EvoPdf's HtmlToPdfConverter (an HTML renderer): only the members html2Pdf calls.
// ConvertUrl fetches the page and writes its visible text, wrapped onto as many pages as it needs,
// to a PDF through PdfSharpCore. The stand-in holds no valid licence key and accepts none, so the
// converter is always unlicensed: each page carries a line at its top that says so.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace EvoPdf
{
    public class HtmlToPdfConverter
    {
        const double Margin = 50;
        const string FontFamily = "DejaVu Sans";
        const double FontSize = 11;
        const string EvaluationNotice = "Produced by an unlicensed evaluation copy of the HTML to PDF converter.";

        public HtmlToPdfConverter()
        {
            PdfDocumentOptions = new PdfDocumentOptions();
        }

        /// <summary>Kept as given; no key makes the converter licensed.</summary>
        public string LicenseKey { get; set; }

        /// <summary>Seconds to wait before the page is fetched and converted.</summary>
        public int ConversionDelay { get; set; }

        public PdfDocumentOptions PdfDocumentOptions { get; private set; }

        /// <summary>Fetches the page (a failed fetch throws WebException) and returns the PDF.</summary>
        public byte[] ConvertUrl(string url)
        {
            Thread.Sleep(ConversionDelay * 1000);
            string html;
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                html = client.DownloadString(url);
            }
            return Write(VisibleText.Paragraphs(html));
        }

        byte[] Write(List<string> paragraphs)
        {
            PdfPageSize size = PdfDocumentOptions.PdfPageSize;
            // Portrait, the one orientation there is, keeps the long side upright.
            double width = Math.Min(size.Width, size.Height);
            double height = Math.Max(size.Width, size.Height);
            using (var document = new PdfDocument())
            {
                var font = new XFont(FontFamily, FontSize);
                double lineHeight = font.GetHeight();
                XGraphics graphics = null;
                double y = 0;
                Action newPage = () =>
                {
                    if (graphics != null)
                        graphics.Dispose();
                    PdfPage page = document.AddPage();
                    page.Width = XUnit.FromPoint(width);
                    page.Height = XUnit.FromPoint(height);
                    graphics = XGraphics.FromPdfPage(page);
                    graphics.DrawString(EvaluationNotice, font, XBrushes.Black, Margin, Margin / 2, XStringFormats.TopLeft);
                    y = Margin;
                };
                newPage();
                foreach (string paragraph in paragraphs)
                {
                    foreach (string line in Wrap(paragraph, graphics, font, width - 2 * Margin))
                    {
                        if (y + lineHeight > height - Margin)
                            newPage();
                        graphics.DrawString(line, font, XBrushes.Black, Margin, y, XStringFormats.TopLeft);
                        y += lineHeight;
                    }
                    y += lineHeight / 2;
                }
                graphics.Dispose();
                using (var stream = new MemoryStream())
                {
                    document.Save(stream, false);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>Breaks a paragraph into lines no wider than width; a word wider than a line is cut.</summary>
        static List<string> Wrap(string paragraph, XGraphics graphics, XFont font, double width)
        {
            var lines = new List<string>();
            string line = "";
            foreach (string word in paragraph.Split(' '))
            {
                string longer = line.Length == 0 ? word : line + " " + word;
                if (graphics.MeasureString(longer, font).Width <= width)
                {
                    line = longer;
                    continue;
                }
                if (line.Length > 0)
                    lines.Add(line);
                line = word;
                while (line.Length > 1 && graphics.MeasureString(line, font).Width > width)
                {
                    int take = line.Length - 1;
                    while (take > 1 && graphics.MeasureString(line.Substring(0, take), font).Width > width)
                        take--;
                    lines.Add(line.Substring(0, take));
                    line = line.Substring(take);
                }
            }
            if (line.Length > 0)
                lines.Add(line);
            return lines;
        }
    }
}
