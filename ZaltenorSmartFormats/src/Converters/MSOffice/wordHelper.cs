/*
 * Converts documents between formats by driving Microsoft Word through COM interop. HelperWord
 * reads the installed Word version once, in its static constructor, by starting and quitting a
 * Word instance. That version decides which source extensions are accepted and whether PDF and XPS
 * targets are offered; Register then adds one MSOfficeAgent per source/target pair. Create builds
 * a WordConverter, which exposes image-folder or page-setup properties depending on the target.
 * Each Convert call starts Word, opens the input, applies the properties, saves or exports to a
 * temporary file and quits Word again. HTML output is then post-processed to move its images and
 * rewrite their references.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Globalization;

using Word = Microsoft.Office.Interop.Word;

using Zaltenor.Toys;
using Zaltenor.SmartFormats.Agents;

namespace Zaltenor.SmartFormats.Converters.MSOffice{
    /// <summary>
    /// All state is static and set only in the static constructor, so the accepted and registered
    /// formats stay fixed for the life of the process.
    /// </summary>
    internal class HelperWord
    {
        #region VersionChecker class
        private class VersionChecker
        {
            /// <summary>
            /// Returns 0 whenever Word cannot be started or its Version string does not parse, so a
            /// version of 0 means no usable Word wherever WordVersion is tested.
            /// </summary>
            public float GetWordVersion()
            {
                float ver = 0;
                Word.Application word = null;

                try
                {
                    word = new Word.Application();
                    string version = word.Version;

                    // A fixed '.' separator makes parsing independent of the current culture:
                    // "16.0" gives 16 even where the decimal separator is a comma.
                    NumberFormatInfo ni = new NumberFormatInfo();
                    ni.NumberDecimalSeparator = ".";
                    if (!float.TryParse(version, NumberStyles.Float, ni, out ver))
                    {
                        ver = 0;
                    }
                }
                catch
                {
                }
                finally
                {
                    // The probe instance is quit without saving whether or not parsing succeeded,
                    // so no Word process is left running.
                    if (word != null)
                    {
                        object missing = Missing.Value;
                        object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
                        ((Word._Application)word).Quit(ref saveChanges, ref missing, ref missing);
                        word = null;
                    }
                }

                return ver;
            }
        }
        #endregion

        /// <summary>
        /// Stays 0 if the version probe fails.
        /// </summary>
        private static float msword_version = 0;

        /// <summary>
        /// word_ext is the source list for Word before version 12 and word12_ext the list from 12
        /// on; GetInFormats chooses between them.
        /// </summary>
        static string[] word_ext;
        static string[] word12_ext;

        /// <summary>
        /// Runs once, before any static member of HelperWord is used, and launches Word to read its
        /// version, so the first use of this class needs COM access to Word.
        /// </summary>
        static HelperWord()
        {
            try
            {
                VersionChecker vc = new VersionChecker();
                msword_version = vc.GetWordVersion();
                vc = null;
            }
            catch { }

            word_ext = new string[] {
            "doc",
            "dot",
            "html",
            "txt",
            "rtf",
            "mht"
            };

            word12_ext = new string[] {
                "doc",
                "docx",
                "docm",
                "dot",
                "dotx",
                "dotm",
                "wri",
                "odt",

                "html",
                "txt",
                "rtf",
                "mht"
            };
        }

        /// <summary>
        /// Registers nothing when no Word was detected. Example: with version 12 and source "doc",
        /// six agents are registered (rtf, html, mht, txt, pdf, xps). Source "rtf" gets five,
        /// because rtf→rtf is skipped. Any exception is swallowed and stops the remaining
        /// registrations.
        /// </summary>
        public static void Register(Factory fac)
        {
            try
            {
                if (WordVersion > 0)
                {
                    foreach (string from in GetInFormats())
                    {
                        RegisterConverterImpl(fac, from, "rtf");
                        RegisterConverterImpl(fac, from, "html");
                        RegisterConverterImpl(fac, from, "mht");
                        RegisterConverterImpl(fac, from, "txt");

                        // A txt source is never registered for PDF.
                        if (IsSupportPDF && from != "txt")
                        {
                            RegisterConverterImpl(fac, from, "pdf");
                        }
                        if (IsSupportXPS)
                        {
                            RegisterConverterImpl(fac, from, "xps");
                        }
                    }
                }
            }
            catch { }
        }

        private static void RegisterConverterImpl(Factory fac, string from, string to)
        {
            // Identity pairs such as html→html are skipped.
            if (from != to)
            {
                fac.RegisterAgent(new MSOfficeAgent(from, to));
            }
        }

        /// <summary>
        /// Returns null when the source extension is not in the current list. The match is
        /// case-sensitive, so "DOC" is not found. The target is not checked here; an unsupported
        /// one surfaces during Convert as an ArgumentException from StrToFormat.
        /// </summary>
        public static IConverter Create(string from, string to)
        {
            List<string> available = new List<string>(GetInFormats());
            if (available.Contains(from))
            {
                return new WordConverter(from, to);
            }
            return null;
        }

        internal static string[] GetInFormats()
        {
            // A version of 0 also selects the shorter pre-12 list.
            return (WordVersion < 12) ? word_ext : word12_ext;
        }

        public static float WordVersion { get { return msword_version; } }
        private static bool IsSupportPDF { get { return WordVersion >= 12; } }
        private static bool IsSupportXPS { get { return WordVersion >= 12; } }
    }

    /// <summary>
    /// Format names are compared case-sensitively against lower-case literals such as "html" and
    /// "pdf".
    /// </summary>
    internal class WordConverter : BaseConverter
    {
        private string _format_to, _format_from;
        /// <summary>
        /// Created in Convert when null, then quit and cleared in Convert's finally, so it is
        /// normally null between calls.
        /// </summary>
        private Word.Application word;

        private bool disposed = false;

        /// <summary>
        /// Set by HandleProperties, which Convert calls just before saving. It keeps its previous
        /// value when neither PDF/A property has a non-empty value.
        /// </summary>
        private bool genPdfA;

        public WordConverter(string from, string to)
        {
            this._format_from = from;
            this._format_to = to;

            Initialize();
        }

        /// <summary>
        /// Passes false, so the finalizer never touches the Word COM object.
        /// </summary>
        ~WordConverter()
        {
            Dispose(false);
        }

        private void Initialize()
        {
            // Only html and pdf targets get extra properties here; the html description has its
            // "\n" breaks turned into Environment.NewLine.
            if (_format_to == "html")
            {
                this.Properties.Add("ImagesOutPath", new Property("", Property.ValueType.Folder, Localizer.Desc_ImagesOutPath.Replace("\n",Environment.NewLine)));
            }
            else if (_format_to == "pdf")
            {
                Type en_wd_size = typeof(Word.WdPaperSize);
                string[] orig_pagesizes = Enum.GetNames(en_wd_size);
                List<string> pagesizes = new List<string>(orig_pagesizes.Length);
                foreach (string pz in orig_pagesizes)
                {
                    // Enum names become choices by dropping the wdPaper prefix and upper-casing,
                    // so wdPaperLetter becomes LETTER and wdPaperA4 becomes A4. HandleProperties
                    // adds the prefix back and parses case-insensitively.
                    pagesizes.Add(pz.Replace("wdPaper", "").ToUpper());
                }

                // LETTER is the default choice when present; otherwise the first enum name is.
                int def_idx = pagesizes.IndexOf("LETTER");
                if (def_idx == -1)
                {
                    def_idx = 0;
                }

                this.Properties.Add("Pagesize", new Property(def_idx, pagesizes.ToArray(), Localizer.Desc_Pagesize));
                this.Properties.Add("Custom pagesize", new Property("", Localizer.Desc_CustomPagesize));

                string[] orien_vals = new string[] { "Portrait", "Landscape" };
                this.Properties.Add("Orientation", new Property(0, orien_vals, Localizer.Desc_Orientation));
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls no-ops. Word is quit without saving only on
            // the explicit Dispose path.
            if (!this.disposed)
            {
                if(disposing)
                {
                    if (word != null)
                    {
                        object missing = Missing.Value;
                        object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
                        ((Word._Application)word).Quit(ref saveChanges, ref missing, ref missing);
                        word = null;
                    }
                }

                this.disposed = true;
            }
        }

        private Word.Document OpenDocument(string filename)
        {
            object missing = Missing.Value;
            object yes = true;
            object no = false;
            object file = filename;
            object password = "!";

            // The file is opened read-only, with no conversion prompt and without adding it to
            // Word's recent files. The fifteenth argument, true, suppresses the encoding dialog.
            Word.Document doc = word.Documents.Open(ref file,
                    ref no, ref yes, ref no,
                    ref password, ref missing, ref missing,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing,
                    ref yes, ref missing);
            doc.Activate();

            // A document with tracked changes is reopened writable and all revisions are accepted
            // in memory, so the output has no revision marks; the file on disk is not changed.
            if (doc.Revisions.Count > 0)
            {
                object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
                ((Word._Document)doc).Close(ref saveChanges, ref missing, ref missing);
                doc = null;

                doc = word.Documents.Open(ref file,
                        ref no, ref no, ref no,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing,
                        ref yes, ref missing);
                doc.Activate();
                doc.Saved = true;
                doc.AcceptAllRevisions();
            }

            return doc;
        }

        public void CloseDocument(Word.Document doc) { }

        /// <summary>
        /// Returns the output file held through ConvData. It returns null when the Templates-folder
        /// retry also fails to open. Word is quit before returning on every path.
        /// </summary>
        public override IConvData Convert(IConvData data)
        {
            Word.Document doc = null;
            object missing = Missing.Value;
            object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;

            string fileIn = GetTmpFileName(this._format_from);
            string fileOut = GetTmpFileName(this._format_to);
            IConvData data_out = null;

            try
            {
                // The outer finally quits Word and clears this field, so each call starts a fresh
                // Word instance.
                if (word == null)
                {
                    word = new Word.Application();
                }

                // Word stays hidden and shows no alerts, so no dialog can block the automation.
                word.Visible = false;
                word.DisplayAlerts = Word.WdAlertLevel.wdAlertsNone;

                string file;
                if( (data.Status & ConvDataState.Stream) != 0)
                {
                    if (_format_from == "html")
                    {
                        // For HTML stream input, a non-empty Path property puts the temporary file
                        // into that folder under the same file name; for example, "D:\in" and
                        // "x.html" give "D:\in\x.html".
                        string path = this.Properties.GetPropertyValue("Path");
                        if (!string.IsNullOrEmpty(path))
                        {
                            fileIn = Path.Combine(path, Path.GetFileName(fileIn));
                        }
                    }
                    data.Save(fileIn);
                    file = fileIn;
                }
                else
                {
                    // Cleared so that the cleanup in the outer finally never deletes the caller's
                    // own input file.
                    fileIn = null;
                    file = data.FileName;
                }

                string fileTmpIn = null;
                try
                {
                    doc = OpenDocument(file);
                }
                catch(Exception ex)
                {
                    // Before Word 14 an open failure is rethrown. From 14 on, the input is retried
                    // from a copy in the user's Word Templates folder.
                    if (HelperWord.WordVersion < 14)
                        throw ex;

                    fileTmpIn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Templates");
                    string filenameTmp = "MessageExport_DOC_Template";
                    string fileExt = Path.GetExtension(file);
                    if(!string.IsNullOrEmpty(fileExt))
                    {
                        filenameTmp+=fileExt;
                    }

                    // Example: input "C:\in\a.docx" gives "MessageExport_DOC_Template.docx" in the
                    // Templates folder. An input without an extension gets no suffix.
                    fileTmpIn = Path.Combine(fileTmpIn, filenameTmp);
                }

                IConvData tmpData = null;
                try
                {
                    if (fileTmpIn != null)
                    {
                        // tmpData holds the copy and is disposed in the inner finally, whether the
                        // output was produced or the attempt was abandoned.
                        tmpData = ConvData.HoldFile(fileTmpIn);
                        try
                        {
                            // Overwriting replaces a copy left in the Templates folder by an
                            // earlier call.
                            File.Copy(file, fileTmpIn, true);
                        }
                        catch (Exception)
                        {
                            // If the copy fails, the original path is opened a second time
                            // instead.
                            fileTmpIn = file;
                        }

                        try
                        {
                            doc = OpenDocument(fileTmpIn);
                        }
                        catch
                        {
                            // Returning null here still runs both finally blocks, so tmpData is
                            // disposed and Word is quit.
                            return null;
                        }
                    }

                    try
                    {
                        // Property errors are swallowed so that the document is still saved.
                        // Settings after the failing one, including the PDF/A choice, are then not
                        // applied.
                        HandleProperties(doc);
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        object fileName = fileOut;
                        // Computed before the PDF/A branch, so an unsupported target, such as
                        // "pdf" on Word 11, throws here even when export would follow.
                        object fileFormat = StrToFormat(this._format_to);
                        object addToRecentFiles = false;
                        // ReadOnlyRecommended, the seventh SaveAs argument, stays off, so the output
                        // opens without a read-only prompt.
                        object readOnlyRecommended = false;
                        object encoding = Type.Missing;
                        // SaveAs has no PDF/A option, so a PDF/A request is exported instead.
                        if (this.genPdfA && this._format_to == "pdf")
                        {
                            doc.ExportAsFixedFormat(fileOut, Word.WdExportFormat.wdExportFormatPDF, UseISO19005_1: true);
                        }
                        else
                        {
                            ((Word._Document)doc).SaveAs(ref fileName, ref fileFormat, ref missing, ref missing, ref addToRecentFiles, ref missing, ref readOnlyRecommended,
                                ref missing, ref missing, ref missing, ref missing, ref encoding,
                                ref missing, ref missing, ref missing, ref missing);
                        }
                    }
                    finally
                    {
                        ((Word._Document)doc).Close(ref saveChanges, ref missing, ref missing);
                        // Cleared so that the outer finally does not close the document a second
                        // time.
                        doc = null;
                    }

                    data_out = ConvData.HoldFile(fileOut);
                    if (this._format_to == "html")
                    {
                        // Only HTML output needs its image references rewritten.
                        CustomSaveHtml(data_out, fileOut);
                    }
                }
                finally
                {
                    if (tmpData != null)
                    {
                        tmpData.Dispose();
                    }
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closes a document left open when an exception came before the inner close.
                if (doc != null)
                {
                    ((Word._Document)doc).Close(ref saveChanges, ref missing, ref missing);
                    doc = null;
                }
                if (word != null)
                {
                    ((Word._Application)word).Quit(ref saveChanges, ref missing, ref missing);
                    word = null;
                }

                try
                {
                    // Deletes only the temporary copy written from a stream; any error in deleting
                    // it is ignored.
                    if (!string.IsNullOrEmpty(fileIn))
                    {
                        File.Delete(fileIn);
                    }
                }
                catch { }
            }

            return data_out;
        }

        private void HandleProperties(Word.Document doc)
        {
            // An enum name such as LETTER is tried first; if that fails (CUSTOM), the Custom
            // pagesize value is read as two numbers in points, "width height". Example: "612 792"
            // gives 8.5 × 11 inches. Zero, negative or unparsable sizes are ignored.
            string value = this.Properties["Pagesize"].Value;
            if (!string.IsNullOrEmpty(value))
            {
                Type en_wd_size = typeof(Word.WdPaperSize);
                try
                {
                    doc.PageSetup.PaperSize = (Word.WdPaperSize)Enum.Parse(en_wd_size, "wdPaper" + value, true);
                }
                catch 
                {
                    NumberFormatInfo ni = new NumberFormatInfo();
                    ni.NumberDecimalSeparator = ".";

                    string[] custom_size_str = this.Properties["Custom pagesize"].Value.Split(' ');
                    if (custom_size_str.Length == 2)
                    {
                        float width = 0f;
                        float height = 0f;

                        if (float.TryParse(custom_size_str[0], NumberStyles.Float, ni, out width) &&
                            float.TryParse(custom_size_str[1], NumberStyles.Float, ni, out height) &&
                            width > 0.0f && height > 0.0f)
                        {
                            doc.PageSetup.PageWidth = width;
                            doc.PageSetup.PageHeight = height;
                        }
                    }
                }

            }

            // Orientation is reset to portrait first, so only the value "landscape", in any case,
            // turns the page landscape.
            doc.PageSetup.Orientation = Word.WdOrientation.wdOrientPortrait;
            value = this.Properties["Orientation"].Value;
            if (!string.IsNullOrEmpty(value))
            {
                if (value.ToLower() == "landscape")
                {
                    doc.PageSetup.Orientation = Word.WdOrientation.wdOrientLandscape;
                }
            }

            // StandardSubset is read before "ISO 19005-1 (PDF/A)", so when both are non-empty the
            // latter decides.
            value = this.Properties["StandardSubset"].Value;
            if (!string.IsNullOrEmpty(value))
            {
                if (value.ToLower() == "pdf/a")
                {
                    this.genPdfA = true;
                }
                else
                {
                    this.genPdfA = false;
                }
            }

            value = this.Properties["ISO 19005-1 (PDF/A)"].Value;
            if (!string.IsNullOrEmpty(value))
            {
                if (value.ToLower() == "true")
                {
                    this.genPdfA = true;
                }
                else
                {
                    this.genPdfA = false;
                }
            }

            value = this.Properties["SinglePage"].Value;
            if (!string.IsNullOrEmpty(value))
            {
                if (value.ToLower() == "true")
                {
                    // Print view is set before pages are counted. The height becomes the page
                    // count times the current height, capped at 1524 points: 3 pages of 792 give
                    // 2376, which is cut to 1524. A single page is left unchanged.
                    doc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;

                    object includeFootnotes = false;
                    int sheets_count = ((Word._Document)doc).ComputeStatistics(Word.WdStatistic.wdStatisticPages, ref includeFootnotes);
                    if (sheets_count > 1)
                    {
                        float pageHeight = doc.PageSetup.PageHeight * sheets_count;
                        pageHeight = Math.Min(1524.0f, pageHeight);
                        doc.PageSetup.PageHeight = pageHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the HTML in place through data_out's stream and handles the image folder named
        /// after fileOut beside it.
        /// </summary>
        private void CustomSaveHtml(IConvData data_out, string fileOut)
        {
            using (Stream stream = data_out.Stream)
            {
                // The reader leaves the stream open, so the writer below can use it.
                StreamReader sr = new StreamReader(stream, Encoding.Default, true, 1024, true);
                string htmlContent = sr.ReadToEnd();
                sr.Dispose();

                // Example: fileOut "...\t1.html" gives folder "t1_files", and
                // src="t1_files/image001.png" later becomes src="image001.png".
                string imgDir = Path.GetFileNameWithoutExtension(fileOut) + "_files";
                string tmpImgPath = Path.Combine(Path.GetDirectoryName(fileOut), imgDir);

                string userImgPath = this.Properties.GetPropertyValue("ImagesOutPath");
                if (string.IsNullOrEmpty(userImgPath))
                {
                    this.Properties.Add("ImagesOutPath", new Property(tmpImgPath, Property.ValueType.Folder, Localizer.Desc_ImagesOutPath));
                    htmlContent = htmlContent.Replace("\"" + imgDir + "/", "\"");
                }
                else
                {
                    // With a user folder set, images are moved only if the temporary folder exists
                    // and holds files. Otherwise the HTML is left unchanged.
                    string[] imgs = Directory.Exists(tmpImgPath) ? Directory.GetFiles(tmpImgPath) : new string[0];
                    if (imgs.Length > 0)
                    {
                        Directory.CreateDirectory(userImgPath);

                        foreach (string file in imgs)
                        {
                            string dest = Path.Combine(userImgPath, Path.GetFileName(file));
                            // An existing file of the same name is deleted first, because
                            // File.Move does not overwrite.
                            if (File.Exists(dest))
                            {
                                File.Delete(dest);
                            }
                            File.Move(file, dest);
                        }

                        // The emptied temporary folder is removed together with any subfolders.
                        Directory.Delete(tmpImgPath, true);
                        htmlContent = htmlContent.Replace("\"" + imgDir + "/", "\"");
                    }
                }

                // The original content is cut off first, so the rewritten text replaces it.
                stream.SetLength(0);
                StreamWriter sw = new StreamWriter(stream, Encoding.Default);
                sw.Write(htmlContent);
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// Maps lower-case extensions to Word save formats; docx, pdf and xps are accepted only on
        /// version 12 or later. Anything else, including source-only formats such as odt or dot,
        /// throws an ArgumentException naming the format in upper case.
        /// </summary>
        private Word.WdSaveFormat StrToFormat(string format)
        {
            if ("doc" == format)
            {
                return Word.WdSaveFormat.wdFormatDocument;
            }
            else if ("txt" == format)
            {
                return Word.WdSaveFormat.wdFormatTextLineBreaks;
            }
            else if ("rtf" == format)
            {
                return Word.WdSaveFormat.wdFormatRTF;
            }
            else if ("html" == format)
            {
                return Word.WdSaveFormat.wdFormatFilteredHTML;
            }
            else if ("mht" == format)
            {
                return Word.WdSaveFormat.wdFormatWebArchive;
            }
            else if (HelperWord.WordVersion >= 12)
            {
                if ("docx" == format)
                {
                    return Word.WdSaveFormat.wdFormatDocumentDefault;
                }
                else if ("pdf" == format)
                {
                    return Word.WdSaveFormat.wdFormatPDF;
                }
                else if ("xps" == format)
                {
                    return Word.WdSaveFormat.wdFormatXPS;
                }
            }
            throw new ArgumentException("Error: format " + format.ToUpper() + " is not supported");
        }
    }
}
