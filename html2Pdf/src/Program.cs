using System;
using System.IO;

namespace html2Pdf
{
    class Program
    {
        // global variables
        private const string pathHtmlReport = "http://localhost:8080/tempReport.html";

        /// <summary>
        /// These values are the process exit codes the caller sees.
        /// </summary>
        private enum ExitVal
        {
            ok = 0,
            buildError = 1,
            paramError = 2,
        };

        static int Main(string[] args)
        {
            // we need to exactly 3 words
            if (args.Length != 3)
            {
                // Any count other than exactly three arguments is rejected before any conversion
                // starts.
                return (int) ExitVal.paramError;
            }

            // assign arguments to the local variables
            string filePath = args[0];
            string mediaSize = args[1];
            // convert the converstion delay to int; a delay that is not a whole number is a
            // parameter error
            int conversionDelay;
            if (!int.TryParse(args[2], out conversionDelay))
                return (int) ExitVal.paramError;
            try
            {
                // Create an HTML to PDF converter object with default settings
                EvoPdf.HtmlToPdfConverter htmlToPdfConverter = new EvoPdf.HtmlToPdfConverter();

                // Set the license key
                htmlToPdfConverter.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";

                // Set conversion delay
                htmlToPdfConverter.ConversionDelay = conversionDelay;

                // Set media size
                if (string.Compare(mediaSize.ToLower(), "letter") == -1)
                {
                    htmlToPdfConverter.PdfDocumentOptions.PdfPageSize = EvoPdf.PdfPageSize.A4;
                }
                else {
                    // Anything equal to or sorting after "letter" keeps Letter.
                    htmlToPdfConverter.PdfDocumentOptions.PdfPageSize = EvoPdf.PdfPageSize.Letter;
                }
                htmlToPdfConverter.PdfDocumentOptions.PdfPageOrientation = EvoPdf.PdfPageOrientation.Portrait;

                // Convert an URL to a PDF document in a memory buffer
                byte[] outPdfBuffer = htmlToPdfConverter.ConvertUrl(pathHtmlReport);

                // Write the memory buffer in a PDF file
                File.WriteAllBytes(filePath, outPdfBuffer);

                // return OK code
                return (int) ExitVal.ok;
            }
            // if there was an error return the build error code
            catch (Exception)
            {
                // Conversion and file-write failures both end up here with code 1.
                return (int) ExitVal.buildError;
            }
        }   // End main()
    }
}
