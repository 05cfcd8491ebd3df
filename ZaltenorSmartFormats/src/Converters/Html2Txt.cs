/*
 * Extracts plain text from HTML with the MSHTML document object. HTML is written into an
 * HTMLDocumentClass and its rendered outerText is read back. The instance Convert takes stream
 * input or a document loaded through MergerHtml, and returns the text as a UTF-8 memory stream, or
 * null on any failure.
 */
using System;
using System.Text;
using System.IO;

using mshtml;

using Zaltenor.Toys;

namespace Zaltenor.SmartFormats.Converters
{
    public class Html2Txt : BaseConverter
    {
        /// <summary>
        /// Extracts the text only from a html text.
        /// </summary>
        /// <param name="html">The html.</param>
        /// <returns></returns>
        public static string Convert(string html)
        {
            string result = string.Empty;

            HTMLDocumentClass doc = new HTMLDocumentClass();
            ((IHTMLDocument2)doc).write(new object[] { html });
            // outerText of the document element covers the whole document, head included, not only
            // the body.
            result = doc.documentElement.outerText;

            return result;
        }

        public static string ExtractTextFromObject(object doc)
        {
            try
            {
                IHTMLDocument2 document = (IHTMLDocument2)doc;
                // Any failure, such as an object that is not an IHTMLDocument2, gives an empty
                // string rather than an exception.
                return document.body.outerText;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override IConvData Convert(IConvData data)
        {
            IConvData result = null;

            try
            {
                HTMLDocumentClass doc;

                if ((data.Status & ConvDataState.Stream) != 0)
                {
                    // The true argument lets the reader pick the encoding from a byte-order mark,
                    // if one is present.
                    StreamReader sr = new StreamReader(data.Stream, true);
                    string htmlString = sr.ReadToEnd();

                    doc = new HTMLDocumentClass();
                    ((IHTMLDocument2)doc).write(new object[] { htmlString });

                    sr.Close();
                }
                else
                {
                    doc = MergerHtml.Load(data) as HTMLDocumentClass;
                }

                // Only the rendered text is kept; markup is dropped.
                string plainText = doc.documentElement.outerText;

                // store on the MemoryStream
                MemoryStream ms = new MemoryStream();
                // Encoding.UTF8 writes a byte-order mark before the text.
                StreamWriter sw = new StreamWriter(ms, Encoding.UTF8);
                sw.Write(plainText);
                sw.Flush();
                ms.Flush();

                result = ConvData.CreateFromStream(ms);
            }
            catch (Exception e)
            {
                // The exception is swallowed, so a failed conversion returns null.
                string s = e.Message;
            }
            return result;
        }
    }
}
