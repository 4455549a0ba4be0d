/*
 * Creates document IDs in the database, renders a document ID as a Code 128 barcode, and produces
 * a final PDF of a stored document by handing its ID to DocGet. Both constructors register the
 * Syncfusion license first. The connection string given to the constructor is shared with the
 * private DB instance and with every DocGet this class creates.
 */
using Database;
using Microsoft.Win32;
using Model;
using System;
using NLog;
using Syncfusion.Licensing;
using Syncfusion.Presentation;
using Syncfusion.XlsIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf.Parsing;
using Syncfusion.DocToPDFConverter;
using BarcodeLib;
using DOCGEN.Klassen;
using Syncfusion.Pdf;
using NLog.Fluent;
using Helper;




namespace DOCGEN
{
    public class DocGen
    {





        /// <summary>
        /// Registers the license key with Syncfusion; both constructors call this before any other
        /// method can run.
        /// </summary>
        public void Lic()
        {

            string SynLicense = "YOUR-SYNCFUSION-LICENSE-KEY";
            SyncfusionLicenseProvider.RegisterLicense(SynLicense);
        }



        public edoka_dms.clsConnectionProvider conn_edoka = new edoka_dms.clsConnectionProvider();
        public String DokumentID = "";
        public string connectionstring = "";
        public clsDocData DocData = new clsDocData();
        private Database.DB db = new Database.DB();


        public DocGen()
        {
            Lic();

        }

        /// <summary>
        /// The same string goes to the private DB. With the parameterless constructor both stay
        /// empty.
        /// </summary>
        public DocGen(String Connectionstring)
        {
            connectionstring = Connectionstring;
            db.connectionstring = connectionstring;
            Lic();

        }

        /// <summary>
        /// An ID is created only when UseEDOKA_Values reads "true" in any letter case. Otherwise
        /// the result is an empty string and no record is made.
        /// </summary>
        public string GenDocID(clsDocData docdata)
        {


            DocData = docdata;



            if (DocData.UseEDOKA_Values.ToUpper() == "TRUE")
            {
                DokumentID = db.Create_EDOKA_Doc(DocData);
            }
            else
            {
                DokumentID = "";
            }




            return DokumentID;
        }

        /// <summary>
        /// Encodes the ID as a 300 by 100 Code 128 image and returns the PNG bytes as base64.
        /// </summary>
        public string Barcodetest(string dokumentid)
        {
            Barcode barcode = new Barcode();
            using (System.Drawing.Image image = barcode.Encode(TYPE.CODE128, dokumentid, 300, 100))
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }



        /// <summary>
        /// Returns the base64 content of the document. Only Word and Excel documents are converted
        /// to PDF.
        /// </summary>
        public string generate_pdf(string dokumentid)
        {
            return new DocGet(connectionstring).GetDocAsFinalPDF(dokumentid).dokument;
        }


        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();




    }
}
