using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Extension methods to convert a DataTable into other formats.
    /// </summary>
    public static class RoutineHelper
    {
        public enum ExcelType
        {
            Excel2010,
            Excel2007,
            Excel2003             
        }
        /// <summary>
        /// Indent an xml string.
        /// </summary>
        /// <param name="xml">The xml to indent.</param>
        /// <returns>An indented xml string.</returns>
        public static string IndentXMLString(string xml)
        {
            // The result is an empty string on any parse or write failure, so callers cannot tell
            // invalid XML from an empty document.
            string outXml = string.Empty;
            MemoryStream ms = new MemoryStream();

            // Create an XML stream.
            XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.Unicode);
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(xml);
                xtw.Formatting = Formatting.Indented;

                doc.WriteContentTo(xtw);
                xtw.Flush();
                // Rewind before reading, otherwise ReadToEnd starts at the end of the written data
                // and returns nothing.
                ms.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(ms);

                // The formatted XML is now in the string.     
                return sr.ReadToEnd();
            }
            catch (System.Exception)
            {
                // Could not indent the string, so return an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Use Reflection to create a hierarchical structure that represents
        /// all of the native scripting functions.
        /// </summary>
        /// <param name="treeNode">The treeview that will contain the script functions.</param>
        public static void ShowMethods(TreeNode treeNode)
        {
            // DeclaredOnly keeps inherited Object members such as ToString and GetHashCode out of
            // the list; overloads each appear as a separate entry.
            foreach (var method in typeof(Convert).GetMethods(
                BindingFlags.DeclaredOnly |
                BindingFlags.Instance |
                BindingFlags.Static |
                BindingFlags.Public))
            {
                // Each entry reads like a call, e.g. "MyObject = Convert.ToInt32(String value)"
                // for a one-parameter overload.
                string result = "MyObject = Convert." + method.Name + "(";

                ParameterInfo[] methodPars = method.GetParameters();
                string paramString = string.Empty;
                foreach (ParameterInfo param in methodPars)
                {
                    // This holds only the current parameter; the running text accumulates in
                    // result.
                    paramString = param.ParameterType.Name + " " + param.Name;
                    result = result + paramString + ",";
                }

                // Strip off the trailing comma.
                if (methodPars.Length > 0)
                {
                    // Drops the single trailing comma; a method with no parameters has none, so it
                    // gives "Name()".
                    result = result.Substring(0, result.Length - 1);
                }
                result = result + ")";

                // The node keys "Convert", "Math", "String", "Decimal" and "DateTime" must already
                // exist under treeNode, or the indexer yields null and Add throws.
                treeNode.Nodes["Convert"].Nodes.Add(result);
            }

            foreach (var method in typeof(System.Math).GetMethods(
                BindingFlags.DeclaredOnly |
                BindingFlags.Instance |
                BindingFlags.Static |
                BindingFlags.Public))
            {
                string result = "Math." + method.Name + "(";

                ParameterInfo[] methodPars = method.GetParameters();
                string paramString = string.Empty;
                foreach (ParameterInfo param in methodPars)
                {
                    paramString = param.ParameterType.Name + " " + param.Name;
                    result = result + paramString + ",";
                }

                // Strip off the trailing comma.
                if (methodPars.Length > 0)
                {
                    result = result.Substring(0, result.Length - 1);
                }
                result = result + ")";

                treeNode.Nodes["Math"].Nodes.Add(result);
            }

            // Only instance members for string and DateTime, so static helpers such as
            // String.Format or DateTime.Parse are not listed.
            foreach (var method in typeof(string).GetMethods(
                BindingFlags.DeclaredOnly |
                BindingFlags.Instance |
                BindingFlags.Public))
            {
                string result = "MyString." + method.Name + "(";

                ParameterInfo[] methodPars = method.GetParameters();
                string paramString = string.Empty;
                foreach (ParameterInfo param in methodPars)
                {
                    paramString = param.ParameterType.Name + " " + param.Name;
                    result = result + paramString + ",";
                }

                // Strip off the trailing comma.
                if (methodPars.Length > 0)
                {
                    result = result.Substring(0, result.Length - 1);
                }
                result = result + ")";

                treeNode.Nodes["String"].Nodes.Add(result);
            }

            foreach (var method in typeof(decimal).GetMethods(
                BindingFlags.DeclaredOnly |
                BindingFlags.Instance |
                BindingFlags.Static |
                BindingFlags.Public))
            {
                string result = "MyDecimal." + method.Name + "(";

                ParameterInfo[] methodPars = method.GetParameters();
                string paramString = string.Empty;
                foreach (ParameterInfo param in methodPars)
                {
                    paramString = param.ParameterType.Name + " " + param.Name;
                    result = result + paramString + ",";
                }

                // Strip off the trailing comma.
                if (methodPars.Length > 0)
                {
                    result = result.Substring(0, result.Length - 1);
                }
                result = result + ")";

                treeNode.Nodes["Decimal"].Nodes.Add(result);
            }

            foreach (var method in typeof(DateTime).GetMethods(
                BindingFlags.DeclaredOnly |
                BindingFlags.Instance |
                BindingFlags.Public))
            {
                string result = "MyDateTime." + method.Name + "(";

                ParameterInfo[] methodPars = method.GetParameters();
                string paramString = string.Empty;
                foreach (ParameterInfo param in methodPars)
                {
                    paramString = param.ParameterType.Name + " " + param.Name;
                    result = result + paramString + ",";
                }

                // Strip off the trailing comma.
                if (methodPars.Length > 0)
                {
                    result = result.Substring(0, result.Length - 1);
                }
                result = result + ")";

                treeNode.Nodes["DateTime"].Nodes.Add(result);
            }
        }

        /// <summary>
        /// Convert a date into a SQL DateTime String that the Application engine
        /// will accept.
        /// </summary>
        /// <param name="Date">DateTime that will be translated into a SQL DateTime literal.</param>
        /// <returns>A date literal that can be used in SQL.</returns>
        public static string ConvertToSQLDate(DateTime Date)
        {
            // Parts are not zero-padded: 5 March 2024 gives "2024-3-5", not "2024-03-05".
            return Date.Year.ToString() + "-" +
            Date.Month.ToString() + "-" +
            Date.Day.ToString();
        }

        /// <summary>
        /// Remove the single quotes from the passed in string.
        /// </summary>
        /// <param name="str">String to remove single quotes from.</param>
        /// <returns>The string without the single quotes.</returns>
        public static string RemoveSingleQuotes(string str)
        {
            // Every leading and trailing quote goes, not just one pair: "''abc''" becomes "abc".
            // Inner quotes remain.
            str = str.TrimStart(System.Convert.ToChar("'"));
            str = str.TrimEnd(System.Convert.ToChar("'"));
            return str;
        }

        /// <summary>
        /// Sort a data table using any column.
        /// </summary>
        public static void SortDataTable(DataTable dataTable, string sortColumn)
        {
            // The sort goes through a schema copy, then the original is cleared and refilled, so
            // the caller's table object keeps its identity with rows in sorted order.
            System.Data.DataTable tempTable = dataTable.Clone();
            int ColCount = dataTable.Columns.Count;
            // Select copies out row references; the values are read into arrays before Rows.Clear
            // detaches those rows. Rows marked deleted are not selected.
            DataRow[] OrderedRows = dataTable.Select(null, sortColumn);
            int RowCount = OrderedRows.Length;

            for (int CurrentRow = 0; CurrentRow < RowCount; CurrentRow++)
            {
                object[] RowArray = new object[ColCount];

                for (int Col = 0; Col < ColCount; Col++)
                {
                    // Values are copied by position, which works because Clone gives tempTable the
                    // same column order.
                    RowArray[Col] = OrderedRows[CurrentRow][Col];
                }
                DataRow dataRow = tempTable.NewRow();
                dataRow.ItemArray = RowArray;
                tempTable.Rows.Add(dataRow);
            }

            // Clearing and re-adding makes every row Added, so earlier row states and original
            // versions are lost.
            dataTable.Rows.Clear();
            for (int row = 0; row < tempTable.Rows.Count; row++)
            {
                object[] RowArray = new object[ColCount];

                for (int Col = 0; Col < ColCount; Col++)
                {
                    RowArray[Col] = tempTable.Rows[row][Col];
                }
                DataRow dataRow = dataTable.NewRow();
                dataRow.ItemArray = RowArray;
                dataTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// Sort a data table using any column.
        /// </summary>
        public static void SortDataTable(DataTable dataTable, string sortColumn, bool asc)
        {
            System.Data.DataTable tempTable = dataTable.Clone();
            int ColCount = dataTable.Columns.Count;
            // The ascending order from Select is reused in both directions; descending just walks
            // it from the end. Rows marked deleted are not selected.
            DataRow[] OrderedRows = dataTable.Select(null, sortColumn);
            int RowCount = OrderedRows.Length;

            if(asc)
            {
                for (int CurrentRow = 0; CurrentRow < RowCount; CurrentRow++)
                {
                    object[] RowArray = new object[ColCount];

                    for (int Col = 0; Col < ColCount; Col++)
                    {
                        RowArray[Col] = OrderedRows[CurrentRow][Col];
                    }
                    DataRow dataRow = tempTable.NewRow();
                    dataRow.ItemArray = RowArray;
                    tempTable.Rows.Add(dataRow);
                }
            }
            else
            {
                // Runs from RowCount down to 1, hence the index CurrentRow-1; with no rows the
                // loop does not run.
                for(int CurrentRow = RowCount; CurrentRow > 0; CurrentRow--)
                {
                    object[] RowArray = new object[ColCount];

                    for (int Col = 0; Col < ColCount; Col++)
                    {
                        RowArray[Col] = OrderedRows[CurrentRow-1][Col];
                    }
                    DataRow dataRow = tempTable.NewRow();
                    dataRow.ItemArray = RowArray;
                    tempTable.Rows.Add(dataRow);
                }                
            }

            dataTable.Rows.Clear();
            for (int row = 0; row < tempTable.Rows.Count; row++)
            {
                object[] RowArray = new object[ColCount];

                for (int Col = 0; Col < ColCount; Col++)
                {
                    RowArray[Col] = tempTable.Rows[row][Col];
                }
                DataRow dataRow = dataTable.NewRow();
                dataRow.ItemArray = RowArray;
                dataTable.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// Convert a date into a SQL DateTime String that the Application engine
        /// will accept.
        /// </summary>
        /// <param name="Date">DateTime that will be translated into a SQL DateTime literal.</param>
        /// <returns>A date literal that can be used in SQL.</returns>
        public static string ConvertToSQLTime(DateTime Date)
        {
            // Not zero-padded and always ending ".000": 09:05:07 gives "9:5:7.000". Milliseconds
            // are dropped.
            return Date.Hour.ToString() + ":" +
            Date.Minute.ToString() + ":" +
            Date.Second.ToString() + ".000";
        }

        /// <summary>
        /// Replace a single quote in a string with 2 single quotes.
        /// This is used by various helper methods when they are 
        /// reformatting an input string.
        /// </summary>
        /// <param name="replaceString">The string that will have any single quotes replaced, this will return
        /// the same string unless it contains single quotation marks.</param>
        /// <returns>The string with any single quotes replaced.</returns>
        public static string ReplaceQuoteInString(string replaceString)
        {
            // Doubling a single quote is the SQL escape inside a quoted literal: O'Brien becomes
            // O''Brien.
            return replaceString.Replace("\'", "\'\'");
        }

        /// <summary>
        /// Execute a query and return the requested table. This assumes that connection and commands
        /// have already been set up and defined.
        /// </summary>
        /// <param name="connectionString">Connection string to connect to database.</param>
        /// <param name="executeString">The command that will be executed in the database.</param>
        /// <returns>A filled DataTable.</returns>
        public static DataTable FillTableFromODBC(string connectionString, string executeString)
        {
            // The adapter opens and closes the connection itself during Fill, so no explicit Open
            // is needed.
            OdbcConnection Conn = new OdbcConnection(connectionString);

            OdbcCommand Cmd = new OdbcCommand();
            Cmd.Connection = Conn;
            // 180 seconds, above the provider's default command timeout, to allow long-running
            // queries.
            Cmd.CommandTimeout = 180;

            OdbcDataAdapter Adapter = new OdbcDataAdapter(Cmd);
            Adapter.SelectCommand.CommandText = executeString;

            DataSet ds = new DataSet();

            Adapter.Fill(ds);
            ReplaceInvalidColumnName(ds);

            // Only the first result set is returned, even if the command yields several.
            return ds.Tables[0];
        }

        /// <summary>
        /// Column names are rewritten in place on every table of the set.
        /// </summary>
        public static void ReplaceInvalidColumnName(DataSet ds)
        {
            foreach (DataTable table in ds.Tables)
            {
                ReplaceInvalidColumnName(table);
            }
        }

        public static void ReplaceInvalidColumnName(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                // Spaces are removed, not replaced: "Doc Number" becomes "DocNumber", while
                // "Doc-Number" becomes "Doc_Number".
                column.ColumnName = ReplaceAllInvalidCSharpChars(column.ColumnName.Replace(" ", ""));
            }
        }

        /// <summary>
        /// Execute a query and return the requested table. This assumes that connection and commands
        /// have already been set up and defined.
        /// </summary>
        /// <param name="connectionString">Connection string to connect to database.</param>
        /// <param name="executeString">The command that will be executed in the database.</param>
        /// <param name="rowCount">The amount of rows to return in the DataTable.</param>
        /// <returns>A filled DataTable.</returns>
        public static DataTable FillTableFromODBC(string connectionString, string executeString, int rowCount)
        {
            OdbcConnection Conn = new OdbcConnection(connectionString);

            OdbcCommand Cmd = new OdbcCommand();
            Cmd.CommandTimeout = 180;
            Cmd.Connection = Conn;

            OdbcDataAdapter Adapter = new OdbcDataAdapter(Cmd);
            Adapter.SelectCommand.CommandText = executeString;

            DataSet tempDataSet = new DataSet();

            // A rowCount of zero loads only the schema, giving an empty table whose columns still
            // describe the query.
            if (rowCount == 0)
            {
                Adapter.FillSchema(tempDataSet, SchemaType.Source, "Table");
            }
            else
            {
                // Fills at most rowCount rows starting at record 0, which limits the rows kept,
                // not the rows the query runs over.
                Adapter.Fill(tempDataSet, 0, rowCount, "Table");
            }

            Conn.Close();
            ReplaceInvalidColumnName(tempDataSet);
            return tempDataSet.Tables[0];
        }

        public static DataTable FillTableFromOLEDB(string connectionString, string executeString, int rowCount)
        {
            OleDbConnection Conn = new OleDbConnection(connectionString);

            OleDbCommand Cmd = new OleDbCommand();
            Cmd.CommandTimeout = 180;
            Cmd.Connection = Conn;

            OleDbDataAdapter Adapter = new OleDbDataAdapter(Cmd);
            Adapter.SelectCommand.CommandText = executeString;

            DataSet tempDataSet = new DataSet();

            if (rowCount == 0)
            {
                Adapter.FillSchema(tempDataSet, SchemaType.Source, "Table");
            }
            else
            {
                Adapter.Fill(tempDataSet, 0, rowCount, "Table");
            }

            ReplaceInvalidColumnName(tempDataSet);
            return tempDataSet.Tables[0];
        }

        public static DataTable FillTableFromOLEDB(string connectionString, string executeString)
        {
            OleDbConnection Conn = new OleDbConnection(connectionString);
            
            OleDbCommand Cmd = new OleDbCommand();
            Cmd.Connection = Conn;
            Cmd.CommandTimeout = 180;
            
            OleDbDataAdapter Adapter = new OleDbDataAdapter(Cmd);
            Adapter.SelectCommand.CommandText = executeString;
            
            DataSet ds = new DataSet();
            
            Adapter.Fill(ds);            
            ReplaceInvalidColumnName(ds);
            
            return ds.Tables[0];
        }

        /// <summary>
        /// Remove characters that will make the path invalid.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReplaceAllInvalidFileChars(string str)
        {
            // Removes, rather than replaces, every character the platform rejects in a file name,
            // including path separators.
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                str = str.Replace(c.ToString(), "");
            }

            return str;
        }

        /// <summary>
        /// Each listed punctuation mark becomes an underscore, so distinct names may collide: "A-B"
        /// and "A+B" both give "A_B".
        /// </summary>
        public static string ReplaceAllInvalidCSharpChars(string str)
        {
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
        /// Given a set of data relations, join the two tables involved and return the
        /// result.  At the moment this is designed to work with DataTableCollection,
        /// so it will work with tables of more than 2 tables.  For this reason the
        /// output is designed to work in the following way, less stress on memory.
        /// 
        ///               DataTable output = SQLHelper.FillTable();           // 16 seconds
        ///               DataTable output2 = SQLHelper.FillTable2();         // 16 seconds
        ///               output = DataSetHelper.Join(output, output2);       // 50 seconds
        /// 
        /// As opposed to calling this function:
        /// 
        ///               DataSet ds = new DataSet();
        ///               ds.Tables.Add(SQLHelper.FillTable());               
        ///               ds.Tables.Add(SQLHelper.FillTable2());
        ///               DataTable output = JoinDataSet(ds);                 // crash
        /// 
        /// </summary>
        /// <param name="ds">The dataset to be joined.</param>
        /// <returns>The final joined data table.</returns>
        public static DataTable JoinDataSet(DataSet ds)
        {
            // Add a dummy column to the tables that will be used for the join.
            DataColumn smartPostJoinKey = new DataColumn("SmartConnectKey");
            // Each table gets its own column below; this instance only supplies the key column
            // name to Join.
            smartPostJoinKey.DataType = Type.GetType("System.String");

            foreach (DataTable computeTable in ds.Tables)
            {
                // Every row gets the same key value "1", so each join pairs every row with every
                // row, a cross product whose size is the product of the row counts.
                DataColumn dummyColumn = new DataColumn("SmartConnectKey");
                dummyColumn.DataType = Type.GetType("System.String");
                // This adds columns to the caller's tables; the dataset passed in is changed, not
                // just read.
                computeTable.Columns.Add(dummyColumn);
                foreach (DataRow row in computeTable.Rows)
                {
                    row["SmartConnectKey"] = "1";
                }
            }

            // Get the first table in the dataset
            DataTable result = ds.Tables[0].Copy();
            // If the set has only one table, no join runs and tempTable stays empty with no
            // columns, so the fallback below returns a copy of the first table without the
            // dummy column.
            DataTable tempTable = new DataTable();

            // Hang on to the key columns so they can be removed later if need be.
            ArrayList keyColumns = new ArrayList();

            // For all the other tables in the dataset.
            foreach (DataTable dt in ds.Tables)
            {
                // Add the primary key columns of each table, so that they
                // can be removed later also.
                foreach (DataColumn dc in dt.PrimaryKey)
                {
                    keyColumns.Add(dc.ColumnName);
                }

                // Tables are told apart by name, so a second table that shares the first table's
                // name is skipped.
                if (dt.TableName != ds.Tables[0].TableName)
                {
                    // If this table isn't the first table copy it.
                    DataTable copyTable = dt.Copy();

                    // Join them together.
                    tempTable = Join(result, copyTable, smartPostJoinKey.ColumnName, smartPostJoinKey.ColumnName);
                    
                    // Set result to null then point it to th new table.
                    result = null;
                    result = tempTable;
                }
            }

            // Remove the primary key columns from the final result.
            for (int i = keyColumns.Count - 1; i >= 0; i--)
            {
                // Key columns come from every table's PrimaryKey, collected before the joins.
                if (tempTable.Columns.Contains(keyColumns[i].ToString()))
                {
                    tempTable.Columns.Remove(keyColumns[i].ToString());
                }
            }

            // Remove the dummy column from the final result.
            for (int i = tempTable.Columns.Count - 1; i >= 0; i--)
            {
                // Contains, not equals, also catches renamed copies such as
                // "Table2_SmartConnectKey".
                if (tempTable.Columns[i].ColumnName.Contains("SmartConnectKey"))
                {
                    tempTable.Columns.Remove(tempTable.Columns[i].ColumnName);
                }
            }

            // If the result has any columns remaining then return it,
            // otherwise return the first column in the set.
            if (tempTable.Columns.Count > 0)
            {
                return tempTable;
            }
            else
            {
                tempTable = ds.Tables[0].Copy();
                tempTable.Columns.Remove(smartPostJoinKey.ColumnName);
                return tempTable;
            }
        }

        /// <summary>
        /// Given a dataset of tables and relations, join all tables based on the relations.
        /// </summary>
        /// <param name="ds">The dataset to be joined.</param>
        /// <returns>The final joined data table.</returns>
        public static DataTable JoinDataSetNew(DataSet ds)
        {
            // Get the first table in the dataset
            DataTable result = ds.Tables[0].Copy();
            DataTable tempTable = new DataTable();

            // Hang on to the key columns so they can be removed later if need be.
            ArrayList keyColumns = new ArrayList();

            // Tables are joined on this column, which every table must have with this exact name.
            string sGLTransactionTypeId = "GLTransactionType_Id";

            // For all the other tables in the dataset.
            foreach (DataTable dt in ds.Tables)
            {
                // Add the primary key columns of each table, so that they
                // can be removed later also.
                foreach (DataColumn dc in dt.PrimaryKey)
                {
                    keyColumns.Add(dc.ColumnName);
                }

                if (dt.TableName != ds.Tables[0].TableName)
                {
                    // If this table isn't the first table copy it.
                    DataTable copyTable = dt.Copy();

                    // Join them together.
                    tempTable = Join(result, copyTable, sGLTransactionTypeId, sGLTransactionTypeId, sGLTransactionTypeId);

                    // Set result to null then point it to th new table.
                    result = null;
                    result = tempTable;
                }
            }

            // Remove the primary key columns from the final result.
            for (int i = keyColumns.Count - 1; i >= 0; i--)
            {
                if (tempTable.Columns.Contains(keyColumns[i].ToString()))
                {
                    tempTable.Columns.Remove(keyColumns[i].ToString());
                }
            }

            // Remove the dummy column from the final result.
            for (int i = tempTable.Columns.Count - 1; i >= 0; i--)
            {
                // Drops every column whose name contains the join key, including the first table's
                // own copy.
                if (tempTable.Columns[i].ColumnName.Contains(sGLTransactionTypeId))
                {
                    tempTable.Columns.Remove(tempTable.Columns[i].ColumnName);
                }
            }

            // If the result has any columns remaining then return it,
            // otherwise return the first column in the set.
            if (tempTable.Columns.Count > 0)
            {
                return tempTable;
            }
            else
            {
                return ds.Tables[0].Copy();
            }
        }

        /// <summary>
        /// Join two data tables.
        /// </summary>
        /// <param name="First">The first data table.</param>
        /// <param name="Second">The second data table.</param>
        /// <param name="FJC">First data column to use for join.</param>
        /// <param name="SJC">Second data column to use for join.</param>
        /// <returns>The final result, joined</returns>
        public static DataTable Join(DataTable First, DataTable Second, DataColumn[] FJC, DataColumn[] SJC)
        {
            // Make something to store the result in.
            DataTable table = new DataTable("Join");

            // If the tables have duplicate column names then 
            // they will cause an exception.
            foreach (DataColumn dc in First.Columns)
            {
                // Same-named columns are removed from Second itself, not a copy, so the caller's
                // table loses them. Only the join key column is kept.
                if ((Second.Columns.Contains(dc.ColumnName))
                    && (dc.ColumnName != "SmartConnectKey"))
                {
                    Second.Columns.Remove(dc.ColumnName);
                }
            }

            using (DataSet ds = new DataSet())
            {
                // Add both tables and a relationship between them.
                ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });

                DataColumn[] parentcolumns = new DataColumn[FJC.Length];
                for (int index = 0; index < parentcolumns.Length; index++)
                {
                    parentcolumns[index] = ds.Tables[0].Columns[FJC[index].ColumnName];
                }

                DataColumn[] childcolumns = new DataColumn[SJC.Length];
                for (int index = 0; index < childcolumns.Length; index++)
                {
                    childcolumns[index] = ds.Tables[1].Columns[SJC[index].ColumnName];
                }

                // createConstraints is false, so no unique key is required on the parent columns
                // and duplicate key values are allowed.
                DataRelation relation = new DataRelation(String.Empty, parentcolumns, childcolumns, false);
                ds.Relations.Add(relation);

                // Create the columns.  It is very important to add the column types or the code will fail
                // if you don't.  This is *always* true.
                foreach (DataColumn dc in First.Columns)
                {
                    table.Columns.Add(dc.ColumnName, dc.DataType);
                }
                foreach (DataColumn dc in Second.Columns)
                {
                    if (!table.Columns.Contains(dc.ColumnName))
                    {
                        table.Columns.Add(dc.ColumnName, dc.DataType);
                    }
                    else
                    {
                        // Reached only for the join key column, since other duplicates were
                        // removed above; it gets a prefix such as "Table2_SmartConnectKey".
                        table.Columns.Add(Second.TableName + "_" + dc.ColumnName, dc.DataType);
                    }
                }

                // It is essential to call this or the application will take hours.
                table.BeginLoadData();

                // For every row in the first table, create a new row.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Get the children.
                    DataRow[] children = row.GetChildRows(relation);

                    // If there are children add a new row for each one.
                    if (children != null && children.Length > 0)
                    {
                        object[] parentvalues = row.ItemArray;

                        foreach (DataRow child in children)
                        {
                            object[] childvalues = child.ItemArray;
                            // Joined values are ordered first-table columns then second-table
                            // columns, matching the column order built above.
                            object[] joined = new object[parentvalues.Length + childvalues.Length];

                            Array.Copy(parentvalues, 0, joined, 0, parentvalues.Length);    // First row.
                            Array.Copy(childvalues, 0, joined, parentvalues.Length, childvalues.Length);    // Second row.

                            // Add the new row to the output.
                            table.LoadDataRow(joined, true);
                        }
                    }
                }

                // It is essential to call this or the application will take hours.
                table.EndLoadData();
            }

            // Return the result.
            return table;
        }

        /// <summary>
        /// Join two data tables.
        /// </summary>
        /// <param name="First">The first data table.</param>
        /// <param name="Second">The second data table.</param>
        /// <param name="FJC">First data column to use for join.</param>
        /// <param name="SJC">Second data column to use for join.</param>
        /// <returns>The final result, joined</returns>
        public static DataTable Join(DataTable First, DataTable Second, DataColumn[] FJC, DataColumn[] SJC, string keyColumnName)
        {
            // Make something to store the result in.
            DataTable table = new DataTable("Join");

            // If the tables have duplicate column names then 
            // they will cause an exception.
            foreach (DataColumn dc in First.Columns)
            {
                // keyColumnName takes the place of the fixed join key name of the four-argument
                // overload.
                if ((Second.Columns.Contains(dc.ColumnName))
                    && (dc.ColumnName != keyColumnName))
                {
                    Second.Columns.Remove(dc.ColumnName);
                }
            }

            using (DataSet ds = new DataSet())
            {
                // Add both tables and a relationship between them.
                ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });

                DataColumn[] parentcolumns = new DataColumn[FJC.Length];
                for (int index = 0; index < parentcolumns.Length; index++)
                {
                    parentcolumns[index] = ds.Tables[0].Columns[FJC[index].ColumnName];
                }

                DataColumn[] childcolumns = new DataColumn[SJC.Length];
                for (int index = 0; index < childcolumns.Length; index++)
                {
                    childcolumns[index] = ds.Tables[1].Columns[SJC[index].ColumnName];
                }

                DataRelation relation = new DataRelation(String.Empty, parentcolumns, childcolumns, false);
                ds.Relations.Add(relation);

                // Create the columns.  It is very important to add the column types or the code will fail
                // if you don't.  This is *always* true.
                foreach (DataColumn dc in First.Columns)
                {
                    table.Columns.Add(dc.ColumnName, dc.DataType);
                }
                foreach (DataColumn dc in Second.Columns)
                {
                    if (!table.Columns.Contains(dc.ColumnName))
                    {
                        table.Columns.Add(dc.ColumnName, dc.DataType);
                    }
                    else
                    {
                        table.Columns.Add(Second.TableName + "_" + dc.ColumnName, dc.DataType);
                    }
                }

                // It is essential to call this or the application will take hours.
                table.BeginLoadData();

                // For every row in the first table, create a new row.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Get the children.
                    DataRow[] children = row.GetChildRows(relation);

                    // If there are children add a new row for each one.
                    if (children != null && children.Length > 0)
                    {
                        object[] parentvalues = row.ItemArray;

                        foreach (DataRow child in children)
                        {
                            object[] childvalues = child.ItemArray;
                            object[] joined = new object[parentvalues.Length + childvalues.Length];

                            Array.Copy(parentvalues, 0, joined, 0, parentvalues.Length);    // First row.
                            Array.Copy(childvalues, 0, joined, parentvalues.Length, childvalues.Length);    // Second row.

                            // Add the new row to the output.
                            table.LoadDataRow(joined, true);
                        }
                    }
                }

                // It is essential to call this or the application will take hours.
                table.EndLoadData();
            }

            // Return the result.
            return table;
        }

        /// <summary>
        /// Join two data tables.
        /// </summary>
        /// <param name="First">The first data table.</param>
        /// <param name="Second">The second data table.</param>
        /// <param name="FJC">First data column to use for join.</param>
        /// <param name="SJC">Second data column to use for join.</param>
        /// <returns>The final result, joined</returns>
        public static DataTable Join(DataTable First, DataTable Second, DataColumn FJC, DataColumn SJC)
        {
            return Join(First, Second, new DataColumn[] { FJC }, new DataColumn[] { SJC });
        }

        public static DataTable FillTableFromXSD(string Path)
        {
            DataSet ds = new DataSet();

            ds.ReadXmlSchema(Path);

            return JoinDataSet(ds);
        }

        public static DataTable FillTableFromXML(string xml)
        {
            DataSet ds = new DataSet();

            ds.ReadXml(new StringReader(xml));

            return JoinDataSet(ds);
        }

        /// <summary>
        /// Join two data tables on a given column.
        /// </summary>
        /// <param name="First">The first data table.</param>
        /// <param name="Second">The second data table.</param>
        /// <param name="FJC">First data column to use for join.</param>
        /// <param name="SJC">Second data column to use for join.</param>
        /// <returns>The final result, joined</returns>
        public static DataTable Join(DataTable First, DataTable Second, string FJC, string SJC)
        {
            // Each column is looked up in its own table.
            return Join(First, Second, new DataColumn[] { First.Columns[FJC] }, new DataColumn[] { Second.Columns[SJC] });
        }

        /// <summary>
        /// Join two data tables on a given column.
        /// </summary>
        /// <param name="First">The first data table.</param>
        /// <param name="Second">The second data table.</param>
        /// <param name="FJC">First data column to use for join.</param>
        /// <param name="SJC">Second data column to use for join.</param>
        /// <returns>The final result, joined</returns>
        public static DataTable Join(DataTable First, DataTable Second, string FJC, string SJC, string keyColumnName)
        {
            return Join(First, Second, new DataColumn[] { First.Columns[FJC] }, new DataColumn[] { Second.Columns[SJC] }, keyColumnName);
        }

        /// <summary>
        /// Centre a Windows Form based on the current resolution.
        /// </summary>
        /// <param name="form">the form to centre on the screen</param>
        public static void CentreWindowsForm(System.Windows.Forms.Form form)
        {
            // Adds the screen's origin, so on a secondary monitor the form is centred on that
            // screen.
            Rectangle r = Screen.GetBounds(form.Bounds);
            form.Location = new Point(r.X + (r.Width / 2) - (form.ClientSize.Width / 2), r.Y + (r.Height / 2) - (form.ClientSize.Height / 2)); 
        }

        /// <summary>
        /// Use Reflection to extract the methods from the inbuilt fnClass and itemize them in a 
        /// list ready to display in the script window.
        /// </summary>
        /// <returns>A list of itemized nodes ready to be displayed in a TreeView.</returns>
        public static List<TreeNode> GetPredefinedScriptFunctions(object functionObject)
        {
            List<TreeNode> returnNodeList = new List<TreeNode>();

            try
            {
                foreach (MethodInfo method in functionObject.GetType().GetMethods(
                    BindingFlags.Static |
                    BindingFlags.Public)
                    )
                {
                    TreeNode mItem = new TreeNode("fn." + method.Name);
                    string buildTip = string.Empty;

                    // Takes the first custom attribute and reads its public field "Description"; a
                    // method without one is skipped, and the other methods are still listed.
                    object[] attributes = method.GetCustomAttributes(false);
                    if (attributes.Length == 0 || attributes[0].GetType().GetField("Description") == null)
                        continue;
                    object o = attributes[0];

                    buildTip = buildTip + "Description : "
                    + (string)o.GetType().InvokeMember("Description", BindingFlags.GetField, null, o, null)
                    + Environment.NewLine;

                    buildTip = buildTip + "Parameters : "; 
                    foreach (ParameterInfo param in method.GetParameters())
                    {
                        buildTip = buildTip + Environment.NewLine + "    " + param.ParameterType.Name + " " + param.Name;
                    }
                    buildTip = buildTip + Environment.NewLine;
                    buildTip = buildTip + "Returns : " + method.ReturnType.Name;

                    mItem.ToolTipText = buildTip;
                    returnNodeList.Add(mItem);
                }
            }
            catch (System.Exception)
            {
            }

            return returnNodeList;
        }

        /// <summary>
        /// Get the MethodInfo for a method in an object identified by the methodName.
        /// </summary>
        /// <param name="classInstance">The object that contains the method.</param>
        /// <param name="methodName">The name of the method to be returned.</param>
        /// <returns>A method if it can be found, otherwise returns null.</returns>
        public static MethodInfo GetMethodInfo(object classInstance, string methodName)
        {
            try
            {
                // GetMethod throws AmbiguousMatchException when the name is overloaded; that case
                // returns null too.
                return classInstance.GetType().GetMethod(methodName);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// SmartPost routines often set up filenames and replace data in those filenames, often
        /// if the data is wrong the filenames contain invalid characters that cannot be used in a 
        /// filename.  Rather than try and find all the characters that make the filename invalid
        /// this will replace all of the invalid filename characters and also some other known characters
        /// that can cause issues.
        /// </summary>
        /// <param name="replaceString">The string to replace.</param>
        /// <returns>The filename without invalid characters.</returns>
        public static string ReplaceInvalidCharacters(string replaceString)
        {
            // Replaces rather than removes, unlike ReplaceAllInvalidFileChars, so the string
            // length is unchanged.
            return replaceString.Replace("/", "_").Replace("\\", "_").Replace("*", "_").Replace(":", "_")
                .Replace("?", "_").Replace("|", "_").Replace(">", "_").Replace("<", "_").Replace("\"","_");
        }
    }
}
