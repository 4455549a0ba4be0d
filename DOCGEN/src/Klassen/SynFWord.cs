using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;

namespace DOCGEN.Klassen
{
    /// <summary>
    /// Changes Word documents for the final PDF. Each change is made on a copy, which is handed
    /// back through ref, so a document that stands in several copy slots changes in one only.
    /// </summary>
    public class SynFWord
    {
        public void Replace_Text(ref WordDocument doc, string alt, string neu)
        {
            WordDocument kopie = doc.Clone();
            kopie.Replace(new Regex(Regex.Escape(alt)), neu);
            doc = kopie;
        }

        /// <summary>
        /// The custom document property named field takes text, and the DOCPROPERTY fields that
        /// show it are updated.
        /// </summary>
        public void Replace_Fieldtext(ref WordDocument doc, string field, string text)
        {
            WordDocument kopie = doc.Clone();
            kopie.CustomDocumentProperties.Remove(field);
            kopie.CustomDocumentProperties.Add(field, text);
            kopie.UpdateDocumentFields();
            doc = kopie;
        }

        /// <summary>
        /// part becomes a copy of the first n sections of doc.
        /// </summary>
        public void SplitDocument(ref WordDocument doc, ref WordDocument part, int n)
        {
            part = doc.Clone();
            while (part.Sections.Count > n)
                part.Sections.RemoveAt(part.Sections.Count - 1);
        }

        /// <summary>
        /// part becomes a copy of the sections of doc from section n on.
        /// </summary>
        public void SplitDocument_Part2(ref WordDocument doc, ref WordDocument part, int n)
        {
            part = doc.Clone();
            for (int i = 0; i < n; i++)
                part.Sections.RemoveAt(0);
        }

        /// <summary>
        /// Prints the text of the document line by line on the default printer.
        /// </summary>
        public void Print_Word(string document)
        {
            string[] zeilen;
            using (WordDocument doc = new WordDocument(new MemoryStream(Convert.FromBase64String(document)), FormatType.Automatic))
            {
                zeilen = doc.GetText().Split('\n');
            }
            int zeile = 0;
            using (Font font = new Font(FontFamily.GenericSansSerif, 11))
            using (PrintDocument printdoc = new PrintDocument())
            {
                printdoc.PrintPage += (sender, e) =>
                {
                    float y = e.MarginBounds.Top;
                    for (; zeile < zeilen.Length && y + font.GetHeight(e.Graphics) <= e.MarginBounds.Bottom; zeile++)
                    {
                        e.Graphics.DrawString(zeilen[zeile], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += font.GetHeight(e.Graphics);
                    }
                    e.HasMorePages = zeile < zeilen.Length;
                };
                printdoc.Print();
            }
        }
    }
}
