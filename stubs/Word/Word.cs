// Stand-in for Word's interop assembly, used where Word is not installed (the real one is used on Windows).
// It holds only what WordCompare calls: it opens a file only when it exists and writes a line for each
// thing it is asked to do, so that a run shows what Word was asked.
using System;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdCompareDestination { wdCompareDestinationNew = 2 }

    public enum WdGranularity { wdGranularityWordLevel = 1 }

    public class ApplicationClass
    {
        public bool Visible { get; set; }

        public Documents Documents { get; } = new Documents();

        public Document CompareDocuments(Document originalDocument, Document revisedDocument,
            WdCompareDestination destination, WdGranularity granularity,
            bool compareFormatting, bool compareCaseChanges, bool compareWhitespace, bool compareTables,
            bool compareHeaders, bool compareFootnotes, bool compareTextboxes, bool compareFields,
            bool compareComments, bool compareMoves, string revisedAuthor, bool ignoreAllComparisonWarnings)
        {
            Console.WriteLine("Word: compare {0} with {1} into {2} at {3}",
                originalDocument.FullName, revisedDocument.FullName, destination, granularity);
            return new Document(null);
        }
    }

    public class Documents
    {
        public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly,
            ref object addToRecentFiles, ref object passwordDocument, ref object passwordTemplate,
            ref object revert, ref object writePasswordDocument, ref object writePasswordTemplate,
            ref object format, ref object encoding, ref object visible, ref object openAndRepair,
            ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform)
        {
            var path = (string)fileName;
            if (!File.Exists(path))
                throw new FileNotFoundException("Word cannot open the file", path);
            Console.WriteLine("Word: open {0}", path);
            return new Document(path);
        }
    }

    public class Document
    {
        internal Document(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
            Console.WriteLine("Word: close {0}", FullName);
        }
    }
}
