/*
 * Shows each supplier's summed purchase order quantity and value for an optional order-date range,
 * and exports that summary to an Excel sheet. SetUp takes the Oracle connection, proxy and
 * parameters from the host dictionary and builds the query helper and the report object. The two
 * date pickers store their dates as strings. The query button passes them through a one-row
 * carrier to EKLSData.BuildData and binds the returned PURCHASE_SUPP_SUMM table to MasterData. The
 * report button hands that same setUI data set to EKLSReport, which fills a sheet opened from a
 * template workbook.
 */
using ExcelReport;
using System;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Helpers;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;


namespace WPFExcelReport
{
    public partial class EKLS : ReflectionStudio.Components.UserControls.DocumentBase
    {

        #region 初始化参数
        public EKLS()
        {
            this.InitializeComponent();
            this.Name = "供应商采购量";
        }
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet dsResult;

        /// <summary>
        /// m_Data serves the on-screen query; m_DataX is rebuilt from the parameter dictionary for
        /// each export so the report can use its exAgent.
        /// </summary>
        private EKLSData m_Data;
        private EKLSData m_DataX;
        private EKLSReport m_rpt;
        public DataSet dsParamaters;
        public DataSet setUI = new DataSet();
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            this.InitializeComponent();
            this.dicParamater = dicParamater;
            OracleDB = (System.Data.OracleClient.OracleConnection)dicParamater["OracleDB"];
            dsParamaters = (DataSet)dicParamater["dsParamaters"];
            proxy = (IntexReptServBLClient)dicParamater["proxy"];
            orlReadCommand = OracleDB.CreateCommand();
            orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
            m_Data = new EKLSData();
            m_Data.OracleDB = this.OracleDB;
            m_Data.proxy = this.proxy;
            // The report object is built once here, so it keeps the Company and ExcelFile values
            // read from the dictionary at setup.
            m_rpt = new EKLSReport(dicParamater);

        }
        #endregion
        #region Methods

