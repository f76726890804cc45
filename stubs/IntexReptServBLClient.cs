// Stand-in for the client of the Intex report service, which runs queries on the ERP's Oracle database:
// this one runs the query it is handed, with its parameters, on a local SQLite database.
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        private readonly string connectionString;

        public IntexReptServBLClient(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet ExecuteQuery(string commandText, Dictionary<string, object> parameters)
        {
            DataSet dsResult = new DataSet();
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            using (SqliteCommand command = new SqliteCommand(commandText, connection))
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    command.Parameters.AddWithValue(":" + parameter.Key, parameter.Value);
                }
                new SqliteDataAdapter(command).Fill(dsResult);
            }
            return dsResult;
        }
    }
}
