/*
 * Shares an Oracle connection, report service client, command and ExcelAgent for query code,
 * forwards commands to the service and turns a date picker's choice into query text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using WPFExcelReport;

namespace ExcelReport
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand = new OracleCommand();
        public ExcelAgent exAgent;

        public BaseFunction() { }
        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            exAgent = new ExcelAgent();
        }

        /// <summary>
        /// Repeated parameter names keep the last value; proxy must be set before calling, as
        /// nothing here assigns it.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand orlReadCommand)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            foreach (OracleParameter parameter in orlReadCommand.Parameters)
            {
                parameters[parameter.ParameterName] = parameter.Value;
            }
            return proxy.ExecuteQuery(orlReadCommand.CommandText, parameters);
        }

        /// <summary>
        /// sender must be a DatePicker or the cast throws; no selection gives null, otherwise
        /// eight-digit yyyyMMdd text.
        /// </summary>
        public string GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date.HasValue ? date.Value.ToString("yyyyMMdd") : null;
        }
    }
}
