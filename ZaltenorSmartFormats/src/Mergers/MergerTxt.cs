/*
 * Joins two text documents line by line into one memory stream in the system default code page.
 * Empty lines are dropped, and one blank line follows each document, so inputs "a", "", "b" and
 * "c" give lines a, b, blank, c, blank. The stream is rewound before it is returned as the merged
 * data.
 */
using System.IO;
using System.Text;

namespace Zaltenor.SmartFormats.Mergers
{
    internal class MergerTxt : MergerBase
    {
        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(memoryStream, Encoding.Default);
            IConvData[] docs = new IConvData[]
            {
                doc1,
                doc2
            };
            for (int i = 0; i < 2; i++)
            {
                IConvData doc = docs[i];
                StreamReader streamReader = null;
                // Stream-backed documents are read from their stream and the others from their
                // file, both in the system default code page.
                if ((doc.Status & ConvDataState.Stream) != 0)
                {
                    streamReader = new StreamReader(doc.Stream, Encoding.Default);
                }
                else
                {
                    streamReader = new StreamReader(doc.FileName, Encoding.Default);
                }
                using (streamReader)
                {
                    string line;
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            streamWriter.WriteLine(line);
                        }
                    }
                    streamReader.Close();
                }
                // A blank line after each document keeps the two apart, since empty input lines
                // are skipped.
                streamWriter.WriteLine();
            }
            // The merged text is flushed into the stream, which is then read from its start.
            streamWriter.Flush();
            memoryStream.Position = 0;
            return ConvData.CreateFromStream(memoryStream);
        }
    }
}
