// Stand-in for Syncfusion.XlsIO and its ExcelToPdfConverter: a workbook is a .xlsx opened
// through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Xlsx
    }

    public interface IApplication
    {
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        IWorkbook Open(Stream stream);
    }

    public interface IWorkbook
    {
        ExcelVersion Version { get; }
        CustomDocumentProperties CustomDocumentProperties { get; }
        void SaveAs(Stream stream);
        void Close();
    }

    public class ExcelEngine : IDisposable, IApplication, IWorkbooks
    {
        public IApplication Excel => this;

        public IWorkbooks Workbooks => this;

        /// <summary>Throws on bytes that are no .xlsx.</summary>
        public IWorkbook Open(Stream stream)
        {
            // Only .xlsx opens here; XlsIO also reads .xls and other formats.
            SpreadsheetDocument package = SpreadsheetDocument.Open(CustomDocumentProperties.Editable(stream), true);
            if (package.WorkbookPart?.Workbook == null)
                throw new InvalidDataException("The stream holds no Excel workbook.");
            return new Workbook { Package = package };
        }

        public void Dispose()
        {
        }
    }

    class Workbook : IWorkbook
    {
        internal SpreadsheetDocument Package;

        /// <summary>
        /// This always gives Xlsx, whatever was opened; XlsIO reports the workbook's own version.
        /// </summary>
        public ExcelVersion Version => ExcelVersion.Xlsx;

        public CustomDocumentProperties CustomDocumentProperties => new CustomDocumentProperties(Package);

        public void SaveAs(Stream stream) => Package.Clone(stream).Dispose();

        public void Close() => Package.Dispose();

        /// <summary>The cell values of each sheet, a row to a line.</summary>
        internal IEnumerable<IEnumerable<string>> SheetTexts()
        {
            WorkbookPart book = Package.WorkbookPart;
            SharedStringTable strings = book.SharedStringTablePart?.SharedStringTable;
            return book.Workbook.Sheets.Elements<Sheet>().Select(sheet => ((WorksheetPart)book.GetPartById(sheet.Id)).Worksheet.Descendants<Row>()
                .Select(row => string.Join("  ", row.Elements<Cell>().Select(cell =>
                    cell.DataType?.Value == CellValues.SharedString ? strings.ElementAt(int.Parse(cell.InnerText)).InnerText
                    : cell.DataType?.Value == CellValues.InlineString ? cell.InlineString.InnerText
                    : cell.CellValue?.Text))));
        }
    }
}

namespace Syncfusion.ExcelToPdfConverter
{
    /// <summary>A renderer, so a plain one: each sheet's cell values, a row to a line.</summary>
    public class ExcelToPdfConverter
    {
        readonly IWorkbook workbook;

        public ExcelToPdfConverter(IWorkbook workbook)
        {
            this.workbook = workbook;
        }

        public PdfDocument Convert() => new PdfDocument(((XlsIO.Workbook)workbook).SheetTexts());
    }
}
