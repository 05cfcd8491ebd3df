using System;
using System.Collections.Generic;
using System.Reflection;

using log4net;
using log4net.Core;

using Excel = Microsoft.Office.Interop.Excel;
using Zaltenor.Toys;

namespace Zaltenor.SmartFormats.Converters.MSOffice
{
    /// <summary>
    /// Excel-based converter. The page-size and orientation settings exist only when the target
    /// format is "pdf".
    /// </summary>
    class ExcelConverter : BaseConverter
    {
        private string _format_to;
        private string _format_from;

        private Excel.Application excel;
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelConverter"/> class.
        /// </summary>
        public ExcelConverter(string from, string to)
        {
            _format_from = from;
            _format_to = to;
            Initialize();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ExcelConverter"/> class.
        /// </summary>
        ~ExcelConverter()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        /// Set by HandleProperties from the two PDF/A settings, with the ISO setting taking
        /// precedence.
        /// </summary>
        private bool genPdfA;
        private void Initialize()
        {
            if (_format_to == "pdf")
            {
                // Offers the XlPaperSize names without their "xlPaper" prefix and in upper case.
                // HandleProperties adds the prefix back before parsing, with case ignored. The
                // default is LETTER, or the first name if LETTER is absent.
                Type type = typeof(Excel.XlPaperSize);
                string[] names = Enum.GetNames(type);
                List<string> listNames = new List<string>(names.Length);
                foreach (string name in names)
                {
                    listNames.Add(name.Replace("xlPaper", "").ToUpper());
                }

                int defaultIndex = listNames.IndexOf("LETTER");
                if (defaultIndex == -1)
                {
                    defaultIndex = 0;
                }
                Properties.Add("Pagesize", new Property(defaultIndex, listNames.ToArray(), Localizer.Desc_Pagesize));
                Properties.Add("Custom pagesize", new Property(string.Empty, Localizer.Desc_CustomPagesize));
                string[] val;
                val = new string[] { "Portrait", "Landscape" };
                Properties.Add("Orientation", new Property(0, val, Localizer.Desc_Orientation));
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources. 
        /// </summary>
        /// <remarks>The method can be seen as a remark for the developers. When we want to finilize the C# object
        /// we call <code>Dispose</code> that will free the memory of the C# object and the Excel 
        /// so the main process will not infect a heavy load of memory.
        /// </remarks>
        public override void Dispose()
        {
            // Call our helper method.
            // Specifying true here makes it so both managed and unmanaged resources are released;
            // Specifying false would only release unmanaged resources.
            Dispose(true);

            // Tell the CLR that Dispose was called and that finalization does not have to be performed. 
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources. 
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> [disposing].</param>
        /// <remarks>When disposing, the Excel application used by this converter is closed.
        /// </remarks>
        private void Dispose(bool disposing)
        {
            // protection against multiple invokations
            if (!disposed)
            {
                // Excel is quit only on an explicit Dispose. On the finalizer path it is not
                // touched, because a COM object may already be unusable there.
                if (disposing && excel != null)
                {
                    excel.Quit();
                    excel = null;
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Opens the document.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        /// <remarks>This method opens the document read-only and activates it.
        /// </remarks>
        private Excel.Workbook OpenDocument(string filename)
        {
            Excel.Workbook workBook;
            // Define the false variable to be used for optional 
            // parameters that require false values.
            object falseObject = false;
            //Define the true variable to be used for optional parameters
            // that require true values
            object trueObject = true;
            //Define Missing to be used in the Open method
            object Missing = Type.Missing;
            //Define the sReadOnly string for the Open method.
            string sReadOnly = "tryme";

            //Open the document.
            workBook = excel.Workbooks.Open(
                         filename,
                         falseObject,
                         trueObject,
                         Missing,
                         sReadOnly,
                         Missing,
                         Missing,
                         Missing,
                         Missing,
                         Missing,
                         Missing,
                         Missing,
                         Missing,
                         Missing,
                         Missing);
            
            workBook.Activate();
            
            return workBook;
        }

        public void CloseDocument(Excel.Workbook workBook)
        {
        }

        public void AppEvents_WorkbookOpenEventHandler(Excel.Workbook Wb)
        {
        }

        public void AppEvents_WindowActivateEventHandler(Excel.Workbook Wb, Excel.Window Wn)
        {
        }

        /// <summary>
        /// Returns false as soon as the page size or orientation cannot be applied to some sheet.
        /// Sheets handled before the failure keep the new value.
        /// </summary>
        private bool HandleProperties(Excel.Workbook workBook)
        {
            string tmp = this.Properties["StandardSubset"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                if (tmp.ToLower() == "pdf/a")
                {
                    genPdfA = true;
                }
                else
                {
                    genPdfA = false;
                }
            }

            // -- This option overwrite the previous one. --
            tmp = this.Properties["ISO 19005-1 (PDF/A)"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                if (tmp.ToLower() == "true")
                {
                    genPdfA = true;
                }
                else
                {
                    genPdfA = false;
                }
            }
            

            tmp = this.Properties["Pagesize"].Value;
            if (!string.IsNullOrEmpty(tmp))
            {
                Type type = typeof(Excel.XlPaperSize);
                try
                {
                    // Parse the string into a Enum
                    Excel.XlPaperSize paperSize = (Excel.XlPaperSize)Enum.Parse(
                        type, "xlPaper" + tmp, true);

                    foreach (Excel.Worksheet sheet in workBook.Worksheets)
                    {
                        sheet.PageSetup.PaperSize = paperSize;
                    }
                }
                catch
                {
                    return false;
                }
            }
            
            {
                // Orientation is applied to every sheet, and anything other than "landscape" means
                // portrait.
                Excel.XlPageOrientation orientation = Excel.XlPageOrientation.xlPortrait;

                tmp = this.Properties["Orientation"].Value;
                if (!string.IsNullOrEmpty(tmp) && tmp.ToLower() == "landscape")
                {
                    orientation = Excel.XlPageOrientation.xlLandscape;
                }

                try
                {
                    foreach (Excel.Worksheet sheet in workBook.Worksheets)
                    {
                        sheet.PageSetup.Orientation = orientation;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }
    }
}
