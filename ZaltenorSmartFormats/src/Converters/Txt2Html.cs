/*
 * Converts plain text to an HTML page held in memory. A fixed prolog with an inline style sheet is
 * written first, then each input line becomes one styled paragraph, and a closing epilog follows.
 * Input is read from data.Stream or data.FileName with byte-order-mark detection, falling back to
 * the system default encoding, and the output is UTF-8.
 */
using System;
using System.Text;
using System.IO;

namespace Zaltenor.SmartFormats.Converters
{
    class Txt2Html : BaseConverter
    {
        public override IConvData Convert(IConvData data)
        {
            IConvData result = null;

            try
            {
                //temporary stream for storing related Html content  
                MemoryStream tmStream = new MemoryStream();

                // The writer is flushed but never disposed, because disposing it would also close
                // tmStream before it is wrapped as the result.
                StreamWriter rw = new StreamWriter(tmStream, Encoding.UTF8);

                WriteProlog(rw);

                StreamReader sr = null;
                if ((data.Status & ConvDataState.Stream) != 0)
                    sr = new StreamReader(data.Stream, Encoding.Default, true);
                else
                    sr = new StreamReader(data.FileName, Encoding.Default, true);

                // Disposing the reader also closes the stream it reads, including data.Stream when
                // the input came from a stream.
                using (sr)
                {
                    string strLine = null;

                    while ((strLine = sr.ReadLine()) != null)
                    {
                        // An empty line becomes an unescaped &nbsp; so that its paragraph keeps a
                        // visible line height.
                        if (String.IsNullOrEmpty(strLine))
                            strLine = " &nbsp; ";
                        else
                        {
                            strLine = strLine.Replace("\t", "    ");

                            // Leading spaces become non-breaking spaces (code 160) so HTML does
                            // not collapse the indentation; for example, "\t x" turns into five
                            // leading spaces and then five non-breaking spaces before "x".
                            if (strLine.IndexOf(' ', 0) == 0)
                            {
                                char[] spaces = strLine.ToCharArray();
                                for (int i = 0; spaces.Length > i && spaces[i] == ' '; i++)
                                    spaces[i] = System.Convert.ToChar(160);

                                strLine = new string(spaces);
                            }

                            strLine = EscapeString(strLine);
                        }

                        // The class name matches the p.SmartFormatsPlainText rule in the prolog,
                        // whose zero margin stacks the paragraphs like lines of text.
                        strLine = "<p class=\"SmartFormatsPlainText\"><span>" + strLine + "</span></p>";

                        //print line
                        rw.WriteLine(strLine);
                    }
                    sr.Close();
                }

                WriteEpilog(rw);

                // The flush pushes the writer's buffered text into tmStream before it is wrapped.
                rw.Flush();

                result = ConvData.CreateFromStream(tmStream);
            }
            catch (IOException ex)
            {
                // Only I/O failures become a null result; other exceptions reach the caller.
                result = null;
            }

            return result;
        }

        private string EscapeString(string line)
        {
            return System.Net.WebUtility.HtmlEncode(line);
        }

        // PRIVATE PROCEDURES
        // This subroutine writes the top part of the HTML file.
        private void WriteProlog(StreamWriter rw)
        {
            rw.WriteLine("<html><head>");
            rw.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" +
                                        Encoding.UTF8.WebName + "\">");
            rw.WriteLine("<meta name=\"Generator\" content=\"Zaltenor SmartFormats Lib\">");
            rw.WriteLine("<title>SmartFormats TXT to HTML</title>");

            // Add Class for PlainText 
            rw.WriteLine("<style type=\"text/css\">");
            rw.WriteLine("p.SmartFormatsPlainText");
            rw.WriteLine("{ margin: 0; font-size: 10.0pt; font-family: sans-serif; line-height: normal; text-autospace: none; " +
                                                                           "word-wrap: break-word; }");
            rw.WriteLine("span.SmartFormatsPlainText");
            rw.WriteLine("{ font-size: 10.0pt; font-family: sans-serif; word-wrap: break-word; } ");
            rw.WriteLine("pre { white-space: pre-wrap; white-space: -moz-pre-wrap; word-wrap: break-word; }");
            rw.WriteLine("</style></head><body><div>");
        }  //writeprolog

        // This subroutine writes the bottom part of the HTML file.
        private void WriteEpilog(StreamWriter rw)
        {
            rw.WriteLine("</div></body></html>");
        }
    }
}
