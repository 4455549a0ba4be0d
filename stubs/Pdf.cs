// Stand-in for Syncfusion.Pdf: a PdfDocument is the list of PDFs it is made of. The stand-in
// renderers write their lines of text through PdfPig, and Save merges the parts with PdfPig.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace Syncfusion.Pdf
{
    public class PdfDocumentBase
    {
        internal readonly List<byte[]> Parts = new List<byte[]>();

        /// <summary>Appends the PDFs that the streams hold, in their order.</summary>
        public static void Merge(PdfDocumentBase dest, object[] sourceDocuments)
        {
            foreach (MemoryStream stream in sourceDocuments)
                dest.Parts.Add(stream.ToArray());
        }
    }

    public class PdfDocument : PdfDocumentBase, IDisposable
    {
        const string FontFile = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        public PdfDocument()
        {
        }

        /// <summary>
        /// Each section starts a new A4 page, and its lines run on to a new page when one is full.
        /// The first page starts with the line that says the licence is missing.
        /// </summary>
        internal PdfDocument(IEnumerable<IEnumerable<string>> sections)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddTrueTypeFont(File.ReadAllBytes(FontFile));
            string licence = "Made by a stand-in without a valid Syncfusion licence.";
            foreach (IEnumerable<string> section in sections)
            {
                PdfPageBuilder page = null;
                double y = 0;
                foreach (string line in new[] { licence }.Concat(section).Where(l => l != null))
                {
                    if (page == null || y < 50)
                    {
                        page = builder.AddPage(PageSize.A4);
                        y = 790;
                    }
                    if (line != "")
                        page.AddText(line, 11, new PdfPoint(50, y), font);
                    y -= 15;
                }
                licence = null;
            }
            Parts.Add(builder.Build());
        }

        public void Save(Stream stream)
        {
            byte[] bytes = Parts.Count == 1 ? Parts[0] : PdfMerger.Merge(Parts);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                Save(stream);
        }

        public void Close(bool completely) => Parts.Clear();

        public void Dispose()
        {
        }
    }
}

namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedDocument
    {
        /// <summary>Throws on bytes that are no PDF.</summary>
        public PdfLoadedDocument(byte[] file)
        {
            UglyToad.PdfPig.PdfDocument.Open(file).Dispose();
        }

        /// <summary>Nothing is held open, so there is nothing to release.</summary>
        public void Close(bool completely)
        {
        }
    }
}
