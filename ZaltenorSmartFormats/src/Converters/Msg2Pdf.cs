/*
 * Converts a mail message to PDF. A name ending in "eml" is imported into a new .msg; other names
 * are opened as .msg through the Redemption session. The message is exported to HTML in a
 * temporary folder and turned into a PDF by the inherited Html2Pdf.Convert. Its attachments are
 * then saved, sorted so nested messages come last, and added to that PDF by IncludeAttachments.
 * The message COM object is released at the end.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.IO;

using Zaltenor.SmartFormats.Forms;
using Zaltenor.Toys;

using Redemption;

namespace Zaltenor.SmartFormats.Converters
{
    class Msg2Pdf : Html2Pdf
    {
        public override IConvData Convert(IConvData data)
        {
            RDOMail msg = null;

            if (data.FileName.ToLower().EndsWith("eml"))
            {
                // An .eml file is imported into a new .msg file of the same name in a temporary
                // folder, so nothing is written beside the source file.
                msg = RdoSession.CreateMessageFromMsgFile(
                    Path.Combine(TempFolder.CreateFolder(), Path.GetFileNameWithoutExtension(data.FileName) + ".msg"), 
                    System.Reflection.Missing.Value,  System.Reflection.Missing.Value
                    );
                // Redemption import format used for .eml files
                msg.Import(data.FileName, 1030);
            }
            else
            {
                msg = RdoSession.GetMessageFromMsgFile(data.FileName, false);
            }

            #region To Html

            string tempfolder = TempFolder.CreateFolder();
            string htmlfilename = Path.Combine(tempfolder, Path.GetFileNameWithoutExtension(data.FileName) + ".html");
            // The replacements apply to the whole path, folder names included, so the folder is
            // created afterwards in case the changed path names one that does not exist.
            htmlfilename = ModifyHTMLPath(htmlfilename);
            string dir = Path.GetDirectoryName(htmlfilename);
            Directory.CreateDirectory(dir);

            List<string> imagefiles = new List<string>();
            ExportToHTML.Invoke(htmlfilename, msg, imagefiles);

#endregion

            #region HTML2PDF
            IConvData htmldata = ConvData.CreateFromFile(htmlfilename);
            htmldata.BrCumbElem = data.BrCumbElem;
            // Goes through Html2Pdf, including its fallback to LegacyHtml2Pdf; the breadcrumb is
            // copied first so the PDF header shows it.
            IConvData pdfconvdata = base.Convert(htmldata);
            pdfconvdata.Source = data.FileName;
#endregion

            #region Attachments

            string path = TempFolder.CreateFolder();
            List<string> files = SaveAttachments.Invoke(path, msg);
            // Nested messages are sorted after other attachments. List.Sort is not stable, so
            // files within each group may not keep their saved order.
            files.Sort(new ExtensionComparer());

            pdfconvdata = IncludeAttachments.Invoke(pdfconvdata, PdfFileName, files, msg);
#endregion

            // Releases the message, so its .msg file is no longer held open.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(msg);

            return pdfconvdata;
        }

        private string ModifyHTMLPath(string htmlfilename)
        {
            // Replaces the characters ґ and і with '_', é with 'e' and '%' with '_'; for example,
            // "Café%.html" becomes "Cafe_.html".
            htmlfilename = htmlfilename.Replace('ґ', '_');
            htmlfilename = htmlfilename.Replace('і', '_');
            htmlfilename = htmlfilename.Replace('é', 'e');
            htmlfilename = htmlfilename.Replace('%', '_');
            return htmlfilename;
        }
    }

    /// <summary>
    /// Orders file names so that any ending in "msg" or "eml", in any case, sorts after the rest.
    /// Null sorts before non-null. Two names in the same group compare equal: ("a.msg", "b.pdf")
    /// gives 1, ("b.pdf", "a.EML") gives -1, and ("a.msg", "b.eml") gives 0.
    /// </summary>
    public class ExtensionComparer : IComparer<string>
    {
        #region IComparer<string> Members

        public int Compare(string x, string y)
        {
            if (x == null && y != null)
            {
                return -1;
            }
            else if (x != null && y == null)
            {
                return 1;
            }
            else if (x == null && y == null)
            {
                return 0;
            }
            else
            {
                if (x.ToLower().EndsWith("msg") || x.ToLower().EndsWith("eml"))
                {
                    if (!y.ToLower().EndsWith("msg") && !y.ToLower().EndsWith("eml"))
                    {
                        return 1;
                    }
                }
                if (y.ToLower().EndsWith("msg") || y.ToLower().EndsWith("eml"))
                {
                    if (!x.ToLower().EndsWith("msg") && !x.ToLower().EndsWith("eml"))
                    {
                        return -1;
                    }
                }

                return 0;
            }
        }

        #endregion
    }
}
