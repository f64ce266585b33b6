// Stand-in for the SqlHelper class of Microsoft's Data Access Application Block: the two calls the
// add-in makes, done with SqlClient. Each call opens and disposes its own connection.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public static class SqlHelper
    {
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(commandText, connection) { CommandType = commandType })
            {
                DataSet dataSet = new DataSet();
                new SqlDataAdapter(command).Fill(dataSet);
                return dataSet;
            }
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(commandText, connection) { CommandType = commandType })
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }
    }
}
