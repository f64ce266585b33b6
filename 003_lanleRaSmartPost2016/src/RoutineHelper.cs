/*
 * Static helpers used across the program. They clean text for SQL literals, file names and column
 * names, fill a DataTable from ODBC, OLE DB, XML or an XSD, sort a DataTable in place, and join
 * tables. The fill methods pass every column name through ReplaceInvalidColumnName. The XML and
 * XSD paths flatten a multi-table DataSet through JoinDataSet, which chains the Join overloads so
 * each step joins the running result to the next table. Other helpers list methods found by
 * reflection into WinForms tree nodes and centre a form on its screen. No state is kept between
 * calls.
 */
namespace lanleRa.SmartPost2016
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Drawing;
    using System.ComponentModel;
    using System.Linq;
    using System.IO;
    using System.Xml;
    using System.Windows.Forms;
    using System.Reflection;

    /// <summary>
    /// Helper routines
    /// </summary>
    public static class RoutineHelper
    {
        /// <summary>
        /// Indent XML
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string IndentXMLString(string xml)
        {
            // Returns the XML written again with nested elements indented. Any failure, such as a
            // null or malformed string, is caught and gives an empty string, so a caller cannot
            // tell bad input from a failed write.
            MemoryStream ms = new MemoryStream();
            // Create a XMLTextWriter that will send its output to a memory stream
            XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.Unicode);
            XmlDocument doc = new XmlDocument();

            try
            {
                // Load the XmlDocument with the XML.
                doc.LoadXml(xml);

                // Must be set before the write; the writer's default indentation is two spaces per
                // level.
                xtw.Formatting = Formatting.Indented;

                // Write the XML into a formatting XmlTextWriter
                doc.WriteContentTo(xtw);
                xtw.Flush();

                // Have to rewind the MemoryStream in order to read
                // its contents.
                ms.Seek(0, SeekOrigin.Begin);

                // Read MemoryStream contents into a StreamReader.
                StreamReader sr = new StreamReader(ms);

                // Extract the text from the StreamReader.
                return sr.ReadToEnd();
            }
            catch (Exception )
            {
                return string.Empty;
            }
        }

		/// <summary>
		/// Show methods
		/// </summary>
		public static void ShowMethods(TreeNode treeNode)
		{
			//Add Convert
			Type  MyType = typeof(Convert);  
			// Convert, Math and Decimal use these flags: public members declared on the type
			// itself, static and instance alike. String and DateTime below leave out Static, so
			// only their instance methods are listed, including property getters such as
			// get_Length.
			MethodInfo[] MyArrayMethodInfo = MyType.GetMethods(BindingFlags.Public| BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.Instance);

			foreach (MethodInfo mi in MyArrayMethodInfo)
			{
				
				// Each overload gets its own node. For a method Foo(int a, string b) the text
				// grows from "MyObject = Convert.Foo(" through "Int32 a," and "String b,", and
				// once the last comma is cut it ends as "MyObject = Convert.Foo(Int32 a,String
				// b)".
				string myMethod = "MyObject = Convert." + mi.Name + "(";
				ParameterInfo [] parameters = mi.GetParameters();
				string parameter = string.Empty;
				foreach (ParameterInfo param in parameters)
				{
					parameter = param.ParameterType.Name + " " + param.Name;
					myMethod = myMethod +  parameter + ",";
				}
				// The cut happens only when something was appended; with no parameters the last
				// character is the open bracket, which must stay, giving "MyObject =
				// Convert.Foo()".
				if(parameters.Length > 0)
					myMethod = myMethod.Substring(0,myMethod.Length -1);
				myMethod = myMethod +  ")";

				// treeNode must already hold a child keyed "Convert". Nodes[key] gives null for a
				// missing key, and the Add then throws. The same holds for the Math, String,
				// Decimal and DateTime children below.
				treeNode.Nodes["Convert"].Nodes.Add(myMethod);
				

			}
			//Add Math
			MyType = null;
			MyArrayMethodInfo = null;
			MyType = typeof(Math);  
			MyArrayMethodInfo = MyType.GetMethods(BindingFlags.Public| BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.Instance);

			foreach (MethodInfo mi in MyArrayMethodInfo)
			{
				
				// Same text building as for Convert but with no assignment prefix, so a node reads
				// like "Math.Foo(Int32 a)".
				string myMethod = "Math." + mi.Name + "(";
				ParameterInfo [] parameters = mi.GetParameters();
				string parameter = string.Empty;
				foreach (ParameterInfo param in parameters)
				{
					parameter = param.ParameterType.Name + " " + param.Name;
					myMethod = myMethod +  parameter + ",";
				}
				if(parameters.Length > 0)
					myMethod = myMethod.Substring(0,myMethod.Length -1);
				myMethod = myMethod +  ")";

				treeNode.Nodes["Math"].Nodes.Add(myMethod);
				

			}
			
			//Add String
			MyType = typeof(string);  
			MyArrayMethodInfo = MyType.GetMethods(BindingFlags.Public| BindingFlags.DeclaredOnly | BindingFlags.Instance);

			foreach (MethodInfo mi in MyArrayMethodInfo)
			{
				
				string myMethod = "MyString." + mi.Name + "(";
				ParameterInfo [] parameters = mi.GetParameters();
				string parameter = string.Empty;
				foreach (ParameterInfo param in parameters)
				{
					parameter = param.ParameterType.Name + " " + param.Name;
					myMethod = myMethod +  parameter + ",";
				}
				if(parameters.Length > 0)
					myMethod = myMethod.Substring(0,myMethod.Length -1);
				myMethod = myMethod +  ")";

				treeNode.Nodes["String"].Nodes.Add(myMethod);
				

			}
			//Add Decimal
			MyType = null;
			MyArrayMethodInfo = null;
			MyType = typeof(decimal);  
			// Static stays in these flags, so Decimal's static members and its instance methods
			// both appear under the same "MyDecimal." prefix.
			MyArrayMethodInfo = MyType.GetMethods(BindingFlags.Public| BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.Instance);

			foreach (MethodInfo mi in MyArrayMethodInfo)
			{
				
				string myMethod = "MyDecimal." + mi.Name + "(";
				ParameterInfo [] parameters = mi.GetParameters();
				string parameter = string.Empty;
				foreach (ParameterInfo param in parameters)
				{
					parameter = param.ParameterType.Name + " " + param.Name;
					myMethod = myMethod +  parameter + ",";
				}
				if(parameters.Length > 0)
					myMethod = myMethod.Substring(0,myMethod.Length -1);
				myMethod = myMethod +  ")";

				treeNode.Nodes["Decimal"].Nodes.Add(myMethod);
				

			}

			//Add DateTime
			MyType = null;
			MyArrayMethodInfo = null;
			MyType = typeof(DateTime);  
			// Instance only, as for String; static DateTime members such as Parse are not listed.
			MyArrayMethodInfo = MyType.GetMethods(BindingFlags.Public| BindingFlags.DeclaredOnly | BindingFlags.Instance);

			foreach (MethodInfo mi in MyArrayMethodInfo)
			{
				
				string myMethod = "MyDateTime." + mi.Name + "(";
				ParameterInfo [] parameters = mi.GetParameters();
				string parameter = string.Empty;
				foreach (ParameterInfo param in parameters)
				{
					parameter = param.ParameterType.Name + " " + param.Name;
					myMethod = myMethod +  parameter + ",";
				}
				if(parameters.Length > 0)
					myMethod = myMethod.Substring(0,myMethod.Length -1);
				myMethod = myMethod +  ")";

				treeNode.Nodes["DateTime"].Nodes.Add(myMethod);
				

			}
		}

        /// <summary>
        /// Convert date into SQL Date
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static string ConvertToSQLDate(DateTime Date)
        {
            // Parts are not zero-padded: 5 March 2016 gives "2016-3-5". The time of day is
            // dropped.
            return Date.Year.ToString() + "-" + Date.Month.ToString() + "-" + Date.Day.ToString();
        }

        /// <summary>
        /// Remove single quotes
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string RemoveSingleQuotes(string str)
        {
            // Only quotes at the two ends are removed, however many there are; inner ones stay, so
            // "''a'b'" becomes "a'b". A null string throws.
            str = str.TrimStart(new char[] { Convert.ToChar("'") });
            str = str.TrimEnd(new char[] { Convert.ToChar("'") });
            return str;
        }

        /// <summary>
        /// Sort datatable 
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="sortColumn"></param>
        public static void SortDataTable(DataTable dataTable, string sortColumn)
        {
            // Clone copies columns and constraints but no rows; it holds the sorted copy while the
            // original is emptied.
            DataTable sortTableStructure = dataTable.Clone();

            int columnCount = dataTable.Columns.Count;

            // Select with no filter returns the current rows ordered by sortColumn, a sort string
            // such as "Name" or "Name DESC, Id". Rows marked deleted are not current, so they are
            // not returned and are gone after the sort.
            DataRow[] rows = dataTable.Select(null, sortColumn);

            for (int r = 0; r < rows.Length; r++)
            {
                // Values are copied out before Clear, since the rows in this array belong to the
                // table and leave it when it is cleared.
                object[] values = new object[columnCount];
                for (int c = 0; c < columnCount; c++)
                {
                    values[c] = rows[r][c];
                }

                DataRow sortRow = sortTableStructure.NewRow();
                sortRow.ItemArray = values;
                sortTableStructure.Rows.Add(sortRow);
            }

            // Rows are refilled into the same table object, so the caller's reference and its
            // columns stay valid. Each refilled row is added with RowState Added, so earlier
            // change tracking is lost.
            dataTable.Rows.Clear();

            for (int r = 0; r < sortTableStructure.Rows.Count; r++)
            {
                object[] values = new object[columnCount];
                for (int c = 0; c < columnCount; c++)
                {
                    values[c] = sortTableStructure.Rows[r][c];
                }
                DataRow sortRow = dataTable.NewRow();
                sortRow.ItemArray = values;

                dataTable.Rows.Add(sortRow);
            }
        }

        /// <summary>
        /// Sort datatable causes sorting switch for asc or desc
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="sortColumn"></param>
        /// <param name="asc"></param>
        public static void SortDataTable(DataTable dataTable, string sortColumn, bool asc)
        {
            // Same as the two-argument overload, except that asc false adds the selected rows to
            // the copy in reverse order.
            DataTable sortTableStructure = dataTable.Clone();

            int columnCount = dataTable.Columns.Count;

            DataRow[] rows = dataTable.Select(null, sortColumn);

            // asc only flips the order Select returned: with sortColumn "Amount DESC" and asc
            // false, the rows end up in ascending Amount.
            if (asc)
            {
                for (int r = 0; r < rows.Length; r++)
                {
                    object[] values = new object[columnCount];
                    for (int c = 0; c < columnCount; c++)
                    {
                        values[c] = rows[r][c];
                    }

                    DataRow sortRow = sortTableStructure.NewRow();
                    sortRow.ItemArray = values;
                    sortTableStructure.Rows.Add(sortRow);
                }
            }
            else
            {
                // Runs from rows.Length down to 1 and reads r-1, so for 3 rows it reads indexes 2,
                // 1, 0. An empty table skips the loop.
                for (int r = rows.Length; r > 0; r--)
                {
                    object[] values = new object[columnCount];
                    for (int c = 0; c < columnCount; c++)
                    {
                        values[c] = rows[r-1][c];
                    }

                    DataRow sortRow = sortTableStructure.NewRow();
                    sortRow.ItemArray = values;
                    sortTableStructure.Rows.Add(sortRow);
                }
            }

            dataTable.Rows.Clear();

            for (int r = 0; r < sortTableStructure.Rows.Count; r++)
            {
                object[] values = new object[columnCount];
                for (int c = 0; c < columnCount; c++)
                {
                    values[c] = sortTableStructure.Rows[r][c];
                }
                DataRow sortRow = dataTable.NewRow();
                sortRow.ItemArray = values;

                dataTable.Rows.Add(sortRow);
            }

        }
        /// <summary>
        /// Convert date into SQL Time without including milliseconds
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static string ConvertToSQLTime(DateTime Date)
        {
            // Hours use the 24-hour clock with no padding: 09:05:07.250 gives "9:5:7.000". The
            // milliseconds are always written as .000.
            return Date.Hour.ToString() + ":" + Date.Minute.ToString() + ":" + Date.Second.ToString() + ".000";
        }

        /// <summary>
        /// Replace quotes in string with two single quotes
        /// </summary>
        /// <param name="replaceString"></param>
        /// <returns></returns>
        public static string ReplaceQuoteInString(string replaceString)
        {
            // Doubles each single quote so the text can sit inside a SQL string literal: it's
            // becomes it''s.
            return replaceString.Replace("'", "''");
        }

        /// <summary>
        /// Fill datatable from ODBC connection
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="executeString"></param>
        /// <returns></returns>
        public static System.Data.DataTable FillTableFromODBC(string connectionString, string executeString)
        {
            // The adapter opens the closed connection for Fill and closes it again, and the
            // command waits up to 180 seconds. Only the first result table is returned; a query
            // that yields no result set leaves no table, so Tables[0] throws.
            OdbcConnection conn = new OdbcConnection(connectionString);
            OdbcCommand cmd = new OdbcCommand() { Connection = conn, CommandTimeout = 180 };
            OdbcDataAdapter adapter = new OdbcDataAdapter(cmd);
            adapter.SelectCommand.CommandText = executeString;
            DataSet dataSet = new DataSet();
            adapter.Fill(dataSet);
            // Column names are cleaned before the table is returned, so callers see "UnitPrice"
            // for a source column "Unit Price".
            ReplaceInvalidColumnName(dataSet);
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Cleans the column names of every table in the set, in place.
        /// </summary>
        public static void ReplaceInvalidColumnName(DataSet ds)
        {
            foreach (DataTable tbl in ds.Tables)
            {
                ReplaceInvalidColumnName(tbl);
            }
        }

        public static void ReplaceInvalidColumnName(DataTable table)
        {
            foreach (DataColumn col in table.Columns)
            {
                // Spaces are removed, then symbols become underscores: "Unit Price ($)" gives
                // "UnitPrice___". Two source names that clean to the same text, such as "A-B" and
                // "A_B", make the rename throw, because a table cannot hold two columns with one
                // name.
                col.ColumnName = RoutineHelper.ReplaceAllInvalidCSharpChars(col.ColumnName.Replace(" ", ""));
            }
        }


        /// <summary>
        /// Fill datatable from ODBC connection using specified row count
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="executeString"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public static DataTable FillTableFromODBC(string connectionString, string executeString, int rowCount)
        {

            OdbcConnection conn = new OdbcConnection(connectionString);
            OdbcCommand cmd = new OdbcCommand();
            cmd.CommandTimeout = 180;
            cmd.Connection = conn;
            OdbcDataAdapter adapter = new OdbcDataAdapter(cmd);
            adapter.SelectCommand.CommandText = executeString;
            DataSet dataSet = new DataSet();
            // A rowCount of 0 makes FillSchema read only the columns, with no rows. A positive
            // count reads at most that many rows from the start.
            if (rowCount == 0)
            {
                adapter.FillSchema(dataSet, SchemaType.Source, "Table");
            }
            else
            {
                // Both paths name the table "Table", and that table is the one returned below.
                adapter.Fill(dataSet, 0, rowCount, "Table");
            }
            conn.Close();

            ReplaceInvalidColumnName(dataSet);

            return dataSet.Tables[0];
        }

        /// <summary>
        /// Fill datatable from OLE DB connection using specified row count
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="executeString"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public static DataTable FillTableFromOLEDB(string connectionString, string executeString, int rowCount)
        {

            // Works like the ODBC overload with a row count, but through OLE DB: 0 gives columns
            // only, and a positive count caps the rows.
            OleDbConnection conn = new OleDbConnection(connectionString);
            OleDbCommand cmd = new OleDbCommand();
            cmd.CommandTimeout = 180;
            cmd.Connection = conn;
            OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
            adapter.SelectCommand.CommandText = executeString;
            DataSet dataSet = new DataSet();
            if (rowCount == 0)
            {
                adapter.FillSchema(dataSet, SchemaType.Source, "Table");
            }
            else
            {
                adapter.Fill(dataSet, 0, rowCount, "Table");
            }

            ReplaceInvalidColumnName(dataSet);

            return dataSet.Tables[0];
        }

        /// <summary>
        /// Fill datatable from OLE DB connection
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="executeString"></param>
        /// <returns></returns>
        public static DataTable FillTableFromOLEDB(string connectionString, string executeString)
        {
            OleDbConnection conn = new OleDbConnection(connectionString);
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            cmd.CommandTimeout = 180;
            // The nested initializer sets CommandText on the command passed to the constructor,
            // which is now the adapter's SelectCommand.
            OleDbDataAdapter adapter = new OleDbDataAdapter(cmd) { SelectCommand = { CommandText = executeString } };
            DataSet dataSet = new DataSet();
            adapter.Fill(dataSet);

            ReplaceInvalidColumnName(dataSet);

            return dataSet.Tables[0];
        }

        /// <summary>
        /// Replace all invalid characters in a string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReplaceAllInvalidFileChars(string str)
        {
            // Invalid characters are deleted, not replaced: "a/b:c" gives "abc" here, while
            // ReplaceInvalidCharacters gives "a_b_c". The set of characters comes from the running
            // platform.
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char invalidChar in invalidChars)
            {
                str = str.Replace(invalidChar.ToString(), "");
            }
            return str;
        }

        /// <summary>
        /// Replace all invalid characters in a string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReplaceAllInvalidCSharpChars(string str)
        {
            // Replaces 27 symbols with "_": "Qty.On-Hand" becomes "Qty_On_Hand". Spaces, square
            // brackets, tildes and leading digits are left as they are. ReplaceInvalidColumnName
            // removes spaces before calling this.
            str = str.Replace("+", "_");
            str = str.Replace("-", "_");
            str = str.Replace("!", "_");
            str = str.Replace("&", "_");
            str = str.Replace("*", "_");
            str = str.Replace(">", "_");
            str = str.Replace("<", "_");
            str = str.Replace("%", "_");
            str = str.Replace("^", "_");
            str = str.Replace("=", "_");
            str = str.Replace("|", "_");
            str = str.Replace("\\", "_");
            str = str.Replace("/", "_");
            str = str.Replace("?", "_");
            str = str.Replace("@", "_");
            str = str.Replace("#", "_");
            str = str.Replace("$", "_");
            str = str.Replace("(", "_");
            str = str.Replace(")", "_");
            str = str.Replace("{", "_");
            str = str.Replace("}", "_");
            str = str.Replace(";", "_");
            str = str.Replace(":", "_");
            str = str.Replace("\"", "_");
            str = str.Replace("'", "_");
            str = str.Replace(".", "_");
            str = str.Replace(",", "_");
            return str;
        }

        /// <summary>
        /// Fill datatable from XSD
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static DataTable FillTableFromXSD(string Path)
        {
            // ReadXmlSchema builds tables and columns but loads no rows, so the joined result has
            // the combined columns and no rows.
            DataSet ds = new DataSet();
            ds.ReadXmlSchema(Path);
            return JoinDataSet(ds);
        }

        /// <summary>
        /// Fill a datatable from an XML string
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static DataTable FillTableFromXML(string xml)
        {
            DataSet ds = new DataSet();
            // Without an inline schema, ReadXml infers tables from the elements. Repeated or
            // nested elements become separate tables, which JoinDataSet then flattens into one.
            ds.ReadXml(new System.IO.StringReader(xml));
            return JoinDataSet(ds);
        }

        /// <summary>
        /// Join tables in a dataset
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static DataTable JoinDataSet(DataSet ds)
        {
            // Only the name of this column is used, as the join key; each table below gets its own
            // column.
            DataColumn dcColumn = new DataColumn("SmartConnectKey");
            dcColumn.DataType = System.Type.GetType("System.String");

            //Create the smartConnect keys
            foreach (DataTable dataTable in ds.Tables)
            {
                // Every row of every table gets SmartConnectKey = "1", so joining on it pairs each
                // row of the running result with every row of the next table: 2 rows then 3 rows
                // give 6, and a table with no rows empties the result. The column stays in the
                // caller's DataSet afterwards. A table that already has a column of that name
                // makes Add throw.
                DataColumn dc = new DataColumn("SmartConnectKey");
                dc.DataType = System.Type.GetType("System.String");

                dataTable.Columns.Add(dc);

                foreach (DataRow dr in dataTable.Rows)
                {
                    dr["SmartConnectKey"] = "1";
                }
            }

            DataTable resultTable = new DataTable();
            // The first table is copied and each later table is copied before its join, because
            // Join removes columns from its second argument.
            DataTable newResultTable = ds.Tables[0].Copy();
            DataTable rightDataTable = new DataTable();
            ArrayList removePrimaryKeys = new ArrayList();

            //Get primary keys
            foreach (DataTable dataTable in ds.Tables) 
            {
                // Key column names of every table, the first included, are collected and later
                // dropped from the result wherever a column of that name remains.
                foreach (DataColumn dc in dataTable.PrimaryKey)
                {
                    //Get names of all primary keys to remove later
                    removePrimaryKeys.Add(dc.ColumnName);
                }

                // The first table is the starting left side, so it is not joined to itself.
                if (dataTable.TableName == ds.Tables[0].TableName)
                {
                    continue;
                }

                rightDataTable = dataTable.Copy();

                // Join drops from the right copy every column whose name the running result
                // already has, except the key. Where names are shared, the earlier table's value
                // is therefore kept.
                resultTable = RoutineHelper.Join(newResultTable, rightDataTable, dcColumn.ColumnName, dcColumn.ColumnName);

                newResultTable = null;

                newResultTable = resultTable;
            }

            //Remove primary keys
            for (int c = removePrimaryKeys.Count - 1; c >= 0; c--)
            {
                if (resultTable.Columns.Contains(removePrimaryKeys[c].ToString()))
                    resultTable.Columns.Remove(removePrimaryKeys[c].ToString());
            }

            //Remove the smartConnect key columns
            for (int c = resultTable.Columns.Count - 1; c >= 0; c--)
            {
                // Matching with Contains instead of equality also removes the renamed copies. Join
                // keeps the right table's key and adds it as "<right table name>_SmartConnectKey",
                // so each join leaves one such column.
                if (resultTable.Columns[c].ColumnName.Contains("SmartConnectKey"))
                    resultTable.Columns.Remove(resultTable.Columns[c].ColumnName);
            }

            // A set with only one table never runs a join, so resultTable has no columns and a
            // copy of the first table is returned, without the key column added above.
            if (resultTable.Columns.Count > 0)
                return resultTable;
            else
            {
                resultTable = ds.Tables[0].Copy();
                resultTable.Columns.Remove("SmartConnectKey");
                return resultTable;
            }
        }


        /// <summary>
        /// Join tables in a dataset on the GL transaction type key
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static DataTable JoinDataSetNew(DataSet ds)
        {
            // Unlike JoinDataSet, rows are matched on equal GLTransactionType_Id values, which is
            // an inner join, so a row whose value has no match in the next table is dropped. Every
            // table, the first included, must have that column; otherwise the lookup gives null
            // and the join throws. The caller's tables are copied, not changed.
            DataTable newResultTable = ds.Tables[0].Copy();
            DataTable resultTable = new DataTable();
            ArrayList  removePrimaryKeys = new ArrayList();
            string columnName = "GLTransactionType_Id";

            //Get primary keys
            foreach (DataTable dataTable in ds.Tables) 
            {
                foreach (DataColumn dc in dataTable.PrimaryKey)
                {
                    //Get names of all primary keys to remove later
                    removePrimaryKeys.Add(dc.ColumnName);
                }

                if (dataTable.TableName == ds.Tables[0].TableName)
                {
                    continue;
                }

                DataTable rightDataTable = dataTable.Copy();

                // The keyColumnName overload is needed here. The plain overload would remove
                // GLTransactionType_Id from the right copy because the left side has it too, and
                // the relation lookup would then find no column.
                resultTable = RoutineHelper.Join(newResultTable, rightDataTable, columnName, columnName, columnName);

                newResultTable = null;

                newResultTable = resultTable;
            }

            //Remove primary keys
            for (int c = removePrimaryKeys.Count - 1; c >= 0; c--)
            {
                if (resultTable.Columns.Contains(removePrimaryKeys[c].ToString()))
                    resultTable.Columns.Remove(removePrimaryKeys[c].ToString());
            }

            //Remove the key columns
            for (int c = resultTable.Columns.Count - 1; c >= 0; c--)
            {
                // Removes GLTransactionType_Id and the "<table>_GLTransactionType_Id" copies added
                // by Join.
                if (resultTable.Columns[c].ColumnName.Contains(columnName))
                    resultTable.Columns.Remove(resultTable.Columns[c].ColumnName);
            }

            // With a single table no join runs, and the copy returned keeps its key and primary
            // key columns, since the removals above only acted on resultTable.
            if (resultTable.Columns.Count > 0)
                return resultTable;
            else
                return ds.Tables[0].Copy();
        }

        /// <summary>
        /// Join two datasets
        /// </summary>
        /// <param name="First"></param>
        /// <param name="Second"></param>
        /// <param name="FJC"></param>
        /// <param name="SJC"></param>
        /// <returns></returns>
        public static System.Data.DataTable Join(DataTable First, DataTable Second, DataColumn[] FJC, DataColumn[] SJC)
        {
            // Inner join of First and Second on the given columns, which are matched by name in
            // copies of the tables. The result has First's columns, then Second's. It has one row
            // for each pair of a First row and a Second row with equal join values, so First rows
            // with no match are left out.
            DataTable table = new DataTable("Join");

            //Remove columns that are not of interest e.g columns in both tables
            foreach (DataColumn dc in First.Columns)
            {
                // This changes the caller's Second: every column whose name is also in First is
                // removed from it, except SmartConnectKey. If an SJC column is among them, the
                // relation below gets a null column and throws; the overload with keyColumnName
                // keeps such a column.
                if (Second.Columns.Contains(dc.ColumnName))
                {
                    if (dc.ColumnName != "SmartConnectKey")
                    {
                        Second.Columns.Remove(dc.ColumnName);
                    }
                }
            }

            using (DataSet ds = new DataSet())
            {
                // Copies are added because a DataTable can belong to only one DataSet, and the
                // caller's tables may already be in one. The set is disposed at the end of the
                // using block.
                ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });

                DataColumn[] parentcolumns = new DataColumn[FJC.Length];
                for (int i = 0; i < parentcolumns.Length; i++)
                {
                    parentcolumns[i] = ds.Tables[0].Columns[FJC[i].ColumnName];
                }

                DataColumn[] childcolumns = new DataColumn[SJC.Length];
                for (int i = 0; i < childcolumns.Length; i++)
                {
                    childcolumns[i] = ds.Tables[1].Columns[SJC[i].ColumnName];
                }

                // With createConstraints false, no unique or foreign key constraint is added, so
                // duplicate join values in First and unmatched values in Second are allowed.
                // Parent and child columns must have the same data type or the relation throws.
                DataRelation relation = new DataRelation(string.Empty,
                    parentcolumns, childcolumns, false);
                ds.Relations.Add(relation);

                for (int i = 0; i < First.Columns.Count; i++)
                {
                    table.Columns.Add(First.Columns[i].ColumnName, First.Columns[i].DataType);
                }

                for (int i = 0; i < Second.Columns.Count; i++)
                {
                    // After the removal above, only SmartConnectKey can reach the else branch. It
                    // is added as Second's table name, "_", then the column name, for example
                    // "Items_SmartConnectKey".
                    if (!table.Columns.Contains(Second.Columns[i].ColumnName))
                        table.Columns.Add(Second.Columns[i].ColumnName, Second.Columns[i].DataType);
                    else
                        table.Columns.Add(Second.TableName + "_" + Second.Columns[i].ColumnName, Second.Columns[i].DataType);
                }

                // BeginLoadData turns off notifications, index upkeep and constraints until
                // EndLoadData, so the row loop runs without them.
                table.BeginLoadData();

                foreach (DataRow firstRow in ds.Tables[0].Rows)
                {
                    DataRow[] childRows = firstRow.GetChildRows(relation);
                    if (childRows != null && childRows.Length > 0)
                    {
                        object[] parentArray = firstRow.ItemArray;
                        foreach (DataRow secondRow in childRows)
                        {
                            object[] childArray = secondRow.ItemArray;
                            // Values are First's, then Second's, matching the column order built
                            // above; with 3 and 2 columns a joined row holds 5 values. The table
                            // has no primary key, so LoadDataRow with true always adds a new row,
                            // marked Unchanged.
                            object[] joinedRow = new object[parentArray.Length + childArray.Length];
                            Array.Copy(parentArray, 0, joinedRow, 0, parentArray.Length);
                            Array.Copy(childArray, 0, joinedRow, parentArray.Length, childArray.Length);
                            table.LoadDataRow(joinedRow, true);
                        }
                    }
                }
                table.EndLoadData();
            }
            return table;
        }

        /// <summary>
        /// Join two datasets
        /// </summary>
        /// <param name="First"></param>
        /// <param name="Second"></param>
        /// <param name="FJC"></param>
        /// <param name="SJC"></param>
        /// <returns></returns>
        public static System.Data.DataTable Join(DataTable First, DataTable Second, DataColumn[] FJC, DataColumn[] SJC, string keyColumnName)
        {
            // Same join as the overload above, but the column kept in Second when both tables have
            // it is keyColumnName instead of SmartConnectKey; in the result it is renamed
            // "<Second>_<keyColumnName>". Second is changed in the same way.
            DataTable table = new DataTable("Join");

            //Remove columns that are not of interest e.g columns in both tables
            foreach (DataColumn dc in First.Columns)
            {
                if (Second.Columns.Contains(dc.ColumnName))
                {
                    if (dc.ColumnName != keyColumnName)
                    {
                        Second.Columns.Remove(dc.ColumnName);
                    }
                }
            }

            using (DataSet ds = new DataSet())
            {
                ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });

                DataColumn[] parentcolumns = new DataColumn[FJC.Length];
                for (int i = 0; i < parentcolumns.Length; i++)
                {
                    parentcolumns[i] = ds.Tables[0].Columns[FJC[i].ColumnName];
                }

                DataColumn[] childcolumns = new DataColumn[SJC.Length];
                for (int i = 0; i < childcolumns.Length; i++)
                {
                    childcolumns[i] = ds.Tables[1].Columns[SJC[i].ColumnName];
                }

                DataRelation relation = new DataRelation(string.Empty,
                    parentcolumns, childcolumns, false);
                ds.Relations.Add(relation);

                for (int i = 0; i < First.Columns.Count; i++)
                {
                    table.Columns.Add(First.Columns[i].ColumnName, First.Columns[i].DataType);
                }

                for (int i = 0; i < Second.Columns.Count; i++)
                {
                    if (!table.Columns.Contains(Second.Columns[i].ColumnName))
                        table.Columns.Add(Second.Columns[i].ColumnName, Second.Columns[i].DataType);
                    else
                        table.Columns.Add(Second.TableName + "_" + Second.Columns[i].ColumnName, Second.Columns[i].DataType);
                }

                table.BeginLoadData();

                foreach (DataRow firstRow in ds.Tables[0].Rows)
                {
                    DataRow[] childRows = firstRow.GetChildRows(relation);
                    if (childRows != null && childRows.Length > 0)
                    {
                        object[] parentArray = firstRow.ItemArray;
                        foreach (DataRow secondRow in childRows)
                        {
                            object[] childArray = secondRow.ItemArray;
                            object[] joinedRow = new object[parentArray.Length + childArray.Length];
                            Array.Copy(parentArray, 0, joinedRow, 0, parentArray.Length);
                            Array.Copy(childArray, 0, joinedRow, parentArray.Length, childArray.Length);
                            table.LoadDataRow(joinedRow, true);
                        }
                    }
                }
                table.EndLoadData();
            }
            return table;
        }

        /// <summary>
        /// Join two datasets
        /// </summary>
        /// <param name="First"></param>
        /// <param name="Second"></param>
        /// <param name="FJC"></param>
        /// <param name="SJC"></param>
        /// <returns></returns>
        public static System.Data.DataTable Join(DataTable First, DataTable Second, DataColumn FJC, DataColumn SJC)
        {
            // Wraps single columns in arrays. Only their names are used, so the columns may come
            // from other tables that have the same names.
            return Join(First, Second, new DataColumn[] { FJC }, new DataColumn[] { SJC });
        }

        /// <summary>
        /// Join two datasets
        /// </summary>
        /// <param name="First"></param>
        /// <param name="Second"></param>
        /// <param name="FJC"></param>
        /// <param name="SJC"></param>
        /// <returns></returns>
        public static System.Data.DataTable Join(DataTable First, DataTable Second, string FJC, string SJC)
        {
            // FJC is looked up in First and SJC in Second; only the column names are used later. A
            // name not found in its table gives null and the call fails.
            return Join(First, Second,
                new DataColumn[] { First.Columns[FJC] }, new DataColumn[] { Second.Columns[SJC] });
        }

        /// <summary>
        /// Join two datasets
        /// </summary>
        /// <param name="First"></param>
        /// <param name="Second"></param>
        /// <param name="FJC"></param>
        /// <param name="SJC"></param>
        /// <returns></returns>
        public static DataTable Join(System.Data.DataTable First, System.Data.DataTable Second, string FJC, string SJC, string keyColumnName)
        {
            // As above, FJC is looked up in First and SJC in Second.
            return Join(First, Second, new DataColumn[] { First.Columns[FJC] }, new DataColumn[] { Second.Columns[SJC] }, keyColumnName);
        }

        /// <summary>
        /// Centre Windows form on screen  
        /// </summary>
        /// <param name="form"></param>
        public static void CentreWindowsForm(Form form)
        {
            // For a rectangle, Screen.GetBounds returns the bounds of the screen that holds the
            // largest part of it, so with several monitors the form stays on that screen.
            Rectangle screenDimensions = Screen.GetBounds(form.Bounds);

            // The offset uses the client size, not the outer size, from the screen's own origin.
            // Integer division drops the halves, so an 801-wide form on a 1920-wide screen at x 0
            // gets x = 960 - 400 = 560.
            form.Location = new Point(screenDimensions.X + screenDimensions.Width / 2 - form.ClientSize.Width / 2,
                screenDimensions.Y + screenDimensions.Height / 2 - form.ClientSize.Height / 2);
        }

        /// <summary>
        /// Get script functions using reflection 
        /// </summary>
        /// <param name="functionObject"></param>
        /// <returns></returns>
        public static List<TreeNode> GetPredefinedScriptFunctions(object functionObject)
        {
            // One node per public static method of the object's runtime type. Static methods of
            // base types are left out because the flags lack FlattenHierarchy.
            List<TreeNode> predefinedScriptFunctions = new List<TreeNode>();

            try
            {
                // A null object throws here, and the empty list is returned.
                Type t = functionObject.GetType();
                MethodInfo[] mi = t.GetMethods(BindingFlags.Public | BindingFlags.Static);

                foreach (MethodInfo methodInfo in mi)
                {
                    TreeNode functionNode = new TreeNode("fn." + methodInfo.Name);
                    string tooltip = string.Empty;

                    // The method's first custom attribute must have a public field named
                    // Description. A method with no attributes, or an attribute without that
                    // field, throws, and the catch then returns only the nodes built before it in
                    // the order GetMethods gave.
                    object customAttributes = methodInfo.GetCustomAttributes(false)[0];

                    // For Add(int a, int b) returning int, the tooltip reads "Description :
                    // <text>", then "Parameters : ", then "    Int32 a" and "    Int32 b" each on
                    // its own line, then "Returns : Int32".
                    tooltip += "Description : " + (string)customAttributes.GetType().InvokeMember("Description", BindingFlags.GetField, null, customAttributes, null) + System.Environment.NewLine;
                    tooltip += "Parameters : ";

                    foreach (ParameterInfo parameter in methodInfo.GetParameters())
                    {
                        tooltip += System.Environment.NewLine + "    " + parameter.ParameterType.Name + " " + parameter.Name;
                    }
                    tooltip += System.Environment.NewLine;
                    tooltip += "Returns : " + methodInfo.ReturnType.Name;
                    functionNode.ToolTipText = tooltip;

                    predefinedScriptFunctions.Add(functionNode);
                }
                t = null;
                mi = null;
            }
            catch (Exception )
            {

            }

            return predefinedScriptFunctions;
        }

        /// <summary>
        /// Get instance of the method using reflection 
        /// </summary>
        /// <param name="classInstance"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public static MethodInfo GetMethodInfo(object classInstance, string methodName)
        {
            try
            {
                Type t = classInstance.GetType();
                // GetMethod by name finds only public methods. It gives null when none matches and
                // throws for an overloaded name, which the catch also turns into null, as it does
                // for a null classInstance.
                MethodInfo methodInfo = t.GetMethod(methodName);
                t = null;

                return methodInfo;
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// ReplaceInvalidCharacters
        /// </summary>
        /// <param name="replaceString"></param>
        /// <returns></returns>
        public static string ReplaceInvalidCharacters(string replaceString)
        {
            // Replaces nine characters with "_", so the length stays the same: "Batch 1/2: A"
            // gives "Batch 1_2_ A". Null input throws.
            return replaceString.Replace("/", "_").Replace("\\", "_").Replace("*", "_").Replace(":", "_").Replace("?", "_").Replace("|", "_").Replace(">", "_").Replace("<", "_").Replace("\"", "_");
        }

        /// <summary>
        /// Excel Type
        /// </summary>
        public enum ExcelType
        {
            /// <summary>
            /// Declared order gives Excel2010 = 0, Excel2007 = 1 and Excel2003 = 2, so any stored
            /// number depends on this order.
            /// </summary>
            Excel2010,
            Excel2007,
            Excel2003
        };
    }
}
