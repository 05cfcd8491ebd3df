/*
 * Hands the HTML file path given as the first command-line argument to Process.Start, and prints
 * any failure to the console.
 */
using System;
using System.Diagnostics;
namespace HtmlViewer
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments nothing happens; any arguments after the first are ignored.
            if (args.Length != 0)
            {
                string htmlFilePath = args[0];
                OpenHtmlInSystemDefaultApplication(htmlFilePath);
            }
        }
        internal static void OpenHtmlInSystemDefaultApplication(string htmlFilePath)
        {
            try
            {
                Process.Start(htmlFilePath);
            }
            catch (Exception ex)
            {
                // Any exception from Process.Start is printed here rather than rethrown, so Main
                // still returns normally.
                Console.WriteLine(string.Format("Cannot open HTML file '{0}'. {1}", htmlFilePath, ex.Message));
            }
        }
    }
}
