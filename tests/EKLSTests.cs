/*
 * Checks two halves of the purchase report. BuildData sums quantity and value per supplier from a
 * temporary SQLite table within an order-date range. REPORT2EXCEL writes such a summary under the
 * headings of a copied template. Each test builds its own temporary file or directory, so runs
 * share no data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WPFExcelReport;
using Xunit;

public class EKLSTests
{
    static string AsOracleHandsIt(string text)
    {
        // Encodes the text as GB2312 and reads each byte back as one ISO-8859-1 character; the
        // expected rows hold the original text, so the asserts require BuildData to turn it back.
        return Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes(text));
    }

    [Fact]
    public void QuerySumsEachSupplierWithinTheOrderDates()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        IntexReptServBLClient proxy = new IntexReptServBLClient("Data Source=" + file);
        proxy.ExecuteQuery("CREATE TABLE PURCHASE_REPORT (LIEFNR TEXT, SUPPLIER TEXT, ORDERQTY REAL, VALUE REAL, ORDERDATE TEXT)",
            new Dictionary<string, object>());
        // With the first range, S001 counts its first two orders, 10+5=15 and 100+50.5=150.5, and
        // S002 its last two, 4+6=10 and 40+66=106.
        object[][] orders =
        {
            new object[] { "S001", "华纺织造", 10, 100, "20261101" },
            new object[] { "S001", "华纺织造", 5, 50.5, "20261115" },
            new object[] { "S001", "华纺织造", 7, 70, "20261201" },
            new object[] { "S002", "东方染整", 3, 30, "20261020" },
            new object[] { "S002", "东方染整", 4, 40, "20261110" },
            new object[] { "S002", "东方染整", 6, 66, "20261120" },
        };
        foreach (object[] order in orders)
        {
            proxy.ExecuteQuery("INSERT INTO PURCHASE_REPORT VALUES (:L, :S, :Q, :V, :D)", new Dictionary<string, object>
            {
                { "L", order[0] }, { "S", AsOracleHandsIt((string)order[1]) }, { "Q", order[2] }, { "V", order[3] }, { "D", order[4] },
            });
        }
        EKLSData data = new EKLSData();
        data.OracleDB = new OracleConnection();
        data.proxy = proxy;
        DataTable tbUI = new DataTable("TableUI");
        DataRow dwUI = tbUI.NewRow();
        tbUI.Columns.Add("OPENORDERDATE1", typeof(string));
        tbUI.Columns.Add("OPENORDERDATE2", typeof(string));
        dwUI["OPENORDERDATE1"] = "20261031";
        dwUI["OPENORDERDATE2"] = "20261130";

        DataTable summary = data.BuildData(dwUI).Tables["PURCHASE_SUPP_SUMM"];
        Assert.Equal(new[] { "S001 华纺织造 15 150.5", "S002 东方染整 10 106" }, Rows(summary));

        // With no upper bound the later S001 order joins, giving 22 and 220.5; S002's earliest
        // order still lies before the lower bound.
        dwUI["OPENORDERDATE2"] = null;
        summary = data.BuildData(dwUI).Tables["PURCHASE_SUPP_SUMM"];
        Assert.Equal(new[] { "S001 华纺织造 22 220.5", "S002 东方染整 10 106" }, Rows(summary));
        File.Delete(file);
    }

    /// <summary>
    /// Sorting makes the check independent of the row order the query returns.
    /// </summary>
    static List<string> Rows(DataTable table)
    {
        List<string> rows = new List<string>();
        foreach (DataRow dr in table.Rows)
        {
            rows.Add(string.Join(" ", dr["LIEFNR"], dr["SUPPLIER"], dr["QUANTITY"], dr["VALUE"]));
        }
        rows.Sort();
        return rows;
    }

    [Fact]
    public void ReportWritesTheSuppliersUnderTheTemplateHeadings()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);
        // Path.Combine keeps the second path whole if the platform treats it as rooted; where
        // colon and backslash are plain name characters it becomes one file in dir, the same
        // directory searched for the output below.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENVAREL", "ZENVARELSummaryReport.xls"),
            Path.Combine(dir, @"C:\intex.w\Report\ZENVAREL\ZENVARELSummaryReport.xls"));
        Directory.SetCurrentDirectory(dir);
        Dictionary<string, object> dic = new Dictionary<string, object> { { "Company", "ZENVAREL" }, { "ExcelFile", "" } };
        DataTable table = new DataTable("PURCHASE_SUPP_SUMM");
        table.Columns.Add("LIEFNR");
        table.Columns.Add("SUPPLIER");
        // Decimal and double both fall in ExcelAgent's numeric range, which the CellType assert
        // checks for VALUE.
        table.Columns.Add("QUANTITY", typeof(decimal));
        table.Columns.Add("VALUE", typeof(double));
        table.Rows.Add("S001", "华纺织造", 15m, 150.5);
        table.Rows.Add("S002", "东方染整", 10m, 106.0);
        EKLSReport report = new EKLSReport(dic);
        report.exAgent = new EKLSData(dic).exAgent;
        report.dsSource = new DataSet();
        report.dsSource.Tables.Add(table);

        report.REPORT2EXCEL("EXCEL");

        // The output name is matched by a wildcard over whatever follows its fixed prefix.
        string saved = Directory.GetFiles(dir, @"C:\intex.w\Report\Purchase\供应商采购量*.xls")[0];
        using (FileStream fs = File.OpenRead(saved))
        {
            HSSFWorkbook workbook = new HSSFWorkbook(fs);
            ISheet sheet = workbook.GetSheetAt(workbook.ActiveSheetIndex);
            Assert.StartsWith("Purchase_PO_Summary", sheet.SheetName);
            Assert.Equal(new[] { "供应商编号", "供应商", "采购数量", "金额" }, Cells(sheet.GetRow(0)));
            Assert.Equal(new[] { "S001", "华纺织造", "15", "150.5" }, Cells(sheet.GetRow(1)));
            Assert.Equal(new[] { "S002", "东方染整", "10", "106" }, Cells(sheet.GetRow(2)));
            Assert.Equal(CellType.Numeric, sheet.GetRow(2).GetCell(3).CellType);
            // A missing fourth row shows that nothing is written past the two data rows.
            Assert.Null(sheet.GetRow(3));
        }
    }

    static string[] Cells(IRow row)
    {
        // DataFormatter shows numeric cells as displayed text, so 106.0 compares as "106".
        DataFormatter formatter = new DataFormatter();
        string[] cells = new string[4];
        for (int i = 0; i < 4; i++)
        {
            cells[i] = formatter.FormatCellValue(row.GetCell(i));
        }
        return cells;
    }
}
