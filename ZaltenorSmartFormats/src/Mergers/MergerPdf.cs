using System.IO;
using DebenuPDFLibraryDLL0912;
using Zaltenor.SmartFormats.Converters;
using log4net;

namespace Zaltenor.SmartFormats.Mergers
{
    /// <summary>
    /// Appends the second PDF to the first. Documents held as streams are first saved to random
    /// files in TmpFolder.
    /// </summary>
    internal class MergerPdf : MergerBase
    {
        private string tmpFolder;

        public string TmpFolder
        {
            get
            {
                return this.tmpFolder;
            }
            set
            {
                this.tmpFolder = value;
            }
        }

        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            // The status must equal exactly Stream or File; any other combination returns null.
            if (doc1.Status == ConvDataState.Stream && doc2.Status == ConvDataState.Stream)
            {
                string text = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc1.Save(text);
                string text2 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc2.Save(text2);
                // The shared library instance keeps its loaded documents until they are removed
                // after saving; the ids returned by SelectedDocument tell them apart.
                PDFLibrary quickPDF = PdfHelper.QuickPDF;
                quickPDF.LoadFromFile(text, null);
                int num = quickPDF.SelectedDocument();
                quickPDF.LoadFromFile(text2, null);
                int sourceDoc = quickPDF.SelectedDocument();
                // The first document is selected again so it receives the pages of the second.
                quickPDF.SelectDocument(num);
                quickPDF.MergeDocument(sourceDoc);
                string text3 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                quickPDF.SaveToFile(text3);
                quickPDF.RemoveDocument(sourceDoc);
                quickPDF.RemoveDocument(num);
                // Only the temporary inputs are deleted; the merged file stays in TmpFolder
                // because the result points to it.
                File.Delete(text);
                File.Delete(text2);
                return ConvData.CreateFromFile(text3);
            }
            if (doc1.Status == ConvDataState.Stream && doc2.Status == ConvDataState.File)
            {
                string text4 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc1.Save(text4);
                PDFLibrary quickPDF2 = PdfHelper.QuickPDF;
                quickPDF2.LoadFromFile(text4, null);
                int num2 = quickPDF2.SelectedDocument();
                quickPDF2.LoadFromFile(doc2.FileName, null);
                int sourceDoc2 = quickPDF2.SelectedDocument();
                quickPDF2.SelectDocument(num2);
                quickPDF2.MergeDocument(sourceDoc2);
                string text5 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                quickPDF2.SaveToFile(text5);
                quickPDF2.RemoveDocument(sourceDoc2);
                quickPDF2.RemoveDocument(num2);
                File.Delete(text4);
                return ConvData.CreateFromFile(text5);
            }
            if (doc1.Status == ConvDataState.File && doc2.Status == ConvDataState.Stream)
            {
                string text6 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc2.Save(text6);
                PDFLibrary quickPDF3 = PdfHelper.QuickPDF;
                quickPDF3.LoadFromFile(doc1.FileName, null);
                int num3 = quickPDF3.SelectedDocument();
                quickPDF3.LoadFromFile(text6, null);
                int sourceDoc3 = quickPDF3.SelectedDocument();
                quickPDF3.SelectDocument(num3);
                quickPDF3.MergeDocument(sourceDoc3);
                string text7 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                quickPDF3.SaveToFile(text7);
                quickPDF3.RemoveDocument(sourceDoc3);
                quickPDF3.RemoveDocument(num3);
                File.Delete(text6);
                return ConvData.CreateFromFile(text7);
            }
            if (doc1.Status != ConvDataState.File || doc2.Status != ConvDataState.File)
            {
                return null;
            }
            PDFLibrary quickPDF4 = PdfHelper.QuickPDF;
            quickPDF4.LoadFromFile(doc1.FileName, null);
            int num4 = quickPDF4.SelectedDocument();
            quickPDF4.LoadFromFile(doc2.FileName, null);
            int sourceDoc4 = quickPDF4.SelectedDocument();
            quickPDF4.SelectDocument(num4);
            quickPDF4.MergeDocument(sourceDoc4);
            string text8 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
            quickPDF4.SaveToFile(text8);
            quickPDF4.RemoveDocument(sourceDoc4);
            quickPDF4.RemoveDocument(num4);
            return ConvData.CreateFromFile(text8);
        }

        private Stream CreateStreamFromData(IConvData data)
        {
            Stream result = null;
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                data.Stream.Position = 0L;
                result = data.Stream;
            }
            else
            {
                result = new FileStream(data.FileName, FileMode.OpenOrCreate);
            }
            return result;
        }

        /// <summary>
        /// TmpFolder must be set before stream inputs are merged, otherwise Path.Combine has no
        /// folder to use.
        /// </summary>
        public MergerPdf(string tmpFolder)
        {
            this.tmpFolder = tmpFolder;
        }

        public MergerPdf()
        {
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(MergerPdf));
    }
}
