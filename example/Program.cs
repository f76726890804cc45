// Does the ReflectionStudio shell's part: fills the dictionary, sets the document up and shows it.
// Usage: EKLSExample <SQLite database file with a table PURCHASE_REPORT>
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows;
using WPFExcelReport;

static class Program
{
    /// <summary>
    /// WPF windows and the Application need a single-threaded apartment, so Main must keep this
    /// attribute.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        // args[0] is read without a check, so running with no argument throws before any window
        // opens.
        Dictionary<string, object> dicParamater = new Dictionary<string, object>
        {
            { "OracleDB", new OracleConnection() },
            { "dsParamaters", new DataSet() },
            { "proxy", new IntexReptServBLClient("Data Source=" + args[0]) },
            { "Company", "ZENVAREL" },
            { "ExcelFile", "" },
        };
        EKLS document = new EKLS();
        document.SetUp(dicParamater);
        // Run blocks until the window is closed.
        new Application().Run(new Window { Title = document.Name, Content = document });
    }
}
