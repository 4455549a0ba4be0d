/*
 * Loads a stored document as base64 by its ID, tells its kind by trying to open the bytes as Word,
 * then Excel, then PDF, and converts Word and Excel content to PDF. GetDocAsFinalPDF reads the
 * parameter rows and passes them to GetDocAsPDF, which fetches through GetDoc and picks a
 * converter by type. With rows, Convert_Word_To_PDF applies replacements, may split the document
 * into two parts, gives parts to up to three copies, applies per-copy replacements and merges the
 * copies into one PDF. Each database call builds its own DB from the stored connection string.
 */
using Database;
using DOCGEN.Klassen;
using Helper;
using Microsoft.Win32;
using Model;
using OfficePrinter;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocToPDFConverter;
using Syncfusion.Licensing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using System;
using System.Data;
using System.IO;
using System.Linq;
using Syncfusion.Presentation;
using Syncfusion.XlsIO;
using Syncfusion.ExcelToPdfConverter;

namespace DOCGEN
{
    public class DocGet
    {

        private String connectionstring = "";
        private String URI = "https://localhost:44334/";

        public DocGet(String Connectionstring)
        {
            connectionstring = Connectionstring;
            Lic();
        }

        public void Lic()
        {
            string SynLicense = "YOUR-SYNCFUSION-LICENSE-KEY";
            SyncfusionLicenseProvider.RegisterLicense(SynLicense);

        }




        /// <summary>
        /// Reads a file from disk and tests it like Get_FileType, but returns "Word", "Excel" or
        /// "PDF", and an empty string when no test succeeds or one throws.
        /// </summary>
        public string test_filetype(String filename)
        {

            //Open the base64 file(Dokument in EDOKA).

            string base64string = ConvertFileToBase64(filename);


            //Check for doc
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(base64string));
            // Each test gets its own stream, so the Excel test starts at position zero however far
            // the Word test read.
            MemoryStream stream2 = new MemoryStream(Convert.FromBase64String(base64string));

            try
            {
                // The order counts: content that opens as Word is reported as Word even if a later
                // test would also accept it.
                if (Is_WordDocument(stream))
                {
                    return "Word";
                }
                else if (Is_ExcelDocument(stream2))
                {
                    return "Excel";
                }
                else if (Is_PDFDocument(base64string))
                {
                    return "PDF";
                }
            }
            catch
            {
                return "";
            }
            finally
            {
                stream.Dispose();
                stream2.Dispose();
            }




            return "";
        }

        /// <summary>
        /// Returns the one-letter codes W, X or P that GetDocAsPDF switches on, or an empty string.
        /// Base64 that does not decode throws here, because the streams are built outside the try.
        /// </summary>
        public String Get_FileType(String b64)
        {
            //Check for doc
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(b64));
            MemoryStream stream2 = new MemoryStream(Convert.FromBase64String(b64));

            try
            {
                if (Is_WordDocument(stream))
                {
                    return "W";
                }
                else if (Is_ExcelDocument(stream2))
                {
                    return "X";
                }
                else if (Is_PDFDocument(b64))
                {
                    return "P";
                }
            }
            catch
            {
                return "";
            }
            finally
            {
                stream.Dispose();
                stream2.Dispose();
            }

