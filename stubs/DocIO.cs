// Stand-in for Syncfusion.DocIO and its DocToPDFConverter: a WordDocument is a .docx opened
// through DocumentFormat.OpenXml. A section is the body up to and including a paragraph that
// carries section properties; the last one runs to the end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.DocIO
{
    public enum FormatType
    {
        Automatic,
        Docx
    }
}

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        WordprocessingDocument package;

        public WordDocument()
        {
        }

        public WordDocument(Stream stream, FormatType formatType)
        {
            // formatType is ignored and only .docx opens here, while DocIO also reads .doc, .rtf
            // and other formats.
            Open(stream, formatType);
        }

        /// <summary>Throws on bytes that are no .docx.</summary>
        public void Open(Stream stream, FormatType formatType)
        {
            package = WordprocessingDocument.Open(CustomDocumentProperties.Editable(stream), true);
            if (package.MainDocumentPart?.Document == null)
                throw new InvalidDataException("The stream holds no Word document.");
        }

        /// <summary>
        /// This always gives Docx here, while DocIO reports the format it detected.
        /// </summary>
        public FormatType ActualFormatType => FormatType.Docx;

        public CustomDocumentProperties CustomDocumentProperties => new CustomDocumentProperties(package);

        public WSectionCollection Sections
        {
            get
            {
                WSectionCollection sections = new WSectionCollection { new List<OpenXmlElement>() };
                foreach (OpenXmlElement element in package.MainDocumentPart.Document.Body.ChildElements)
                {
                    if (sections.Last().Count > 0 && sections.Last().Last() is Paragraph p && p.ParagraphProperties?.SectionProperties != null)
                        sections.Add(new List<OpenXmlElement>());
                    sections.Last().Add(element);
                }
                return sections;
            }
        }

        public WordDocument Clone()
        {
            return new WordDocument { package = package.Clone(new MemoryStream(), true) };
        }

        /// <summary>Replaces the matches within each paragraph's text.</summary>
        public int Replace(Regex pattern, string replace)
        {
            // The whole new text of a paragraph goes into its first text element and the others
            // are emptied, so later runs lose their own formatting; DocIO keeps the text around a
            // match in its own runs.
            int count = 0;
            foreach (Paragraph paragraph in package.MainDocumentPart.Document.Body.Descendants<Paragraph>())
            {
                Text[] texts = paragraph.Descendants<Text>().ToArray();
                string text = string.Concat(texts.Select(t => t.Text));
                if (texts.Length == 0 || !pattern.IsMatch(text))
                    continue;
                count += pattern.Matches(text).Count;
                texts[0].Text = pattern.Replace(text, replace);
                texts[0].Space = SpaceProcessingModeValues.Preserve;
                foreach (Text t in texts.Skip(1))
                    t.Text = "";
            }
            return count;
        }

        /// <summary>
        /// Each DOCPROPERTY field, simple or complex, shows the value of its custom document property.
        /// </summary>
        public void UpdateDocumentFields()
        {
            // Only DOCPROPERTY fields are updated here; DocIO updates other field types as well.
            Body body = package.MainDocumentPart.Document.Body;
            foreach (SimpleField field in body.Descendants<SimpleField>())
            {
                string value = PropertyValue(field.Instruction?.Value);
                if (value == null)
                    continue;
                field.RemoveAllChildren<Run>();
                field.AppendChild(new Run(new Text(value) { Space = SpaceProcessingModeValues.Preserve }));
            }
            foreach (FieldCode code in body.Descendants<FieldCode>().ToList())
            {
                string value = PropertyValue(code.Text);
                bool result = false;
                // The result runs stand between the separate and the end field character.
                foreach (Run run in code.Ancestors<Run>().First().ElementsAfter().OfType<Run>().ToList())
                {
                    FieldCharValues? type = run.GetFirstChild<FieldChar>()?.FieldCharType?.Value;
                    if (value == null || type == FieldCharValues.End)
                        break;
                    if (result)
                        foreach (Text text in run.Elements<Text>())
                        {
                            text.Text = value;
                            text.Space = SpaceProcessingModeValues.Preserve;
                            value = "";
                        }
                    result = result || type == FieldCharValues.Separate;
                }
            }
        }

        string PropertyValue(string instruction)
        {
            Match m = Regex.Match(instruction ?? "", @"^\s*DOCPROPERTY\s+""?([^""\s]+)");
            return m.Success ? CustomDocumentProperties.Get(m.Groups[1].Value) : null;
        }

        /// <summary>The text of each section, a paragraph to a line.</summary>
        internal IEnumerable<IEnumerable<string>> SectionTexts()
        {
            return Sections.Select(section => section
                .SelectMany(e => e is Paragraph p ? new[] { p } : e.Descendants<Paragraph>())
                .Select(p => string.Concat(p.Descendants<Text>().Select(t => t.Text))));
        }

        public string GetText()
        {
            return string.Join("\n", SectionTexts().SelectMany(lines => lines));
        }

        public void Dispose()
        {
            package?.Dispose();
        }
    }

    public class WSectionCollection : List<List<OpenXmlElement>>
    {
        public new void RemoveAt(int index)
        {
            foreach (OpenXmlElement element in this[index])
                element.Remove();
            base.RemoveAt(index);
        }
    }
}

namespace Syncfusion.DocToPDFConverter
{
    /// <summary>A renderer, so a plain one: each paragraph's text on a line of its own.</summary>
    public class DocToPDFConverter : IDisposable
    {
        public DocToPDFConverterSettings Settings { get; } = new DocToPDFConverterSettings();

        public PdfDocument ConvertToPDF(WordDocument doc)
        {
            if (Settings.UpdateDocumentFields)
                doc.UpdateDocumentFields();
            return new PdfDocument(doc.SectionTexts());
        }

        public void Dispose()
        {
        }
    }

    public class DocToPDFConverterSettings
    {
        /// <summary>
        /// Only UpdateDocumentFields is read in this stub; the other settings have no effect,
        /// unlike in Syncfusion.
        /// </summary>
        public bool EmbedFonts;
        public bool UpdateDocumentFields;
        public bool EnableAlternateChunks;
        public bool AutoDetectComplexScript;
    }
}
