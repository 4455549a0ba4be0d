/*
 * Converts a Word file on disk into a PDF file with Syncfusion DocIO and its DocToPDFConverter.
 * The Word file stays open read-only until the PDF is saved.
 */
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocToPDFConverter;
using Syncfusion.Pdf;
using System.IO;

namespace OfficePrinter
{
    public class OnDocOffice
    {
        public void PrintWordToPDF(string wordfile, string pdffile)
        {
            using (FileStream stream = new FileStream(wordfile, FileMode.Open, FileAccess.Read))
            using (WordDocument doc = new WordDocument(stream, FormatType.Automatic))
            using (DocToPDFConverter converter = new DocToPDFConverter())
            using (PdfDocument pdfDocument = converter.ConvertToPDF(doc))
            {
                pdfDocument.Save(pdffile);
            }
        }
    }
}
