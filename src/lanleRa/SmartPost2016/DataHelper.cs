using System;
using System.Data;
using System.Data.Odbc;
using Microsoft.ApplicationBlocks.Data;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Runs the text in Execute through either a connection string or an existing ODBC connection.
    /// The constructor used decides which one.
    /// </summary>
    public class DataHelper
    {
        public enum ConnectionTypes
        {
            SqlClient,
            Dexterity
        }

        /// <summary>
        /// Set only in the constructors, so a helper never switches between SqlClient and ODBC.
        /// </summary>
        private readonly ConnectionTypes _connectionType;
        private String _execute;
        private readonly String _connectionString;
        private readonly OdbcConnection _dexConnection;

        /// <summary>
        /// Gets the odbc Connection
        /// </summary>
        public OdbcConnection DexConnection
        {
            get
            {
                return _dexConnection;
            }
            
        }

       
       
        /// <summary>
        /// First constructor with connection string
        /// </summary>
        /// <param name="connectionString"></param>
        public DataHelper(String connectionString)
        {
            _connectionString = connectionString;
            _connectionType = ConnectionTypes.SqlClient;
        }
        /// <summary>
        /// Second constructor with odbc connection
        /// </summary>
        /// <param name="dexConnection"></param>
        public DataHelper(OdbcConnection dexConnection)
        {
            _dexConnection = dexConnection;
            _connectionType = ConnectionTypes.Dexterity;
        }

        public ConnectionTypes ConnectionType
        {
            get { return _connectionType; }
        }

        /// <summary>
        /// Execute must be set before FillDataSet or ExecuteNonQuery is called, because both send
        /// it as plain command text.
        /// </summary>
        public String Execute
        {
            get { return _execute; }
            set { _execute = value; }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
        }

        /// <summary>
        /// Method runs the Sql command to return a data set.
        /// </summary>
        public DataSet FillDataSet()
        {
            DataSet ds = new DataSet();
            if (_connectionType == ConnectionTypes.Dexterity)
            {

                // Fill opens a closed connection itself and closes it afterwards, but leaves an
                // already open one open.
                OdbcDataAdapter da = new OdbcDataAdapter(_execute, _dexConnection);
                da.Fill(ds);

            }
            else
            {
                // SqlHelper opens and disposes its own connection for each call. An empty or null
                // connection string falls back to GPQueryHelper.ConnectionString.
                ds = SqlHelper.ExecuteDataset(!String.IsNullOrEmpty(_connectionString) ? _connectionString : GPQueryHelper.ConnectionString, CommandType.Text, _execute);
            }

            return ds;
        }

        /// <summary>
        /// Method runs the Sql command without returning a data set.
        /// </summary>
        public void ExecuteNonQuery()
        {
            if (_connectionType == ConnectionTypes.Dexterity)
            {
                var odbcComm = new OdbcCommand {CommandText = _execute, Connection = _dexConnection};
                // Unlike Fill, OdbcCommand.ExecuteNonQuery does not open the connection, so
                // _dexConnection must already be open.
                odbcComm.ExecuteNonQuery();
            }
            else
            {
                // An empty or null connection string falls back to GPQueryHelper.ConnectionString.
                if(!String.IsNullOrEmpty(_connectionString))
                    SqlHelper.ExecuteNonQuery(_connectionString, CommandType.Text, _execute);
                else
                    SqlHelper.ExecuteNonQuery(GPQueryHelper.ConnectionString, CommandType.Text, _execute);
            }
        }
    }
}
