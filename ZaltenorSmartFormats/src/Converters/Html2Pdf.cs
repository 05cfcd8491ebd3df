/*
 * Turns HTML data into a PDF with the EvoPdf HtmlToPdfConverter. Input that is not already a file
 * is first saved to a temporary .html file. The converter is then set up in a fixed order:
 * built-in defaults, proxy settings from Factory, the viewer width from Html2PdfConf, and finally
 * the converter properties, so the properties win. After conversion the document metadata is
 * applied and the breadcrumb is carried to the result. Any exception in Convert sends the same
 * data and Properties to LegacyHtml2Pdf instead.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using log4net;
using log4net.Core;

using Zaltenor.Toys;
using Zaltenor.SmartFormats.Mergers;

using EvoPdf;

namespace Zaltenor.SmartFormats.Converters
{
    class Html2Pdf : BaseConverter
    {
        /// <summary>
        /// Copies page size, orientation and PDF/A settings from the properties onto the converter,
        /// and only the options whose value is non-empty. Letter is the fallback page size whenever
        /// "PageSize" is empty or names no field.
        /// </summary>
        protected void HandleProperties(PropertyStorage properties, ref HtmlToPdfConverter pdfConverter)
        {
            PdfPageSize pageSize = PdfPageSize.Letter;
            string tmp = properties["PageSize"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                try
                {
                    // The page size is looked up by field name through reflection, so "PageSize"
                    // must match a public static PdfPageSize member exactly, with the same case;
                    // for example "A4" resolves only if PdfPageSize has a field named A4.
                    Type type = typeof(PdfPageSize);
                    // GetField returns null for an unknown name, which keeps Letter.
                    FieldInfo field = type.GetField(tmp);
                    if (field != null)
                        pageSize = (PdfPageSize)field.GetValue(null);
                }
                catch (ArgumentException)
                {
                    // Do nothing
                }
            }
            pdfConverter.PdfDocumentOptions.PdfPageSize = pageSize;

            tmp = properties["Orientation"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                // The comparison ignores case, so "landscape" also matches; any other non-empty
                // value, even a misspelling, gives Portrait.
                if (tmp.ToUpper() == "LANDSCAPE")
                {
                    pdfConverter.PdfDocumentOptions.PdfPageOrientation = PdfPageOrientation.Landscape;
                }
                else
                {
                    pdfConverter.PdfDocumentOptions.PdfPageOrientation = PdfPageOrientation.Portrait;
                }
            }

            tmp = this.Properties["StandardSubset"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                // Only "pdf/a", in any case, turns on PDF/A; any other non-empty text sets None.
                if (tmp.ToLower() == "pdf/a")
                {
                    pdfConverter.PdfDocumentOptions.PdfStandardSubset = PdfStandardSubset.PdfA;
                }
                else
                {
                    pdfConverter.PdfDocumentOptions.PdfStandardSubset = PdfStandardSubset.None;
                }
            }

            // -- This option overwrite the previous one. --
            tmp = this.Properties["ISO 19005-1 (PDF/A)"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                if (tmp.ToLower() == "true")
                {
                    pdfConverter.PdfDocumentOptions.PdfStandardSubset = PdfStandardSubset.PdfA;
                }
                else
                {
                    pdfConverter.PdfDocumentOptions.PdfStandardSubset = PdfStandardSubset.None;
                }
            }
        }

        /// <summary>
        /// Copies Author, Subject, Title and Keywords into the document information. An empty or
        /// null value leaves that field as the converter produced it.
        /// </summary>
        protected void HandleProperties(PropertyStorage properties, ref Document document)
        {
            string tmp = properties["Author"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                document.DocumentInformation.Author = tmp;
            }

            tmp = properties["Subject"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                document.DocumentInformation.Subject = tmp;
            }

            tmp = properties["Title"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                document.DocumentInformation.Title = tmp;
            }

            tmp = properties["Producer"].Value;

            tmp = properties["Keywords"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                document.DocumentInformation.Keywords = tmp;
            }
        }

        public override IConvData Convert(IConvData data)
        {
            try
            {
                #region Create html file
                string htmlFile = string.Empty;
                // The File flag is clear, so the content exists only in memory; it is written to a
                // temporary .html file because the converter reads from a file path.
                if ((data.Status & ConvDataState.File) == 0)
                {
                    htmlFile = GetTmpFileName("html");

                    string path = this.Properties.GetPropertyValue("Path");
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Only the file name of the temporary path is kept, so a non-empty "Path"
                        // property moves the file into that folder.
                        htmlFile = Path.Combine(path, Path.GetFileName(htmlFile));
                    }

                    data.Save(htmlFile);
                    ConvData.HoldFile(htmlFile);
                }
                else
                {
                    htmlFile = data.FileName;
                }
                #endregion

                #region HtmlDocument

                HtmlToPdfConverter pdfConverter = new HtmlToPdfConverter();
                pdfConverter.LicenseKey = "EVOPDF-LICENSE-KEY-PLACEHOLDER";

                try
                {
                    // Failures from reading or applying "evointernal" are swallowed, and the
                    // converter keeps its own default.
                    string evoInternPath = this.Properties["evointernal"].Value;
                    if (!string.IsNullOrEmpty(evoInternPath))
                    {
                        pdfConverter.EvoInternalFileName = evoInternPath;
                    }
                }
                catch 
                {
                }

                pdfConverter.PdfDocumentOptions.EmbedFonts = true;
                pdfConverter.PdfDocumentOptions.FitWidth = true;
                pdfConverter.PdfDocumentOptions.LiveUrlsEnabled = true;
                pdfConverter.JavaScriptEnabled = false;
                pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
                pdfConverter.NavigationTimeout = 10;
                pdfConverter.PdfDocumentOptions.AvoidImageBreak = true;

                // -- -- Proxy Options -- --
                if (!string.IsNullOrEmpty(Factory.PdfProxyHost) &&
                    Factory.PdfProxyPort > 0 &&
                    Factory.PdfProxyPort <= 65535
                    )
                {
                    // The proxy is used only when a host is set and the port is within 1 to 65535;
                    // user name and password are each added only when non-empty.
                    pdfConverter.ProxyOptions.Type = NetworkProxyType.Http;
                    pdfConverter.ProxyOptions.HostName = Factory.PdfProxyHost;
                    pdfConverter.ProxyOptions.PortNumber = Factory.PdfProxyPort;

                    if (!string.IsNullOrEmpty(Factory.PdfProxyUser))
                    {
                        pdfConverter.ProxyOptions.Username = Factory.PdfProxyUser;
                    }

                    if (!string.IsNullOrEmpty(Factory.PdfProxyPassword))
                    {
                        pdfConverter.ProxyOptions.Password = Factory.PdfProxyPassword;
                    }
                }

                // Margins are derived from a 14 pt font size: left 28, right, top and bottom 14
                // each.
                int fontsize = 14; //PT
                pdfConverter.PdfDocumentOptions.LeftMargin = fontsize * 2;
                pdfConverter.PdfDocumentOptions.RightMargin = fontsize;
                pdfConverter.PdfDocumentOptions.TopMargin = fontsize;
                pdfConverter.PdfDocumentOptions.BottomMargin = fontsize;

                // None is set before HandleProperties runs, so a PDF/A property can still override
                // it.
                pdfConverter.PdfDocumentOptions.PdfStandardSubset = PdfStandardSubset.None; 
                
                // A zero or negative configured width leaves the converter's own viewer width in
                // place.
                if (Html2PdfConf.HtmlViewerWidth > 0)
                {
                    pdfConverter.HtmlViewerWidth = Html2PdfConf.HtmlViewerWidth;
                }

                // Runs after the defaults above, so a property value replaces the default.
                HandleProperties(this.Properties, ref pdfConverter);

                pdfConverter.PdfDocumentOptions.ShowHeader = true;
                // The header text is the breadcrumb from root to this item; for example, a child
                // "Attachment" under "Mail" gives "Mail->Attachment".
                if (data.BrCumbElem != null)
                {
                    PdfHelper.AddHTMLHeader(pdfConverter, data.BrCumbElem.ToString());
                }

                Document document = pdfConverter.ConvertHtmlFileToPdfDocumentObject(htmlFile);
                document.LicenseKey = "EVOPDF-LICENSE-KEY-PLACEHOLDER";
                //Set the PDF Metadata

                if (document != null)
                {
                    try
                    {
                        // Metadata errors are swallowed, so a PDF is still returned when a
                        // property cannot be applied.
                        HandleProperties(this.Properties, ref document);
                    }
                    catch 
                    {
                    }
                }

                PDFConvData pdfConvData = PDFConvData.CreateFromDoc(document);
                // Carries the breadcrumb onto the PDF result so it stays with the converted
                // output.
                pdfConvData.BrCumbElem = data.BrCumbElem;
                return pdfConvData;
                #endregion HtmlDocument
            }
            catch (Exception e)
            {
                // Reached on any exception above, including one from the EvoPdf conversion; the
                // legacy converter receives the original data and shares this converter's
                // Properties.
                LegacyHtml2Pdf legacy = new LegacyHtml2Pdf();
                legacy.Properties = this.Properties;
                return legacy.Convert(data);
            }
        }
    }
}
