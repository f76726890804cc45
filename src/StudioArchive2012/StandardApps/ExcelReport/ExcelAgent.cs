/*
 * Edits an .xls template with NPOI. Open loads it, CreateNewSheet clones a template sheet into a
 * new active sheet and picks the output path, and SetCellValue writes cells there. Save then Close
 * write and release the workbook, and the calls must come in that order.
 */
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExcelReport
{
    public class ExcelAgent
    {
        public string Company;
        public string strExcelFile;
        private string openedFile;
        private string newFile;
        private HSSFWorkbook workbook;
        private ISheet sheet;

        public void Open(string excelFile)
        {
            using (FileStream fs = File.OpenRead(excelFile))
            {
                workbook = new HSSFWorkbook(fs);
            }
            openedFile = excelFile;
        }

        public void CreateNewSheet(string fileName, string tableName, string strTime, string reserved1, string reserved2)
        {
            // Swaps the trailing strExcelFile part of the opened path for fileName: dir\Tpl.xls
            // with Tpl.xls and Out.xls gives dir\Out.xls.
            newFile = openedFile.Substring(0, openedFile.Length - strExcelFile.Length) + fileName;
            sheet = workbook.CloneSheet(workbook.GetSheetIndex(tableName));
            int index = workbook.GetSheetIndex(sheet);
            workbook.SetSheetName(index, tableName + strTime);
            workbook.SetActiveSheet(index);
        }

        // row and col are 1-based, as in Excel
        public void SetCellValue(int row, int col, object value)
        {
            ICell cell = (sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1)).CreateCell(col - 1);
            TypeCode code = Convert.GetTypeCode(value);
            // Integer, Single, Double and Decimal become numeric cells; anything else is text, so
            // DBNull gives an empty string and null throws in ToString.
            if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
            {
                cell.SetCellValue(Convert.ToDouble(value));
            }
            else
            {
                cell.SetCellValue(value.ToString());
            }
        }

        public void Save(string fileName)
        {
            // An empty name saves to the path chosen by CreateNewSheet.
            using (FileStream fs = File.Create(fileName == "" ? newFile : fileName))
            {
                workbook.Write(fs);
            }
        }

        public void Close()
        {
            workbook.Close();
            workbook = null;
        }
    }
}
