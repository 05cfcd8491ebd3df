/*
 * Merges two PDF documents with the shared library instance from PdfHelper.QuickPDF, which works
 * on files. Inputs held only as streams are first saved to randomly named files in TmpFolder. In
 * each branch the first document is loaded and its id kept, the second is loaded, the first is
 * selected again, and the second is merged into it. The result is saved to a new random file in
 * TmpFolder and returned as file-backed data. The temporary input copies are deleted, but the
 * merged file is left in place.
 */
using System.IO;
using DebenuPDFLibraryDLL0912;
using Zaltenor.SmartFormats.Converters;
using log4net;

namespace Zaltenor.SmartFormats.Mergers
{
    internal class MergerPdf : MergerBase
    {
        /// <summary>
        /// Folder for temporary copies and for the merged output. It must be set before Merge
        /// reaches the library, because every branch builds its output path from it.
        /// </summary>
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
            // Status is compared for equality, so each branch needs exactly one flag: stream and
            // stream, stream and file, file and stream, or file and file.
            if (doc1.Status == ConvDataState.Stream && doc2.Status == ConvDataState.Stream)
            {
                string tempFile1 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc1.Save(tempFile1);
                string tempFile2 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc2.Save(tempFile2);
                // The shared library instance keeps its loaded documents until they are removed
                // after saving; the ids returned by SelectedDocument tell them apart.
                PDFLibrary quickPDF = PdfHelper.QuickPDF;
                quickPDF.LoadFromFile(tempFile1, null);
                int targetDoc = quickPDF.SelectedDocument();
                quickPDF.LoadFromFile(tempFile2, null);
                int sourceDoc = quickPDF.SelectedDocument();
                // MergeDocument works on the selected document, so the first document is selected
                // again after the second one's load has selected it.
                quickPDF.SelectDocument(targetDoc);
                quickPDF.MergeDocument(sourceDoc);
                string mergedFile = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                quickPDF.SaveToFile(mergedFile);
                // Both documents are removed from the shared instance, so later merges do not see
                // them.
                quickPDF.RemoveDocument(sourceDoc);
                quickPDF.RemoveDocument(targetDoc);
                File.Delete(tempFile1);
                File.Delete(tempFile2);
                // The returned data points at the merged file, which is not deleted here.
                return ConvData.CreateFromFile(mergedFile);
            }
            if (doc1.Status == ConvDataState.Stream && doc2.Status == ConvDataState.File)
            {
                string tempFile1 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc1.Save(tempFile1);
                PDFLibrary quickPDF2 = PdfHelper.QuickPDF;
                quickPDF2.LoadFromFile(tempFile1, null);
                int targetDoc2 = quickPDF2.SelectedDocument();
                // A file-backed input is loaded from its own path and never deleted.
                quickPDF2.LoadFromFile(doc2.FileName, null);
                int sourceDoc2 = quickPDF2.SelectedDocument();
                quickPDF2.SelectDocument(targetDoc2);
                quickPDF2.MergeDocument(sourceDoc2);
                string mergedFile2 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                quickPDF2.SaveToFile(mergedFile2);
                quickPDF2.RemoveDocument(sourceDoc2);
                quickPDF2.RemoveDocument(targetDoc2);
                File.Delete(tempFile1);
                return ConvData.CreateFromFile(mergedFile2);
            }
            if (doc1.Status == ConvDataState.File && doc2.Status == ConvDataState.Stream)
            {
                string tempFile2 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                doc2.Save(tempFile2);
                PDFLibrary quickPDF3 = PdfHelper.QuickPDF;
                quickPDF3.LoadFromFile(doc1.FileName, null);
                int targetDoc3 = quickPDF3.SelectedDocument();
                quickPDF3.LoadFromFile(tempFile2, null);
                int sourceDoc3 = quickPDF3.SelectedDocument();
                quickPDF3.SelectDocument(targetDoc3);
                quickPDF3.MergeDocument(sourceDoc3);
                string mergedFile3 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
                quickPDF3.SaveToFile(mergedFile3);
                quickPDF3.RemoveDocument(sourceDoc3);
                quickPDF3.RemoveDocument(targetDoc3);
                File.Delete(tempFile2);
                return ConvData.CreateFromFile(mergedFile3);
            }
            // Any other combination, such as a status with both flags set, returns null without
            // touching the library.
            if (doc1.Status != ConvDataState.File || doc2.Status != ConvDataState.File)
            {
                return null;
            }
            PDFLibrary quickPDF4 = PdfHelper.QuickPDF;
            quickPDF4.LoadFromFile(doc1.FileName, null);
            int targetDoc4 = quickPDF4.SelectedDocument();
            quickPDF4.LoadFromFile(doc2.FileName, null);
            int sourceDoc4 = quickPDF4.SelectedDocument();
            quickPDF4.SelectDocument(targetDoc4);
            quickPDF4.MergeDocument(sourceDoc4);
            string mergedFile4 = Path.Combine(this.TmpFolder, Path.GetRandomFileName() + ".pdf");
            quickPDF4.SaveToFile(mergedFile4);
            quickPDF4.RemoveDocument(sourceDoc4);
            quickPDF4.RemoveDocument(targetDoc4);
            // Both inputs were files, so there are no temporary copies to delete.
            return ConvData.CreateFromFile(mergedFile4);
        }

        /// <summary>
        /// Returns the document's own stream, rewound to position 0, or a new FileStream on its
        /// file, which the caller then owns.
        /// </summary>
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

        public MergerPdf(string tmpFolder)
        {
            this.tmpFolder = tmpFolder;
        }

        /// <summary>
        /// Leaves TmpFolder null, so the property has to be set before Merge.
        /// </summary>
        public MergerPdf()
        {
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(MergerPdf));
    }
}
