/*
 * Writes a DataTable's rows onto the ExcelAgent's current sheet, starting from a chosen corner
 * cell.
 */
using System.Collections.Generic;
using System.Data;

namespace ExcelReport
{
    public class BaseReport
    {
        public List<string> columns = new List<string>();
        public ExcelAgent exAgent;
        public DataSet dsSource;

        public BaseReport() { }
        public BaseReport(Dictionary<string, object> dicParamater) { }

        /// <summary>
        /// Each table row fills one sheet row, with columns[i] going to column col+i: row 2, col 1
        /// with two columns writes (2,1),(2,2), then (3,1),(3,2).
        /// </summary>
        public void FillInData(List<string> columns, DataTable table, int row, int col)
        {
            foreach (DataRow dr in table.Rows)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    exAgent.SetCellValue(row, col + i, dr[columns[i]]);
                }
                row++;
            }
        }
    }
}
