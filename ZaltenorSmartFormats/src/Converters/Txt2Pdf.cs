using System;
using System.Linq;
using System.IO;
using System.Drawing;

using EvoPdf;
using Zaltenor.SmartFormats;

namespace Zaltenor.SmartFormats.Converters
{
    /// <summary>
    /// Renders a plain text file or stream as one monospaced text element, which flows onto further
    /// pages as needed.
    /// </summary>
    class Txt2Pdf : PDFConverter
    {
        public Txt2Pdf() : base() { }

        protected override void AddContent(IConvData data, ref Document document)
        {
            StreamReader srdata = null;

            // The stream is read from its current position, and the reader detects a byte order
            // mark before falling back to UTF-8.
            if ((data.Status & ConvDataState.Stream) != 0)
                srdata = new StreamReader(data.Stream, true); 
            else
                srdata = new StreamReader(data.FileName, true);

            using (srdata)
            {  
                Font fnt = new Font(FontFamily.GenericMonospace, 10f, GraphicsUnit.Point);

                PdfFont font = document.AddFont(fnt);
                float curPos = 10f;

                // load the page from the document text
                string strdata = srdata.ReadToEnd();
                float leftMargin = 57.6f;

                TextElement textElement;
                // Empty input still gets a one-line element, so the page always receives some
                // content.
                if (String.IsNullOrEmpty(strdata))
                    textElement = new TextElement(leftMargin, curPos, "\n", font);
                else
                    textElement = new TextElement(leftMargin, curPos, strdata, font);

                // add the text element to the last page of the pdf document
                AddElementResult result = document.Pages[document.Pages.Count - 1].AddElement(textElement);

                // calculate bottom position of last element added (in order to add text without overlapping)
                RectangleF elemBounds = result.EndPageBounds;
                // The next free position is computed here but nothing else is added after it.
                curPos = elemBounds.Bottom + 10f;
                srdata.Close();
            }
        }
    }
}
