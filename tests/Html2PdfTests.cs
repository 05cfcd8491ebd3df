using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>html2Pdf always fetches http://localhost:8080/tempReport.html: these tests share the port and run one at a time.</summary>
    [Collection("port 8080")]
    public class Html2PdfTests
    {
        const string Sentence = "The inventory of this machine was taken on Monday.";

        /// <summary>Serves the page as tempReport.html on port 8080 of this machine until disposed.</summary>
        static HttpListener Serve(string page)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:8080/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(page);
                        if (context.Request.Url.AbsolutePath != "/tempReport.html")
                        {
                            context.Response.StatusCode = 404;
                            body = new byte[0];
                        }
                        context.Response.ContentType = "text/html; charset=utf-8";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // the listener was closed
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>Runs a poppler tool (pdftotext, pdfinfo) and returns what it prints.</summary>
        static string Poppler(string tool, string arguments)
        {
            var info = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static string TempPdf()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
        }

        [Fact]
        public void Html2Pdf_converts_the_report_page_to_an_A4_or_letter_pdf_of_its_text()
        {
            using (Serve("<html><head><title>Report</title><script>var x = 1;</script></head>"
                + "<body><h1>Inventory</h1><p>" + Sentence + "</p></body></html>"))
            {
                string a4 = TempPdf(), letter = TempPdf();

                Assert.Equal(0, Programs.Run("html2Pdf.exe", "\"" + a4 + "\" A4 0").ExitCode);
                Assert.Equal(0, Programs.Run("html2Pdf.exe", "\"" + letter + "\" letter 0").ExitCode);

                string text = Poppler("pdftotext", "\"" + a4 + "\" -");
                Assert.Contains(Sentence, text);
                // The converter is unlicensed: each page says so at its top.
                Assert.All(text.Split('\f').Where(page => page.Trim().Length > 0),
                    page => Assert.StartsWith("Produced by an unlicensed evaluation copy", page));
                Assert.Contains("595 x 842 pts (A4)", Poppler("pdfinfo", "\"" + a4 + "\""));
                Assert.Contains("612 x 792 pts (letter)", Poppler("pdfinfo", "\"" + letter + "\""));
            }
        }

        [Fact]
        public void Html2Pdf_gives_2_for_a_wrong_argument_count_or_delay_and_1_when_the_page_cannot_be_fetched()
        {
            string pdf = TempPdf();

            Assert.Equal(2, Programs.Run("html2Pdf.exe", "\"" + pdf + "\" A4").ExitCode);
            Assert.Equal(2, Programs.Run("html2Pdf.exe", "\"" + pdf + "\" A4 soon").ExitCode);
            // nothing listens on port 8080 here
            Assert.Equal(1, Programs.Run("html2Pdf.exe", "\"" + pdf + "\" A4 0").ExitCode);
            Assert.False(File.Exists(pdf));
        }
    }
}