        private void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }



        #endregion

        #region InitDataBinding
        DataRow dwUI;
        DataTable tbUI;
        /// <summary>
        /// Rebuilt before every query: it clears any tables in setUI and makes a fresh detached
        /// row, dwUI. That row is never added to tbUI and only carries the two date strings into
        /// BuildData.
        /// </summary>
        private void InitDataBinding()
        {
            try
            {
                // Uses the "setUI" resource if the XAML defines one, so the bound view and this
                // field can share one data set; otherwise a new one is made.
                setUI = (DataSet)this.TryFindResource("setUI");
                if (setUI == null)
                {
                    setUI = new DataSet();
                }
                setUI.Tables.Clear();
                setUI.AcceptChanges();
                tbUI = new DataTable("TableUI");
                dwUI = tbUI.NewRow();
                tbUI.Columns.Add("OPENORDERDATE1", typeof(string));
                tbUI.Columns.Add("OPENORDERDATE2", typeof(string));

            }
            catch (Exception e)
            {
                Tracer.Error(e.StackTrace, e);
            }

        }
        #endregion

        string openorderdate1;
        string openorderdate2;

        #region DatePicker
        private void OpenOrderDate1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // An unset picker leaves the previous string in place, so clearing the date in the
                // control does not reset the filter.
                openorderdate1 = m_Data.GetDate(sender);
            }
            catch (Exception Ex)
            {
                Tracer.Error(Ex.StackTrace, Ex);
            }
        }
        private void OpenOrderDate2_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                openorderdate2 = m_Data.GetDate(sender);
            }
            catch (Exception Ex)
            {
                Tracer.Error(Ex.StackTrace, Ex);
            }
        }
        #endregion
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            InitDataBinding();
            try
            {
                using (LongOperation lo = new LongOperation(this, "读取符合条件的记录"))
                {
                    dwUI["OPENORDERDATE1"] = openorderdate1;
                    dwUI["OPENORDERDATE2"] = openorderdate2;
                    DataSet dsX = m_Data.BuildData(dwUI);
                    // Clearing before the merge replaces the previous result instead of appending
                    // rows to it.
                    setUI.Clear();
                    setUI.Merge(dsX);
                    this.MasterData.DataContext = setUI;
                }
            }
            catch (Exception Ex)
            {
                Tracer.Error(Ex.StackTrace, Ex);
            }

        }
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            // Must run after btnQuery_Click, because the report reads the PURCHASE_SUPP_SUMM table
            // from setUI as it was left by the last query.
            m_DataX = new EKLSData(dicParamater);
            m_DataX.OracleDB = this.OracleDB;
            m_DataX.proxy = this.proxy;
            m_rpt.exAgent = m_DataX.exAgent;
            m_rpt.dsSource = this.setUI;
            m_rpt.REPORT2EXCEL("EXCEL");
        }

    }



    public class EKLSData : BaseFunction
    {
        public EKLSData() : base() { }
        public EKLSData(Dictionary<string, object> DicGlobalPara) : base(DicGlobalPara) { }
        #region BuildData
        public DataSet BuildData(DataRow dwThis)
        {
            DataSet dsMaster = new DataSet();
            DataSet dsResult = new DataSet();
            try
            {
                // A fresh command is used on each call, so parameters added on earlier calls do
                // not pile up on it.
                orlReadCommand = OracleDB.CreateCommand();
                // Each bound is skipped when its parameter is null, so with both unset every row
                // is summed. The comparisons are strict, so orders dated exactly on a chosen bound
                // are excluded.
                orlReadCommand.CommandText = "SELECT LIEFNR,SUPPLIER,SUM(ORDERQTY) AS QUANTITY,  SUM(VALUE) AS VALUE  FROM PURCHASE_REPORT   "
                                           + "WHERE (ORDERDATE > :OPENORDERDATE1 OR :OPENORDERDATE1 IS NULL)  AND (ORDERDATE < :OPENORDERDATE2 OR :OPENORDERDATE2 IS NULL)  "
                                           + "GROUP BY LIEFNR,SUPPLIER ";
                orlReadCommand.Parameters.Add("OPENORDERDATE1", OracleType.NVarChar).Value = dwThis["OPENORDERDATE1"];
                orlReadCommand.Parameters.Add("OPENORDERDATE2", OracleType.NVarChar).Value = dwThis["OPENORDERDATE2"];

                // Any exception here or below is logged, and the caller gets dsMaster, which may
                // be empty.
                dsResult = Connect2Proxy(orlReadCommand);

                if (dsResult.Tables.Count > 0)
                {
                    byte[] bb;
                    string strD;
                    string column;
                    // The table is renamed so that both the UI binding and EKLSReport can find it
                    // by this fixed name.
                    dsResult.Tables[0].TableName = "PURCHASE_SUPP_SUMM";
                    column = "SUPPLIER";
                    foreach (DataRow dr in dsResult.Tables["PURCHASE_SUPP_SUMM"].Rows)
                    {
                        // Each SUPPLIER string is turned back into bytes as ISO-8859-1, one byte
                        // per character. Those bytes are then decoded as GB2312, so double-byte
                        // text comes back as Chinese characters.
                        bb = Encoding.GetEncoding("ISO-8859-1").GetBytes(dr[column].ToString().Trim());
                        strD = Encoding.GetEncoding("gb2312").GetString(bb);
                        dr[column] = strD;
                    }
                }

                dsMaster.Merge(dsResult);
            }
            catch (Exception Ex)
            {
                Tracer.Error(Ex.StackTrace, Ex);
            }

            return dsMaster;
        }
        #endregion
    }



    public class EKLSReport : BaseReport
    {
        string strCompany = "ZENVAREL";
        string strExcelFile = "";
        public EKLSReport() { AssignColumns(); }
        public EKLSReport(Dictionary<string, object> dicParamater) : base(dicParamater)
        {
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            AssignColumns();
        }
        private void AssignColumns()
        {
            // The order of this list sets the order of the columns written to the sheet by
            // FillInData.
            columns.Clear();
            columns.Add("LIEFNR");
            columns.Add("SUPPLIER");
            columns.Add("QUANTITY");
            columns.Add("VALUE");
        }
        public void REPORT2EXCEL(string fileType)
        {
            string sheetName = "";
            string strTime = "";
            /////////////////////////////////////可自行定义变量/////////////////////////////////////////
            string tableName = "Purchase_PO_Summary";
            // Replaces the ExcelFile value taken from the dictionary, so every export opens this
            // template under the report folder.
            strExcelFile = @"ZENVAREL\ZENVARELSummaryReport.xls";
            /////////////////////////////////////可自行定义变量/////////////////////////////////////////
            string excelFile = @"C:\intex.w\Report\" + strExcelFile;
            exAgent.Open(excelFile);
            exAgent.Company = "";
            exAgent.strExcelFile = strExcelFile;
            // Month and day are not zero-padded, so month 3 and day 7 append "37" after the year.
            string strDatetime = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
            sheetName = @"Purchase\供应商采购量" + strDatetime + ".xls";
            // Removes the colons from the short time, so "09:05" becomes "0905". The exact form
            // depends on the current culture.
            strTime = DateTime.Now.ToShortTimeString().Replace(":", "");
            exAgent.CreateNewSheet(sheetName, tableName, strTime, "", "");
            FillInData(columns, this.dsSource.Tables["PURCHASE_SUPP_SUMM"], 2, 1);
            // The sheet is saved and closed only when an agent was handed in, after the data has
            // been written.
            if (exAgent != null)
            {
                exAgent.Save("");
                exAgent.Close();
            }
        }

    }

}
