using System;
using System.Data;
using System.Data.SqlClient;

namespace TALLENEX.Shared.DatabaseAccess
{
    /// <summary>
    /// Where and how to log in to a database. The connection string spells out the kind of login
    /// (Trusted_Connection), so the ConnectType only names it.
    /// </summary>
    public class ConnectionContext
    {
        /// <summary>
        /// Windows (integrated) or SQL Server authentication.
        /// </summary>
        public enum ConnectType { Windows, SQL }

        internal readonly string mConnectionString;

        public ConnectionContext(ConnectType connectType, string connectionString)
        {
            mConnectionString = connectionString;
        }
    }

    /// <summary>
    /// One command on its own connection: add parameters, then execute it once.
    /// </summary>
    public class SQL : IDisposable
    {
        /// <summary>
        /// What Execute returns: the filled DataSet or its first table.
        /// </summary>
        public enum ResultType { DataSet, DataTable }

        private SqlConnection mConnection;
        private SqlCommand mCommand;

        public SQL(ConnectionContext context, CommandType commandType, string commandText)
        {
            mConnection = new SqlConnection(context.mConnectionString);
            mCommand = new SqlCommand(commandText, mConnection);
            mCommand.CommandType = commandType;
        }

        public void Add(SqlParameter parameter)
        {
            mCommand.Parameters.Add(parameter);
        }

        /// <summary>
        /// Opens the connection, runs the command and reads every result set; a DataTable result
        /// is null when the command returned none.
        /// </summary>
        public object Execute(ResultType resultType)
        {
            DataSet dataSet = new DataSet();
            using (SqlDataAdapter adapter = new SqlDataAdapter(mCommand))
            {
                adapter.Fill(dataSet);
            }

            if (resultType == ResultType.DataSet)
                return dataSet;
            return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
        }

        public void Dispose()
        {
            mCommand.Dispose();
            mConnection.Dispose();
        }
    }
}