            return "";
        }

        /// <summary>
        /// Single quotes in the ID are doubled so it stays inside the SQL string literal, and a
        /// null ID becomes an empty string. Rows come back ordered by sort, the order in which
        /// Convert_Word_To_PDF applies them.
        /// </summary>
        public clsdok GetDocAsFinalPDF(string DocID)
        {
            DB db = new DB(connectionstring);

            db.Get_Tabledata("select * from Relaunch_View_PDF_Parameter where dokumentid='" + (DocID ?? "").Replace("'", "''") + "' order by sort");


            return GetDocAsPDF(DocID, db.dsdaten.Tables[0]);
        }

        /// <summary>
        /// When no parameter table is given, a Word document is converted as it stands. The
        /// dokument field is only assigned after a converter returns, so a failure leaves the
        /// original content in place.
        /// </summary>
        public clsdok GetDocAsPDF(String Docid, DataTable pdfparameters = null)
        {
            clsdok dok;


            dok = GetDoc(Docid);
            try
            {
                // Only the first letter of the stored type counts, so "D", "DOCX" and the "W" of
                // Get_FileType mean Word. An empty type makes Substring throw, and the catch then
                // returns the document unchanged.
                switch (dok.doktype.ToUpper().Substring(0, 1))
                {

                    case "W":
                    case "D": //Word
                        dok.dokument = Convert_Word_To_PDF(dok.dokument, pdfparameters);
                        dok.extension = "pdf";
                        return dok;

                    case "X": //Excel
                        // Excel conversion takes no parameter rows.
                        dok.dokument = Convert_Excel_To_PDF(dok.dokument);
                        dok.extension = "pdf";
                        return dok;
                    // A stored PDF is returned as is, and its extension is left unchanged.
                    case "P":
                        //Nichts tuen

                        return dok;

                    default:
                        return dok;


                }

            }
            catch
            {
                return dok;
            }


        }

        /// <summary>
        /// Fetches the stored record. A type is filled in only for records whose type is an empty
        /// string.
        /// </summary>
        public clsdok GetDoc(String Docid)
        {

            DB db = new DB(connectionstring);

            clsdok dok = db.GetDocumentAsBase64(Docid);




            // Documents stored without a type are typed from their content: W, X or P.
            if (dok.doktype == "")
                dok.doktype = Get_FileType(dok.dokument);

            return dok;
        }


        //Private Functions

        public string ConvertFileToBase64(string fileName)
        {

            string returnString = "";
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {

                BinaryReader binaryReader = new BinaryReader(fileStream);
                // The whole file is read in one call. Convert.ToInt32 throws OverflowException for
                // files larger than int.MaxValue bytes.
                byte[] bytes = binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
                returnString = Convert.ToBase64String(bytes);
                fileStream.Close();
            }
            return returnString;
        }

        /// <summary>
        /// A document counts as Word when DocIO's automatic format detection opens it without an
        /// exception. Any exception gives false, and the document is disposed either way.
        /// </summary>
        private bool Is_WordDocument(MemoryStream stream)
        {
            WordDocument checkWord = new WordDocument();
            try
            {
                checkWord.Open(stream, Syncfusion.DocIO.FormatType.Automatic);
                string resultString = "";
                resultString = checkWord.ActualFormatType.ToString();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                checkWord.Dispose();
                checkWord = null;
            }
        }
        /// <summary>
        /// A document counts as Excel when XlsIO opens it as a workbook without an exception. The
        /// engine is disposed in every case.
        /// </summary>
        private bool Is_ExcelDocument(MemoryStream stream)
        {

            ExcelEngine excelEngine = new ExcelEngine();
            IApplication app = excelEngine.Excel;
            IWorkbook workbook;
            try
            {
                string resultString = "";
                workbook = app.Workbooks.Open(stream);
                resultString = workbook.Version.ToString();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                excelEngine.Dispose();
                workbook = null;
                app = null;
                excelEngine = null;

            }
        }

        /// <summary>
        /// A document counts as PDF when Syncfusion can load the decoded bytes. The loaded document
        /// is closed again at once.
        /// </summary>
        private bool Is_PDFDocument(String b64)
        {
            PdfLoadedDocument ldoc;
            try
            {              
                ldoc = new PdfLoadedDocument(EncodeExtensions.DecodeBase642ByteArray(b64));
                ldoc.Close(true);
                return true;
            }
            catch
            {

                return false;
            }
            finally
            {
                ldoc = null;
            }
        }



        /// <summary>
        /// Without parameter rows the document is converted directly. With rows it is processed in
        /// three passes over the same rows, Funktion 1, then 2, then 3, and the resulting copies
        /// are merged into one PDF. The return value is the PDF as base64.
        /// </summary>
        public String Convert_Word_To_PDF(string document, DataTable pdfparameters = null)
        {
            #region convert to PDF
            //Open the base64 file(Dokument in EDOKA).

            using MemoryStream memstream = new MemoryStream(Convert.FromBase64String(document));


            //Open an existing Word Document

            WordDocument doc = new WordDocument(memstream, Syncfusion.DocIO.FormatType.Automatic);


            //Einfach direkt nach PDF umwandeln



            if (pdfparameters == null) //parameter sind leer
            {
                //Instantiate DocIO DocToPDFConverter
                using (DocToPDFConverter converter = new DocToPDFConverter())
                {
                    // Fonts are embedded, fields are updated, alternate chunks are included and
                    // complex script is detected before conversion.
                    converter.Settings.EmbedFonts = true;
                    converter.Settings.UpdateDocumentFields = true;
                    converter.Settings.EnableAlternateChunks = true;
                    converter.Settings.AutoDetectComplexScript = true;


                    using (PdfDocument pdfDocument = converter.ConvertToPDF(doc))
                    using (MemoryStream streamer = new MemoryStream())
                    {
                        pdfDocument.Save(streamer);
                        byte[] bytes = streamer.ToArray();

                        return Convert.ToBase64String(bytes);
                    }
                }
            }

            // Es gibt Parameter

            WordDocument[] docs = new WordDocument[2];
            // Slots 0 to 2 hold the copy documents, indexed by Kopienummer.
            WordDocument[] docx = new WordDocument[3]; //dokumente pro kopienummer

            bool laufnummer_aktiv = false;

            SynFWord synfword = new SynFWord();

            //Funktion 1: Ersetzungen (Durch wiederholen-parameter umgehen)

            foreach (DataRow row in pdfparameters.Rows)
            {
                // Funktion 1 changes the whole document before any split, so its replacements
                // reach every part. OfficeElementType 2 replaces field text, 4 replaces old text
                // with new, and 3 does nothing.
                if (row["Funktion"].ToString() == "1")
                {
                    switch (row["OfficeElementType"].ToString())
                    {
                        case "2":
                            synfword.Replace_Fieldtext(ref doc, row["OfficeElement"].ToString(), row["OfficeElementInhaltNeu"].ToString());
                            break;
                        case "3":
                            //Barcode
                            break;
                        case "4":
                            synfword.Replace_Text(ref doc, row["OfficeElementInhaltAlt"].ToString(), row["OfficeElementInhaltNeu"].ToString());
                            break;
                        default:
                            break;

                    }
                }
            }
            //Funktion2: aufsplitten

            foreach (DataRow row in pdfparameters.Rows)
            {
                // Each Funktion 2 row splits the current document at the number in
                // OfficeElementInhaltneu, with the first part in docs[0] and the rest in docs[1].
                // A later Funktion 2 row replaces both parts.
                if (row["Funktion"].ToString() == "2")
                {
                    //Split

                    docs[0] = new WordDocument();
                    docs[1] = new WordDocument();

                    synfword.SplitDocument(ref doc, ref docs[0], Convert.ToInt32(row["OfficeElementInhaltneu"]));
                    synfword.SplitDocument_Part2(ref doc, ref docs[1], Convert.ToInt32(row["OfficeElementInhaltneu"]));

                    // Only a split switches on the per-copy handling below.
                    laufnummer_aktiv = true;

                }
            }


            // Funktionen 2 beendet

            if (!laufnummer_aktiv)
            {
                // No split: the document with its Funktion 1 changes is converted alone.
                docx = new WordDocument[] { doc };
            }
            else
            {
                // Copy 0 always gets the first part, so rows with Kopienummer 0 never change it in
                // the loop below.
                docx[0] = docs[0];

                int kopienummer = 0;

                //Anzahl der Kopien in Array

                foreach (DataRow row in pdfparameters.Rows)
                {
                    // A row only sets a slot that is still empty, so with rows numbered 1, 1, 2
                    // only the first row for each copy picks its part. Kopienummer must lie in 0
                    // to 2 and dokumentteil in 1 to 2, or the array index fails.
                    if (docx[Convert.ToInt32(row["Kopienummer"])] == null)
                    {
                        kopienummer = Convert.ToInt32(row["Kopienummer"]);
                        docx[kopienummer] = docs[Convert.ToInt32(row["dokumentteil"]) - 1];
                    }
                }

                //nach bleibende Parameter sichten und in die einzelne doc-dokumente umsetzen

                //Funktion 3: Ersetzungen

                foreach (DataRow row in pdfparameters.Rows)
                {
                    // Funktion 3 replacements go to the copy named by Kopienummer. Copies given
                    // the same part share one WordDocument, so a replacement for copy 1 also shows
                    // in copy 2 when both use part 2.
                    if (row["Funktion"].ToString() == "3")
                    {
                        switch (row["OfficeElementType"].ToString())
                        {
                            case "2":
                                doc = docx[Convert.ToInt32(row["Kopienummer"])];
                                synfword.Replace_Fieldtext(ref doc, row["OfficeElement"].ToString(), row["OfficeElementInhaltNeu"].ToString());
                                // Fields are refreshed so that values derived from the replaced
                                // content are current before conversion.
                                doc.UpdateDocumentFields();
                                docx[Convert.ToInt32(row["Kopienummer"])] = doc;
                                break;
                            case "3":
                                //Barcode
                                break;
                            case "4":
                                doc = docx[Convert.ToInt32(row["Kopienummer"])];
                                synfword.Replace_Text(ref doc, row["OfficeElementInhaltAlt"].ToString(), row["OfficeElementInhaltNeu"].ToString());
                                doc.UpdateDocumentFields();
                                docx[Convert.ToInt32(row["Kopienummer"])] = doc;
                                break;
                            default:
                                break;

                        }
                    }
                }
            }

            {
                //Mergen

                // Slots of copies that no row names stay empty and are left out.
                docx = docx.Where(d => d != null).ToArray();

                using PdfDocument docpdf = new PdfDocument();
                // The PDF of each copy is held here in copy order until all are merged.
                PdfDocument[] docspdf = new PdfDocument[docx.Length];

                for (int index = 0; index < docx.Count(); index++)
                {
                    using (DocToPDFConverter converter = new DocToPDFConverter())
                    {

                        doc = docx[index];

                        //Settings for conversion
                        converter.Settings.EmbedFonts = true;

                        // Each copy is converted on its own, with only font embedding set.
                        docspdf[index] = converter.ConvertToPDF(docx[index]);
                    }


                }

                //Kenne leider kein LINQ dafür

                MemoryStream[] streams = new MemoryStream[docspdf.Count()];

                // Each PDF is saved to its own stream because Merge takes streams. It is closed
                // after saving.
                for (int index = 0; index < docspdf.Count(); index++)
                {
                    streams[index] = new MemoryStream();
                    docspdf[index].Save(streams[index]);
                    docspdf[index].Close(true);
                }


                // The streams are merged in copy order. For example, copies 0 and 2 give the pages
                // of copy 0 followed by those of copy 2.
                PdfDocumentBase.Merge(docpdf, streams);

                MemoryStream streamer = new MemoryStream();
                docpdf.Save(streamer);


                // When the fixed local folder exists, the merged PDF is also written to a file
                // there. The returned string is the same either way.
                if (Directory.Exists(@"h:\tssettings\edoka"))
                    docpdf.Save(@"h:\tssettings\edoka\test.pdf");


                byte[] bytes = streamer.ToArray();


                return Convert.ToBase64String(bytes);
            }
            #endregion
        }

        /// <summary>
        /// Opens the workbook from the decoded bytes, converts the whole workbook with default
        /// settings, closes it and returns the PDF as base64.
        /// </summary>
        public String Convert_Excel_To_PDF(string document)
        {
            using (ExcelEngine excelEngine = new ExcelEngine())
            {
                IWorkbook workbook = excelEngine.Excel.Workbooks.Open(new MemoryStream(Convert.FromBase64String(document)));
                ExcelToPdfConverter converter = new ExcelToPdfConverter(workbook);

                using (PdfDocument pdfDocument = converter.Convert())
                using (MemoryStream streamer = new MemoryStream())
                {
                    pdfDocument.Save(streamer);
                    workbook.Close();
                    return Convert.ToBase64String(streamer.ToArray());
                }
            }
        }

        #region Funktionen_zum_Testen
        /// <summary>
        /// Passes the string unchanged to SynFWord.Print_Word.
        /// </summary>
        public void Print_Doc(string document)
        {
            SynFWord d = new SynFWord();
            d.Print_Word(document);
        }
        #endregion
    }
}
