/*
 * Builds PDF output: it turns conversion data into EvoPdf Document objects and back, adds a
 * file-name header, embeds files as attachments, and converts an attachment to PDF with the
 * converter factory before merging it into an existing PDF. Input data is read from a stream or
 * from a file, depending on the Stream flag in Status, and streams are rewound before reading.
 * Counting embedded files goes through a separate Debenu Quick PDF library instance, which is
 * created lazily and shared by the whole process. The only instance state is the temp folder,
 * which IncludeAttachment passes to MergerPdf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

using Microsoft.Office.Interop.Outlook;
using Redemption;

using EvoPdf;
using DebenuPDFLibraryDLL0912;
using Zaltenor.SmartFormats.Mergers;

namespace Zaltenor.SmartFormats.Converters
{
    public class PdfHelper
    {
        /// <summary>
        /// Handed to MergerPdf in IncludeAttachment; GetTmpFileName does not use it and creates its
        /// own folder.
        /// </summary>
        string tmpFolder;

        public PdfHelper(string tmpFolder)
        {
            this.tmpFolder = tmpFolder;
        }

        /// <summary>
        /// Returns data.Stream rewound to position 0 when the Stream flag is set; otherwise it
        /// opens the named file, creating it if it is missing, and the caller then owns that
        /// FileStream.
        /// </summary>
        Stream CreateStreamFromData(IConvData data)
        {
            Stream sm = null;
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                data.Stream.Position = 0;
                sm = data.Stream;
            }
            else
                sm = new FileStream(data.FileName, FileMode.OpenOrCreate);

            return sm;
        }

        /// <summary>
        /// Directory that holds this assembly, taken from its CodeBase URI as a local path; an
        /// exception or a missing directory gives an empty string, and Path.Combine then yields a
        /// bare DLL file name.
        /// </summary>
        private static string ThisAssemblyAddinFolder
        {
            get
            {
                string path = string.Empty;
                try
                {
                    Assembly thisAssembly = Assembly.GetAssembly(typeof(PdfHelper));
                    Uri codeBase = new Uri(thisAssembly.CodeBase);
                    path = Path.GetDirectoryName(codeBase.LocalPath);
                    if (!Directory.Exists(path))
                        path = string.Empty;
                }
                catch { }
                return path;
            }
        }
  
        static PDFLibrary _quickPDF = null;
        /// <summary>
        /// IntPtr.Size is 8 only in a 64-bit process, which selects the 64-bit DLL. The instance is
        /// cached only when UnlockKey returns 1; otherwise the getter returns null and the next
        /// access tries again.
        /// </summary>
        internal static PDFLibrary QuickPDF
        {
            get
            {
                if (_quickPDF == null)
                    try
                    {
                        string dllPath;
                        // if its a 64 bit OS
                        if (IntPtr.Size == 8)
                            dllPath = Path.Combine(ThisAssemblyAddinFolder, "DebenuPDFLibrary64DLL0912.dll");
                        else 
                            dllPath = Path.Combine(ThisAssemblyAddinFolder, "DebenuPDFLibraryDLL0912.dll");
                        var qp = new PDFLibrary(dllPath);

                        int ok = qp.UnlockKey("YOUR-QUICKPDF-UNLOCK-KEY");
                        if (ok == 1)
                        {
                            _quickPDF = qp;
                        }
                    }
                    catch {}
                return _quickPDF;

            }
        }

        /// <summary>
        /// How many attachment in PDF
        /// </summary>
        public int EmbeddedFilesCount(string filePath)
        {
            // Loads the file with an empty password and reads the selected document's embedded
            // file count, then removes that document so it does not stay loaded in the shared
            // instance. It returns 0 when the library is unavailable, the load does not return 1,
            // or any call throws.
            var qp = QuickPDF;
            if (qp != null)
                try
                {
                    int ret = QuickPDF.LoadFromFile(filePath, "");
                    if (ret == 1)
                    {
                        int doc = qp.SelectedDocument();
                        int cntOfFiles = qp.EmbeddedFileCount();
                        qp.RemoveDocument(doc);
                        return cntOfFiles;
                    }
                }
                catch { }
            return 0;
        }

        /// <summary>
        /// Only an object whose exact type is PDFConvData returns its existing Document; subclasses
        /// and other data get a new document built from the rewound stream or from the file name.
        /// </summary>
        public static Document DocumentFromData(IConvData data)
        {
            Document pdfDocument = null;

            if (data.GetType() == typeof(PDFConvData))
            {
                var pdfConvData = (PDFConvData)data;
                return pdfConvData.Document;
            }

            if ((data.Status & ConvDataState.Stream) != 0)
            {
                Stream sm = data.Stream;
                sm.Position = 0;
                pdfDocument = Factory.CreateNewDocumentPDF(sm);
            }
            else
                pdfDocument = Factory.CreateNewDocumentPDF(data.FileName);
            return pdfDocument;
        }

        public static IConvData CreateDataFromDocument(Document document)
        {
            return PDFConvData.CreateFromDoc(document);
        }

        /// <summary>
        /// Creates a new temp folder on each call and appends the format as an extra extension, so
        /// a random name like abcd1234.xyz with format "pdf" becomes abcd1234.xyz.pdf.
        /// </summary>
        string GetTmpFileName(string format)
        {
            string tmpDir = Toys.TempFolder.CreateFolder();
            return Path.Combine(tmpDir, Path.GetRandomFileName() + "." + format);
        }

        /// <summary>
        /// The header text and rule span the printable width, which is page width minus the left
        /// and right margins, for example 612 − 36 − 36 = 540. The 10-high text sits on top and the
        /// rule is drawn at y=10 directly beneath it. Any failure surfaces as an
        /// ApplicationException with a fixed message.
        /// </summary>
        public static void AddHTMLHeader(HtmlToPdfConverter pdfConverter, string attachment_name) 
        {
            Font fnt = new Font("Times Roman", 8, GraphicsUnit.Point);
            try 
            {
                float width = pdfConverter.PdfDocumentOptions.PdfPageSize.Width - 
                    pdfConverter.PdfDocumentOptions.LeftMargin - pdfConverter.PdfDocumentOptions.RightMargin;

                //Header
                TextElement header = new TextElement(0, 0, attachment_name, fnt);
                header.ForeColor = System.Drawing.Color.Black;
                header.Opacity = 50;
                header.Height = 10;
                header.Width = width;
                header.TextAlign = HorizontalTextAlign.Right;
                pdfConverter.PdfHeaderOptions.AddElement(header);

                LineElement lineElement = new LineElement(0, 10, width, 10);
                lineElement.ForeColor = System.Drawing.Color.Black;
                lineElement.Opacity = 50;
                pdfConverter.PdfHeaderOptions.AddElement(lineElement);
                lineElement.LineStyle.LineWidth = (float)0.2;
            }
            catch(System.Exception ex)
            {
                throw new System.ApplicationException("Error in PDFHelper.AddHtmlHeader");
            }            
        }

        /// <summary>
        /// The header template is created first because document.Header is read right after. The
        /// text takes the upper half of the header and the rule starts at x=20 at that height; for
        /// example, a header height of 21 gives text 10 high and a rule at y=10.
        /// </summary>
        public static void AddHTMLHeader(Document document, string attachment_name)
        {
            Font fnt = new Font("Times Roman", 8, GraphicsUnit.Point);
            try
            {
                //add header template to document
                document.AddHeaderTemplate(21);

                //Header
                TextElement header = new TextElement(0, 0, attachment_name, fnt);
                header.ForeColor = System.Drawing.Color.Black;
                header.Opacity = 50;
                header.Width = document.Header.Width;
                header.Height = (document.Header.Height - 1) / 2;
                header.TextAlign = HorizontalTextAlign.Right;
                document.Header.AddElement(header);

                LineElement lineElement = new LineElement(20, header.Height, document.Header.Width, header.Height);
                lineElement.LineStyle.LineWidth = (float)0.2;
                lineElement.ForeColor = System.Drawing.Color.Black;
                lineElement.Opacity = 50;

                document.Header.AddElement(lineElement);
            }
            catch (System.Exception ex)
            {
                throw new System.ApplicationException("Error in PDFHelper.AddHtmlHeader");
            }
        }
        
        /// <summary>
        /// The file becomes a zero-size attachment element on the first page, and a stream
        /// attachment is rewound and named "attach". A PDF with no pages gets nothing attached but
        /// is still returned wrapped.
        /// </summary>
        public IConvData EmbedAttachment(IConvData pdf, IConvData attachment)
        {
            Document pdfDocument = DocumentFromData(pdf);

            FileAttachmentElement fattachment = null;
            if ((attachment.Status & ConvDataState.Stream) != 0)
            {
                attachment.Stream.Position = 0;
                fattachment = new FileAttachmentElement(new RectangleF(new PointF(0, 0), new SizeF(0, 0)), attachment.Stream, "attach");
            }
            else
                fattachment = new FileAttachmentElement(new RectangleF(new PointF(0, 0), new SizeF(0, 0)), attachment.FileName);

            if (pdfDocument.Pages.Count > 0)
                pdfDocument.Pages[0].AddElement(fattachment);

            return CreateDataFromDocument(pdfDocument);
        }

        /// <summary>
        /// The viewer is switched to show the attachments panel, and each listed file is added as a
        /// zero-size attachment on page 1. With no pages, or an empty list, only the license key
        /// changes.
        /// </summary>
        public IConvData EmbedAttachmentList(IConvData pdf, List<string> fileList)
        {
            Document pdfDocument = DocumentFromData(pdf);
            pdfDocument.LicenseKey = @"YOUR-EVOPDF-LICENSE-KEY";

            if (pdfDocument.Pages.Count > 0)
            {
                pdfDocument.ViewerPreferences.PageMode = ViewerPageMode.UseAttachments;
                foreach (string fileName in fileList)
                {
                    FileAttachmentElement fattachment = new FileAttachmentElement(new RectangleF(new PointF(0, 0), new SizeF(0, 0)), fileName);
                    pdfDocument.Pages[0].AddElement(fattachment);
                }
            }
            return CreateDataFromDocument(pdfDocument);
            
        }

        public IConvData IncludeAttachment(string pdfFileName, IConvData pdf, IConvData attachment,
                                             _Application app, RDOSession rdoSession,
                                             ExportToHTMLDelegate exportToHtml,
                                             Func<string, RDOMail, List<string>> saveAttachments,
                                             Func<IConvData, string, List<string>, RDOMail, IConvData> includeAttachments,
                                             RDOMail mail)
        {
            IConvData dataResult;
            Factory factory = new Factory(false);

            // The extension loses its dot before alias mapping, so "Report.DOCX" gives "DOCX"; a
            // name without an extension returns null at once.
            string attachExt = Path.GetExtension(attachment.FileName);

            if (!string.IsNullOrEmpty(attachExt))
                attachExt = attachExt.Remove(0, 1);
            else
                return null;

            attachExt = ExtAlias.GetExt(attachExt);

            try
            {
                // If attach format is PDF then just change current document
                // else try to convert format to PDF
                IConvData dataToMerge;
                // PDF attachments are merged as they are; anything else needs a converter first.
                if (attachExt == "pdf") { dataToMerge = attachment; }
                else
                {
                    IConverter converter = factory.GetConverter(attachExt, "pdf");
                    if (converter == null)
                    {
                        // When there is no direct route to PDF, the attachment goes through EMF:
                        // first the source format to EMF, then EMF to PDF. If there is no EMF
                        // converter either, the thrown exception is caught below and the method
                        // returns null.
                        converter = factory.GetConverter(attachExt, "emf");
                        if (converter == null)
                            throw new System.Exception();

                        // Both converter branches receive the same Outlook application, Redemption
                        // session and callbacks, so attachments that are themselves mail items can
                        // be exported and have their own attachments included.
                        converter.App = app;
                        converter.RdoSession = rdoSession;

                        converter.ExportToHTML = exportToHtml;
                        converter.SaveAttachments = saveAttachments;

                        converter.PdfFileName = pdfFileName;
                        converter.IncludeAttachments = includeAttachments;

                        ConvData data = (ConvData)converter.Convert(attachment);
                        dataToMerge = factory.GetConverter("emf", "pdf").Convert(data);
                    }
                    else
                    {
                        converter.App = app;
                        converter.RdoSession = rdoSession;

                        converter.ExportToHTML = exportToHtml;
                        converter.SaveAttachments = saveAttachments;

                        converter.PdfFileName = pdfFileName;
                        converter.IncludeAttachments = includeAttachments;

                        dataToMerge = converter.Convert(attachment);
                    }

                    // A converter that produces nothing makes the whole call return null, without
                    // merging.
                    if (dataToMerge == null)
                        return null;
                }

                IConvData result = null;
                if (result == null) { result = dataToMerge; }

                // Source records the attachment's file name on the converted data.
                result.Source = attachment.FileName;
                
                // When the current PDF is a PDFConvData with Default set, the converted attachment
                // replaces it; otherwise the two are merged through MergerPdf in tmpFolder.
                IConvData res;
                // if its a candidate for embedding - check
                if (pdf is PDFConvData && (pdf as PDFConvData).Default)
                    res = result;
                else
                {
                    // Merge current doc with new one created from Atachment file
                    MergerPdf pdfMerger = new MergerPdf(tmpFolder);
                    res = pdfMerger.Merge(pdf, result);
                }
                dataResult = res;
            }
            catch (System.Exception ex)
            {
                // Any failure, including a missing converter or a failed cast, yields null rather
                // than propagating.
                dataResult = null;
            }

            return dataResult;
        }
    }
}
