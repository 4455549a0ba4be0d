/*
 * Copies a workbook from originalfile to destfile with one custom document property given a value.
 * The target file is created or truncated before the source workbook is read.
 */
using System;
using Model;
using Database;
using System.IO;
using System.Collections.Generic;


using Syncfusion.XlsIO;
using Syncfusion.Pdf;


namespace DOCGEN.Klassen
{
    public class SynFExcel
    {
        public bool create_nativ(String property, String value, String base64, String originalfile, String destfile)
        {

            using FileStream copyfilestream = new FileStream(originalfile, FileMode.Open, FileAccess.Read);

            using FileStream filestream = new FileStream(destfile, FileMode.Create);


            using ExcelEngine excelEngine = new ExcelEngine();
            IApplication excelApplication = excelEngine.Excel;

            IWorkbook excelWorkbook;

            excelWorkbook = excelApplication.Workbooks.Open(copyfilestream);
            try
            {
                // If setting the text throws, the catch removes the property and sets the text
                // again through the indexer.
                excelWorkbook.CustomDocumentProperties[property].Text = value;
            }
            catch
            {
                excelWorkbook.CustomDocumentProperties.Remove(property);
                excelWorkbook.CustomDocumentProperties[property].Text = value;
            }


            excelWorkbook.SaveAs(filestream);

            excelWorkbook.Close();
            excelWorkbook = null;
            excelApplication = null;

            copyfilestream.Close();
            copyfilestream.Dispose();


            filestream.Close();
            filestream.Dispose();

            // True comes back whenever no exception escapes. Errors from opening or saving are
            // thrown to the caller.
            return true;


        }

    }
}
