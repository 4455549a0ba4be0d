/*
 * Runs the library's public calls against the PostgreSQL database named by
 * DOCGEN_CONNECTIONSTRING. Most results are checked by reading the text of the returned PDFs page
 * by page with PdfPig. The helpers write rows straight into the tables with parameters named p0,
 * p1 and so on, and they store sample files from the data folder to get fresh dokumentid values.
 * The tests add rows and never remove them, so they rely on new ids rather than on an empty
 * database. The printing tests also need a default printer that writes PDFs under HOME/PDF, and
 * the fixed X: path that printWord uses.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using DOCGEN.Klassen;
using Model;
using Npgsql;
using Xunit;
using ZXing;

namespace DOCGEN.Tests
{
    /// <summary>Tests of the public calls of the library, against PostgreSQL and the cups-pdf printer.</summary>
    public class PublicCallTests
    {
        /// <summary>
        /// If the variable is missing, the tests fall back to a local database with fixed
        /// credentials.
        /// </summary>
        static readonly string Cs = Environment.GetEnvironmentVariable("DOCGEN_CONNECTIONSTRING")
            ?? "Host=127.0.0.1;Username=docgen;Password=docgen;Database=docgen";

        /// <summary>
        /// Sample files are looked up under data in the test output folder, so the working
        /// directory does not matter.
        /// </summary>
        static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        /// <summary>
        /// Gives one string per page, in page order, so that a test can check which text landed on
        /// which page.
        /// </summary>
        static string[] Pages(byte[] pdf)
        {
            using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
                return doc.GetPages().Select(p => p.Text).ToArray();
        }

        static string[] Pages(string base64) => Pages(Convert.FromBase64String(base64));

        static object Sql(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(Cs))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Only doktype and the file bytes are inserted, so the other columns are left to the
        /// table's defaults; the new dokumentid comes back as a string.
        /// </summary>
        static string Store(string file, string doktype) =>
            Sql("insert into dokument (doktype, dokument) values (@p0, @p1) returning dokumentid", doktype, File.ReadAllBytes(Data(file))).ToString();

        [Fact]
        public void GenDocID_stores_the_document_data_only_with_EDOKA_values()
        {
            DocGen gen = new DocGen(Cs);
            // "True" with a capital T counts as yes, and Barcode reads back as true because
            // PostgreSQL turns a boolean into the text true when it is concatenated.
            string id = gen.GenDocID(new clsDocData { UseEDOKA_Values = "True", Bezeichnung = "Vertrag", Unterschrift_Links = "MUE", Barcode = true });
            Assert.Equal("Vertrag|MUE|true", Sql("select bezeichnung || '|' || unterschrift_links || '|' || barcode from dokument where dokumentid = @p0", int.Parse(id)));
            // The count is taken before the second call so the test can show that "false" writes
            // no row and returns an empty id.
            object count = Sql("select count(*) from dokument");
            Assert.Equal("", gen.GenDocID(new clsDocData { UseEDOKA_Values = "false", Bezeichnung = "Nicht" }));
            Assert.Equal(count, Sql("select count(*) from dokument"));
        }

        [Fact]
        public void GetDocAsFinalPDF_replaces_splits_and_copies()
        {
            string id = Store("brief.docx", "D");
            // The new id is put in front of each row, which gives the nine values that the insert
            // below binds to @p0 to @p8.
            object[][] rows =
            {
                new object[] { 1, 1, 4, null, "KUNDE", "Müller", 0, 0 },
                new object[] { 2, 2, 0, null, null, "1", 0, 0 },
                new object[] { 3, 3, 2, "Exemplar", null, "Original", 1, 2 },
                new object[] { 4, 3, 2, "Exemplar", null, "Kopie", 2, 2 },
            };
            foreach (object[] row in rows)
                Sql("insert into Relaunch_View_PDF_Parameter values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", new object[] { int.Parse(id) }.Concat(row).ToArray());

            string[] pages = Pages(new DocGet(Cs).GetDocAsFinalPDF(id).dokument);

            // brief.docx gives two pages, one for each section, as the generate_pdf test shows.
            // Here the first section appears once and the second once for each of the two copy
            // rows, so there are 1 + 2 pages.
            Assert.Equal(3, pages.Length);
            Assert.Contains("Teil eins für Müller", pages[0]);
            Assert.DoesNotContain("Teil zwei", pages[0]);
            Assert.Contains("Teil zwei für Müller", pages[1]);
            Assert.Contains("Exemplar: Original", pages[1]);
            Assert.Contains("Teil zwei für Müller", pages[2]);
            Assert.Contains("Exemplar: Kopie", pages[2]);

            // Copies named out of order or with a gap still give the parts that they name.
            foreach (int[] kopien in new[] { new[] { 2, 1 }, new[] { 2 } })
            {
                string other = Store("brief.docx", "D");
                Sql("insert into Relaunch_View_PDF_Parameter values (@p0, 1, 2, 0, null, null, '1', 0, 0)", int.Parse(other));
                foreach (int kopie in kopien)
                    Sql("insert into Relaunch_View_PDF_Parameter values (@p0, @p1, 0, 0, null, null, null, @p2, @p2)", int.Parse(other), 10 - kopie, kopie);
                pages = Pages(new DocGet(Cs).GetDocAsFinalPDF(other).dokument);
                // There is one page for the first section plus one for each copy row: 3 pages for
                // {2, 1} and 2 for {2}.
                Assert.Equal(kopien.Length + 1, pages.Length);
                Assert.Contains("Teil zwei", pages.Last());
            }
        }

        [Fact]
        public void generate_pdf_gives_the_whole_document_when_it_has_no_rows()
        {
            // The new id has no parameter rows, so nothing is replaced and KUNDE stays as
            // brief.docx has it.
            string[] pages = Pages(new DocGen(Cs).generate_pdf(Store("brief.docx", "D")));

            Assert.Equal(2, pages.Length);
            Assert.Contains("Teil eins für KUNDE", pages[0]);
            Assert.Contains("Teil zwei für KUNDE", pages[1]);
        }

        [Fact]
        public void Convert_Word_To_PDF_without_split_row_replaces_in_the_whole_document()
        {
            // Columns added by name only are of type string, so the numbers below go in as text.
            DataTable rows = new DataTable();
            foreach (string column in new[] { "Funktion", "OfficeElementType", "OfficeElement", "OfficeElementInhaltAlt", "OfficeElementInhaltNeu" })
                rows.Columns.Add(column);
            // No row names a split, so the replacement has to reach both sections.
            rows.Rows.Add("1", "4", "", "KUNDE", "Müller");

            string text = string.Concat(Pages(new DocGet(Cs).Convert_Word_To_PDF(Convert.ToBase64String(File.ReadAllBytes(Data("brief.docx"))), rows)));

            Assert.Contains("Teil eins für Müller", text);
            Assert.Contains("Teil zwei für Müller", text);
        }

        [Fact]
        public void GetDocAsPDF_converts_Word_and_Excel_and_keeps_a_PDF()
        {
            DocGet get = new DocGet(Cs);
            // The stored doktype is empty, so the test expects GetDoc to find W from the file
            // itself.
            string word = Store("brief.docx", "");
            Assert.Equal("W", get.GetDoc(word).doktype);

            clsdok pdf = get.GetDocAsPDF(word);
            Assert.Equal("pdf", pdf.extension);
            Assert.Contains("Teil zwei für KUNDE", string.Concat(Pages(pdf.dokument)));

            clsdok excel = get.GetDocAsPDF(Store("tabelle.xlsx", "X"));
            Assert.Equal("pdf", excel.extension);
            // The stub converter joins the cell values of a row with two spaces, and this text
            // relies on that.
            Assert.Contains("Umsatz Zürich  4711", Pages(excel.dokument)[0]);

            clsdok stored = get.GetDocAsPDF(Store("gespeichert.pdf", "P"));
            // A stored PDF has to come back byte for byte, not converted again.
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(Data("gespeichert.pdf"))), stored.dokument);
        }

        [Fact]
        public void File_types_are_told_apart()
        {
            DocGet get = new DocGet(Cs);
            string[] files = { "brief.docx", "tabelle.xlsx", "gespeichert.pdf", "text.txt" };

            // test_filetype takes a path and gives a name, while Get_FileType takes Base64 and
            // gives a letter; the text file gives an empty string from both.
            Assert.Equal(new[] { "Word", "Excel", "PDF", "" }, files.Select(f => get.test_filetype(Data(f))));
            Assert.Equal(new[] { "W", "X", "P", "" }, files.Select(f => get.Get_FileType(get.ConvertFileToBase64(Data(f)))));
        }

        [Fact]
        public void Print_Doc_prints_the_text_on_the_default_printer()
        {
            // The default printer is expected to write its PDFs into HOME/PDF. Files that are
            // there before the call are left out of the check.
            string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0];

            new DocGet(Cs).Print_Doc(Convert.ToBase64String(File.ReadAllBytes(Data("brief.docx"))));

            string text = "";
            // Polls every half second for up to 60 seconds and stops once the second part has been
            // seen, since the PDF may appear only after the call returns.
            for (int i = 0; i < 120 && !text.Contains("Teil zwei"); i++)
            {
                Thread.Sleep(500);
                try
                {
                    text = string.Concat(Directory.GetFiles(folder, "*.pdf").Except(before).SelectMany(f => Pages(File.ReadAllBytes(f))));
                }
                catch (Exception)
                {
                    // The folder or the PDF is not there yet, or not yet whole.
                }
            }
            Assert.Contains("Teil eins für KUNDE", text);
            Assert.Contains("Teil zwei für KUNDE", text);
        }

        [Fact]
        public void printWord_writes_the_PDF_beside_the_fixed_Word_file()
        {
            // printWord takes no arguments and works on this fixed path, so the sample is copied
            // there first. The PDF is expected under the same name with .pdf added.
            File.Copy(Data("brief.docx"), @"X:\docdemo\0FNH8OFO.docx", true);

            Assert.True(new print().printWord());

            Assert.Contains("Teil zwei für KUNDE", string.Concat(Pages(File.ReadAllBytes(@"X:\docdemo\0FNH8OFO.docx.pdf"))));
        }

        static string Property(string file, string name)
        {
            // Reads the property straight from the Open XML package, without the library, and
            // gives null when the part or the property is missing.
            using (OpenXmlPackage package = file.EndsWith(".pptx") ? (OpenXmlPackage)PresentationDocument.Open(file, false) : SpreadsheetDocument.Open(file, false))
                return package.GetPartsOfType<CustomFilePropertiesPart>().FirstOrDefault()?.Properties
                    .Elements<CustomDocumentProperty>().FirstOrDefault(p => p.Name == name)?.InnerText;
        }

        [Theory]
        [InlineData("folien.pptx")]
        [InlineData("tabelle.xlsx")]
        public void create_nativ_sets_the_custom_property_in_a_copy(string original)
        {
            // Both classes offer create_nativ with the same signature, so one delegate runs the
            // test for both .pptx and .xlsx.
            Func<string, string, string, string, string, bool> create_nativ = original.EndsWith(".pptx")
                ? new SyncFPowerPoint().create_nativ
                : (Func<string, string, string, string, string, bool>)new SynFExcel().create_nativ;
            // The Guid prefixes keep the output files of different runs apart.
            string first = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + original);
            string second = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + original);

            Assert.True(create_nativ("Status", "neu", "", Data(original), first));
            // The second call starts from the first output, which already has Status, so setting a
            // property that exists is checked too.
            Assert.True(create_nativ("Status", "fertig", "", first, second));

            // The original has to stay without the property, which shows that create_nativ writes
            // only to the destination.
            Assert.Equal(new[] { null, "neu", "fertig" }, new[] { Data(original), first, second }.Select(f => Property(f, "Status")));
        }

        [Fact]
        public void Barcodetest_gives_the_id_as_Code128_PNG()
        {
            // Barcodetest returns a PNG as Base64. ZXing decodes it to check both the barcode
            // format and the text.
            using (Bitmap image = new Bitmap(new MemoryStream(Convert.FromBase64String(new DocGen(Cs).Barcodetest("4711")))))
            {
                Result result = new BarcodeReader().Decode(image);
                Assert.True(image.RawFormat.Equals(ImageFormat.Png));
                Assert.Equal(BarcodeFormat.CODE_128, result.BarcodeFormat);
                Assert.Equal("4711", result.Text);
            }
        }
    }
}
