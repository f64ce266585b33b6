/*
 * Collects static helpers that share no state: XML re-indenting, reflection listings that fill
 * script-editor tree nodes and tooltips, text formatting for SQL literals and names, in-place
 * DataTable sorting, and loading query results into DataTables. The ODBC and OLE DB loaders run
 * one select with a 180-second timeout and keep only the first result table. Each loader passes
 * its result through ReplaceInvalidColumnName, which strips spaces and hands each column name to
 * ReplaceAllInvalidCSharpChars. The XML and XSD loaders read a DataSet and flatten it with
 * JoinDataSet. JoinDataSet calls the name-based Join overloads, which wrap the array overloads
 * where the DataRelation-driven inner join is done.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Dexterity.Shell;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Bridge;
using Microsoft.Dexterity.Applications.DynamicsDictionary;
using System.IO;
using System.Reflection;

namespace lanleRa.SmartPost2016
{
    public static class RoutineHelper
    {
        /// <summary>
        /// Re-serialises the XML with indentation and returns it as text. Any failure, such as
        /// malformed input or a null string, is caught and yields an empty string instead of an
        /// exception.
        /// </summary>
        public static string IndentXMLString(string xml)
        {
            string outXml = string.Empty;
            MemoryStream ms = new MemoryStream();
            // Create a XMLTextWriter that will send its output to a memory stream (file)
            XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.Unicode);
            XmlDocument doc = new XmlDocument();

            try
            {
                // Load the XmlDocument with the XML.
                doc.LoadXml(xml);

                // Set the formatting property of the XmlTextWriter to indented
                // the text writer is unaware of the nodes and text that is written to it so it
                // can't do this for you, and XmlDocument.Save does not allow you to set the
                // formatting
                xtw.Formatting = Formatting.Indented;

                // write the XmlDocument to the XmlTextWriter
                doc.WriteContentTo(xtw);

                // flush the contents of the text writer
                // to the memory stream, and set the memory stream
                // to the beginning
                xtw.Flush();

                // The writer leaves the stream position at the end of what it wrote, so the stream
                // must be rewound before the reader can see any of it.
                ms.Seek(0, SeekOrigin.Begin);

                // read the memory stream, and output a
                // pretty XML string ... 
                StreamReader sr = new StreamReader(ms);

                outXml = sr.ReadToEnd();
                return outXml;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Fills five fixed child nodes of treeNode, keyed "Convert", "Math", "String", "Decimal"
        /// and "DateTime", with one entry for each public method declared by the matching framework
        /// type, listing each overload separately. Those child nodes must already exist, because
        /// the string indexer of a TreeNodeCollection returns null for a missing key and the Add
        /// call would then throw.
        /// </summary>
        public static void ShowMethods(TreeNode treeNode)
        {
            //Convert functions
            Type type = typeof(System.Convert);
            // Every method gets the same text scheme: prefix, name, then "TypeName paramName"
            // pairs joined by commas, using CLR type names such as Int32 rather than int. For
            // example, a ToInt32 method with one String parameter s reads "MyObject =
            // Convert.ToInt32(String s)".
            MethodInfo[] info = type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            foreach (MethodInfo meth in info)
            {
                string methodString = "MyObject = Convert." + meth.Name + "(";

                ParameterInfo[] arguments = meth.GetParameters();

                string buildStringParam = string.Empty;

                foreach (ParameterInfo param in arguments)
                {
                    // Each pass appends one pair followed by a comma; this variable only ever
                    // holds the latest pair.
                    buildStringParam = param.ParameterType.Name + " " + param.Name;
                    methodString += buildStringParam + ",";
                }
                // Drops the trailing comma left by the loop. A method with no parameters keeps its
                // bare "(", so it reads "Name()".
                if (arguments.Length > 0)
                    methodString = methodString.Substring(0, methodString.Length - 1);

                methodString += ")";

                treeNode.Nodes["Convert"].Nodes.Add(methodString);
            }
            type = null;
            info = null;

            //Math functions
            type = typeof(System.Math);
            info = type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            foreach (MethodInfo meth in info)
            {
                string methodString = "Math." + meth.Name + "(";

                ParameterInfo[] arguments = meth.GetParameters();

                string buildStringParam = string.Empty;

                foreach (ParameterInfo param in arguments)
                {
                    buildStringParam = param.ParameterType.Name + " " + param.Name;
                    methodString += buildStringParam + ",";
                }
                if (arguments.Length > 0)
                    methodString = methodString.Substring(0, methodString.Length - 1);

                methodString += ")";

                treeNode.Nodes["Math"].Nodes.Add(methodString);
            }

            //String functions
            type = typeof(string);
            // Only instance methods of string are listed, so static ones such as Concat or Format
            // are left out. Property getters like get_Length are included, because GetMethods also
            // returns accessor methods.
            info = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            foreach (MethodInfo meth in info)
            {
                string methodString = "MyString." + meth.Name + "(";

                ParameterInfo[] arguments = meth.GetParameters();

                string buildStringParam = string.Empty;

                foreach (ParameterInfo param in arguments)
                {
                    buildStringParam = param.ParameterType.Name + " " + param.Name;
                    methodString += buildStringParam + ",";
                }
                if (arguments.Length > 0)
                    methodString = methodString.Substring(0, methodString.Length - 1);

                methodString += ")";

                treeNode.Nodes["String"].Nodes.Add(methodString);
            }
            type = null;
            info = null;

            type = typeof(Decimal);
            // Decimal is listed with both its static and its instance methods, which brings in
            // operator methods such as op_Addition.
            info = type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            foreach (MethodInfo meth in info)
            {
                string methodString = "MyDecimal." + meth.Name + "(";

                ParameterInfo[] arguments = meth.GetParameters();

                string buildStringParam = string.Empty;

                foreach (ParameterInfo param in arguments)
                {
                    buildStringParam = param.ParameterType.Name + " " + param.Name;
                    methodString += buildStringParam + ",";
                }
                if (arguments.Length > 0)
                    methodString = methodString.Substring(0, methodString.Length - 1);

                methodString += ")";

                treeNode.Nodes["Decimal"].Nodes.Add(methodString);
            }

            type = null;
            info = null;

            type = typeof(DateTime);
            // As with string, only DateTime instance methods are listed, for example AddDays or
            // get_Year.
            info = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            foreach (MethodInfo meth in info)
            {
                string methodString = "MyDateTime." + meth.Name + "(";

                ParameterInfo[] arguments = meth.GetParameters();

                string buildStringParam = string.Empty;

                foreach (ParameterInfo param in arguments)
                {
                    buildStringParam = param.ParameterType.Name + " " + param.Name;
                    methodString += buildStringParam + ",";
                }
                if (arguments.Length > 0)
                    methodString = methodString.Substring(0, methodString.Length - 1);

                methodString += ")";

                treeNode.Nodes["DateTime"].Nodes.Add(methodString);
            }
        }

        /// <summary>
        /// Builds year-month-day from the numeric parts with no zero padding, so a single-digit
        /// month or day is written as one digit.
        /// </summary>
        public static string ConvertToSQLDate(DateTime Date)
        {
            string returnString = Date.Year + "-" +
                               Date.Month + "-" +
                               Date.Day;
            return returnString;
        }

        /// <summary>
        /// Strips every apostrophe at the start and at the end, not just one pair: "''abc'" becomes
        /// "abc", while an inner apostrophe, as in "it's", stays. A null argument throws.
        /// </summary>
        public static string RemoveSingleQuotes(string str)
        {
            str = str.TrimStart(Convert.ToChar("'")); ;
            str = str.TrimEnd(Convert.ToChar("'"));
            return str;
        }

        public enum ExcelType
        {
            Excel2010,
            Excel2007,
            Excel2003
        }
        /// <summary>
        /// Reorders dataTable in place. It copies the rows returned in sorted order into a schema
        /// clone, clears the original and copies the values back. The staging copy is needed
        /// because Select returns the table's own row objects, which Rows.Clear then detaches from
        /// the table. Every row comes back as a newly added row, so earlier row states and original
        /// versions are lost.
        /// </summary>
        public static void SortDataTable(DataTable dataTable, string sortColumn)
        {
            DataTable newDataTable = dataTable.Clone();
            int colCount = dataTable.Columns.Count;
            // sortColumn is a DataView sort expression such as "Name" or "Name DESC". An unknown
            // column makes Select throw. Rows marked deleted are not selected.
            DataRow[] dataRows = dataTable.Select(null, sortColumn);
            int rowCount = dataRows.Length;

            for (int i = 0; i < rowCount; i++)
            {
                // Values are copied by position, which lines up because the clone has the same
                // columns in the same order.
                object[] array = new object[colCount];
                for (int j = 0; j < colCount; j++)
                {
                    array[j] = dataRows[i][j];
                }
                DataRow row = newDataTable.NewRow();
                row.ItemArray = array;
                newDataTable.Rows.Add(row);
            }
            // Clear also discards any rows that Select skipped, such as rows marked deleted, so
            // those rows do not come back.
            dataTable.Rows.Clear();
            for (int i = 0; i < newDataTable.Rows.Count; i++)
            {
                object[] array = new object[colCount];
                for (int j = 0; j < colCount; j++)
                {
                    array[j] = newDataTable.Rows[i][j];
                }
                DataRow row = dataTable.NewRow();
                row.ItemArray = array;
                dataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Same in-place sort, but when asc is false the selected rows are added from last to
        /// first. The reversal applies to whatever order sortColumn gives, so "Qty DESC" with asc
        /// false ends up ascending, and rows with equal keys also swap their relative order.
        /// </summary>
        public static void SortDataTable(DataTable dataTable, string sortColumn, bool asc)
        {
            DataTable newDataTable = dataTable.Clone();
            int colCount = dataTable.Columns.Count;
            DataRow[] dataRows = dataTable.Select(null, sortColumn);
            int rowCount = dataRows.Length;

            if (asc)
            {
                for (int i = 0; i < rowCount; i++)
                {
                    object[] array = new object[colCount];
                    for (int j = 0; j < colCount; j++)
                    {
                        array[j] = dataRows[i][j];
                    }
                    DataRow row = newDataTable.NewRow();
                    row.ItemArray = array;
                    newDataTable.Rows.Add(row);
                }
            }
            else
            {
                // Counts i down from rowCount to 1 and reads index i - 1, so with three sorted
                // rows it copies indices 2, 1 and 0.
                for (int i = rowCount; i > 0; i--)
                {
                    object[] array = new object[colCount];
                    for (int j = 0; j < colCount; j++)
                    {
                        array[j] = dataRows[i - 1][j];
                    }
                    DataRow row = newDataTable.NewRow();
                    row.ItemArray = array;
                    newDataTable.Rows.Add(row);
                }
            }
            dataTable.Rows.Clear();
            for (int i = 0; i < newDataTable.Rows.Count; i++)
            {
                object[] array = new object[colCount];
                for (int j = 0; j < colCount; j++)
                {
                    array[j] = newDataTable.Rows[i][j];
                }
                DataRow row = dataTable.NewRow();
                row.ItemArray = array;
                dataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Writes the hour on the 24-hour clock, with minutes and seconds unpadded and a fixed
        /// ".000" fraction in place of the real milliseconds; 9:05:07 becomes "9:5:7.000".
        /// </summary>
        public static string ConvertToSQLTime(DateTime Date)
        {
            return Date.Hour.ToString() + ":" +
                   Date.Minute.ToString() + ":" +
                   Date.Second.ToString() + ".000";
        }

        /// <summary>
        /// Doubles each apostrophe, the form a single-quoted SQL literal expects: "it's" becomes
        /// "it''s". A null argument throws.
        /// </summary>
        public static string ReplaceQuoteInString(string replaceString)
        {
            return replaceString.Replace("'", "''");
        }
        /// <summary>
        /// Runs executeString as a select and returns only the first table of the filled DataSet,
        /// with sanitised column names. The connection is not opened here: Fill opens a closed
        /// connection for the length of the call and closes it again. If the command returns no
        /// result set, there is no table 0 and the indexer throws.
        /// </summary>
        public static DataTable FillTableFromODBC(string connectionString, string executeString)
        {
            OdbcConnection connection = new OdbcConnection(connectionString);

            // Create the Command and Parameter objects.
            OdbcCommand command = new OdbcCommand();
            command.Connection = connection;
            // The timeout is counted in seconds.
            command.CommandTimeout = 180;
            OdbcDataAdapter dataAdapter = new OdbcDataAdapter(command);
            dataAdapter.SelectCommand.CommandText = executeString;
            DataSet dataSet = new DataSet();
            dataAdapter.Fill(dataSet);
            ReplaceInvalidColumnName(dataSet);
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Sanitises the column names of every table in the set.
        /// </summary>
        public static void ReplaceInvalidColumnName(DataSet ds)
        {
            foreach (DataTable table in ds.Tables)
            {
                ReplaceInvalidColumnName(table);
            }
        }

        /// <summary>
        /// Removes spaces, then replaces punctuation with underscores, so "Unit Price ($)" becomes
        /// "UnitPrice___". If two source names end up the same, such as "A-B" and "A+B", the rename
        /// throws, since a table cannot hold two columns with one name.
        /// </summary>
        public static void ReplaceInvalidColumnName(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                column.ColumnName = ReplaceAllInvalidCSharpChars(column.ColumnName.Replace(" ", "")); ;

            }
        }

        /// <summary>
        /// A rowCount of 0 fetches only the schema, giving an empty table with the query's columns.
        /// Any other value fills at most that many rows, starting at the first record. Both paths
        /// store the result under the name "Table", which is then table 0.
        /// </summary>
        public static DataTable FillTableFromODBC(string connectionString, string executeString, int rowCount)
        {
            OdbcConnection connection = new OdbcConnection(connectionString);

            // Create the Command and Parameter objects.
            OdbcCommand command = new OdbcCommand();
            command.CommandTimeout = 180;
            command.Connection = connection;
            OdbcDataAdapter dataAdapter = new OdbcDataAdapter(command);
            dataAdapter.SelectCommand.CommandText = executeString;
            DataSet dataSet = new DataSet();
            if (rowCount == 0)
            {
                dataAdapter.FillSchema(dataSet, SchemaType.Source, "Table");
            }
            else
            {
                dataAdapter.Fill(dataSet, 0, rowCount, "Table");
            }
            connection.Close();
            ReplaceInvalidColumnName(dataSet);
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Behaves like the ODBC overload with a row limit, but through an OLE DB provider; a
        /// rowCount of 0 again returns columns with no rows.
        /// </summary>
        public static DataTable FillTableFromOLEDB(string connectionString, string executeString, int rowCount)
        {
            // Create the Connection object.
            OleDbConnection connection = new OleDbConnection(connectionString);

            // Create the Command and Parameter objects.
            OleDbCommand command = new OleDbCommand();
            command.CommandTimeout = 180;
            command.Connection = connection;
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter(command);
            dataAdapter.SelectCommand.CommandText = executeString;
            DataSet dataSet = new DataSet();
            if (rowCount == 0)
            {
                dataAdapter.FillSchema(dataSet, SchemaType.Source, "Table");
            }
            else
            {
                dataAdapter.Fill(dataSet, 0, rowCount, "Table");
            }
            ReplaceInvalidColumnName(dataSet);

            return dataSet.Tables[0];
        }

        /// <summary>
        /// OLE DB counterpart of the unlimited ODBC loader: every row of the first result set, with
        /// sanitised column names.
        /// </summary>
        public static DataTable FillTableFromOLEDB(string connectionString, string executeString)
        {
            // Create the Connection object.
            OleDbConnection connection = new OleDbConnection(connectionString);


            // Create the Command and Parameter objects.
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter(new OleDbCommand() { Connection = connection, CommandTimeout = 180 });
            dataAdapter.SelectCommand.CommandText = executeString;
            

            DataSet dataSet = new DataSet();
            dataAdapter.Fill(dataSet);
            ReplaceInvalidColumnName(dataSet);
            return dataSet.Tables[0];

        }

        /// <summary>
        /// Removes, rather than replaces, each character the running platform reports as invalid in
        /// a file name, so on Windows "a/b?.txt" becomes "ab.txt". A null argument throws.
        /// </summary>
        public static string ReplaceAllInvalidFileChars(string str)
        {
            char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (char c in InvalidFileNameChars)
            {
                str = str.Replace(c.ToString(), "");
            }

            return str;
        }

        /// <summary>
        /// Replaces each of 27 punctuation characters with an underscore, one character at a time.
        /// Letters, digits, underscores, spaces and characters outside the list, such as square
        /// brackets or a tilde, pass through unchanged. For example, "Qty.Ordered%" becomes
        /// "Qty_Ordered_".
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
        /// Loads only the schema, so every table is empty. The flattened result has the joined
        /// columns but no rows.
        /// </summary>
        public static DataTable FillTableFromXSD(string Path)
        {
            DataSet dataSet = new DataSet();
            dataSet.ReadXmlSchema(Path);
            return JoinDataSet(dataSet);
        }

        /// <summary>
        /// Reads the XML and lets DataSet infer tables from its structure, then flattens them into
        /// one table.
        /// </summary>
        public static DataTable FillTableFromXML(string xml)
        {
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(new StringReader(xml));
            return JoinDataSet(dataSet);
        }

        /// <summary>
        /// Flattens all tables of ds into one by joining each table in turn onto the running
        /// result. The join uses a key column that holds "1" in every row, so every row pairs with
        /// every row: two rows in the first table and three in the second give six rows, and a
        /// third table of two rows makes twelve. The key column is added to the caller's own
        /// tables. Afterwards, every column that any table names as a primary key is dropped, along
        /// with every column whose name contains the key name.
        /// </summary>
        public static DataTable JoinDataSet(DataSet ds)
        {
            // This column is never added to a table; only its name is used as the join column.
            DataColumn dc = new DataColumn("SmartConnectKey");
            dc.DataType = System.Type.GetType("System.String");

            foreach (DataTable tmpTable in ds.Tables)
            {

                DataColumn tmpColumn = new DataColumn("SmartConnectKey");
                tmpColumn.DataType = System.Type.GetType("System.String");
                // Throws if a table already has a column of this name, for example when the same
                // DataSet is flattened a second time.
                tmpTable.Columns.Add(tmpColumn);

                foreach (DataRow dr in tmpTable.Rows)
                {
                    dr["SmartConnectKey"] = "1";
                }
            }
            // A single-table set never enters the join, so SecondDataTable keeps zero columns and
            // a copy of table 0 without the added key column is returned at the end.
            DataTable FirstDataTable = ds.Tables[0].Copy();
            DataTable SecondDataTable = new DataTable();
            ArrayList pkRemoveList = new ArrayList();
            // Joins each table other than table 0 onto the result so far. The loop also gathers
            // primary-key names from every table, table 0 included.
            foreach (DataTable tmpTable in ds.Tables)
            {
                foreach (DataColumn pk in tmpTable.PrimaryKey)
                {
                    pkRemoveList.Add(pk.ColumnName);
                }

                if (tmpTable.TableName == ds.Tables[0].TableName)
                {
                }
                else
                {
                    DataTable ChildTable = tmpTable.Copy();
                    // Join drops from ChildTable any column whose name already exists in the
                    // running result, except the key. A name shared by two tables therefore keeps
                    // only the earlier table's values, and the child's key column reappears in the
                    // output as its table name plus "_SmartConnectKey".
                    SecondDataTable = Join(FirstDataTable, ChildTable, dc.ColumnName, dc.ColumnName);
                    FirstDataTable = null;
                    FirstDataTable = SecondDataTable;
                }
            }

            // The Contains check skips names absent from the result, such as columns Join already
            // dropped.
            for (int i = pkRemoveList.Count - 1; i >= 0; i--)
            {
                if (SecondDataTable.Columns.Contains(pkRemoveList[i].ToString()))
                    SecondDataTable.Columns.Remove(pkRemoveList[i].ToString());
            }

            // Walks backwards so that removals do not shift columns still to be visited. This
            // drops the original key column and also the renamed copy from each joined table.
            for (int i = SecondDataTable.Columns.Count - 1; i >= 0; i--)
            {
                if (SecondDataTable.Columns[i].ColumnName.Contains("SmartConnectKey"))
                    SecondDataTable.Columns.Remove(SecondDataTable.Columns[i].ColumnName);
            }
            // No columns remain either when no join ran or when every joined column was a key or
            // primary-key column. Both cases fall back to a copy of table 0 without the key
            // column.
            if (SecondDataTable.Columns.Count != 0)
                return SecondDataTable;
            else
            {
                SecondDataTable = ds.Tables[0].Copy();
                SecondDataTable.Columns.Remove(dc.ColumnName);
                return SecondDataTable;
            }
        }

        /// <summary>
        /// Flattens ds like JoinDataSet, but matches rows on the existing column
        /// "GLTransactionType_Id" instead of an added constant key. Only rows with equal values are
        /// paired, and ds itself is left unchanged. Table 0 and every other table must have that
        /// column; otherwise the name lookup in Join yields null and the call throws.
        /// </summary>
        public static DataTable JoinDataSetNew(DataSet ds)
        {
            DataTable FirstDataTableTemp = ds.Tables[0].Copy();
            DataTable SecondDataTableTemp = new DataTable();
            ArrayList pkRemoveList = new ArrayList();
            string keyColumnName = "GLTransactionType_Id";
            foreach (DataTable tmpTable in ds.Tables)
            {
                foreach (DataColumn pk in tmpTable.PrimaryKey)
                {
                    pkRemoveList.Add(pk.ColumnName);
                }

                if (tmpTable.TableName == ds.Tables[0].TableName)
                {
                }
                else
                {
                    DataTable ChildTable = tmpTable.Copy();
                    SecondDataTableTemp = Join(FirstDataTableTemp, ChildTable, keyColumnName, keyColumnName,keyColumnName);
                    FirstDataTableTemp = null;
                    FirstDataTableTemp = SecondDataTableTemp;
                }
            }

            for (int i = pkRemoveList.Count - 1; i >= 0; i--)
            {
                if (SecondDataTableTemp.Columns.Contains(pkRemoveList[i].ToString()))
                    SecondDataTableTemp.Columns.Remove(pkRemoveList[i].ToString());
            }

            for (int i = SecondDataTableTemp.Columns.Count - 1; i >= 0; i--)
            {
                // Also removes the renamed copies of the key, such as "Lines_GLTransactionType_Id"
                // for a joined table named Lines.
                if (SecondDataTableTemp.Columns[i].ColumnName.Contains(keyColumnName))
                    SecondDataTableTemp.Columns.Remove(SecondDataTableTemp.Columns[i].ColumnName);
            }
            // Unlike JoinDataSet, this fallback returns table 0 untouched, key column included.
            if (SecondDataTableTemp.Columns.Count != 0)
                return SecondDataTableTemp;
            else
                return ds.Tables[0].Copy();
        }

        /// <summary>
        /// Inner-joins First to Second on the given column pairs. Each First row is written once
        /// for every Second row with equal key values, and First rows with no match are left out.
        /// Result columns are First's columns followed by Second's, and values are matched to them
        /// by position.
        /// </summary>
        public static DataTable Join(DataTable First, DataTable Second, DataColumn[] FJC, DataColumn[] SJC)
        {
            //Create Empty Table
            DataTable table = new DataTable("Join");

            foreach (DataColumn column in First.Columns)
            {
                // Removes from the caller's Second table itself every column that shares a name
                // with a First column, except SmartConnectKey. This must happen before the copies
                // below, so that the result schema and the joined ItemArrays have the same width.
                // A join column of Second that shares a non-key name with First is removed here
                // too, so the lookup below finds no column and the relation cannot be built.
                if (Second.Columns.Contains(column.ColumnName) && column.ColumnName!="SmartConnectKey")
                {
                    Second.Columns.Remove(column.ColumnName);
                }
            }
            //Use a DataSet to leverage DataRelation
            using (DataSet ds = new DataSet())
            {
                //Add tables
                ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });

                //Get Columns for DataRelation
                DataColumn[] firstcolumns = new DataColumn[FJC.Length];
                for (int i = 0; i < firstcolumns.Length; i++)
                {
                    // Join columns are resolved by name in the copies, so FJC and SJC only need
                    // the right names, not columns owned by these tables.
                    firstcolumns[i] = ds.Tables[0].Columns[FJC[i].ColumnName];
                }

                DataColumn[] secondcolumns = new DataColumn[SJC.Length];
                for (int i = 0; i < secondcolumns.Length; i++)
                {
                    secondcolumns[i] = ds.Tables[1].Columns[SJC[i].ColumnName];
                }

                //Create DataRelation
                DataRelation relation = new DataRelation(string.Empty, firstcolumns, secondcolumns, false);
                // Passing false to the relation creates no constraints, so duplicate parent keys
                // and child rows without a parent are allowed. The paired key columns must still
                // have the same data type.
                ds.Relations.Add(relation);

                //Create columns for return table
                for (int i = 0; i < First.Columns.Count; i++)
                {
                    table.Columns.Add(First.Columns[i].ColumnName, First.Columns[i].DataType);
                }
                for (int i = 0; i < Second.Columns.Count; i++)
                {
                    // Only the kept key column can clash at this point. It is added as Second's
                    // table name, then "_", then the column name, for example
                    // "Lines_SmartConnectKey".
                    if (!table.Columns.Contains(Second.Columns[i].ColumnName))
                        table.Columns.Add(Second.Columns[i].ColumnName, Second.Columns[i].DataType);
                    else
                        table.Columns.Add(Second.TableName + "_" + Second.Columns[i].ColumnName, Second.Columns[i].DataType);
                }

                //Start inserting data
                table.BeginLoadData();

                foreach (DataRow parentrow in ds.Tables[0].Rows)
                {
                    // Yields each Second row whose join values equal this row's values.
                    DataRow[] childrows = parentrow.GetChildRows(relation);
                    if (childrows != null && childrows.Length > 0)
                    {
                        object[] parentarray = parentrow.ItemArray;
                        foreach (DataRow childrow in childrows)
                        {
                            object[] childarray = childrow.ItemArray;
                            // Parent values come first, then child values, which matches the
                            // column order built above.
                            object[] newarray = new object[parentarray.Length + childarray.Length];
                            Array.Copy(parentarray, 0, newarray, 0, parentarray.Length);
                            Array.Copy(childarray, 0, newarray, parentarray.Length, childarray.Length);
                            // The result table has no primary key, so LoadDataRow adds a new row
                            // every time; passing true marks the row unchanged rather than added.
                            table.LoadDataRow(newarray, true);
                        }
                    }
                }

                // Resumes the notifications, index upkeep and constraint checks that BeginLoadData
                // suspended while the rows were loaded.
                table.EndLoadData();
            }

            return table;
        }

        /// <summary>
        /// Same inner join as the overload above, except that the column kept in Second despite a
        /// shared name is keyColumnName rather than SmartConnectKey.
        /// </summary>
        public static DataTable Join(DataTable First, DataTable Second, DataColumn[] FJC, DataColumn[] SJC, string keyColumnName)
        {
            //Create Empty Table
            DataTable table = new DataTable("Join");

            foreach (DataColumn column in First.Columns)
            {
                if (Second.Columns.Contains(column.ColumnName) && column.ColumnName != keyColumnName)
                {
                    Second.Columns.Remove(column.ColumnName);
                }
            }
            //Use a DataSet to leverage DataRelation
            using (DataSet ds = new DataSet())
            {
                //Add tables
                ds.Tables.AddRange(new DataTable[] { First.Copy(), Second.Copy() });
                
                //Get Columns for DataRelation
                DataColumn[] firstcolumns = new DataColumn[FJC.Length];
                for (int i = 0; i < firstcolumns.Length; i++)
                {
                    firstcolumns[i] = ds.Tables[0].Columns[FJC[i].ColumnName];
                }

                DataColumn[] secondcolumns = new DataColumn[SJC.Length];
                for (int i = 0; i < secondcolumns.Length; i++)
                {
                    secondcolumns[i] = ds.Tables[1].Columns[SJC[i].ColumnName];
                }

                //Create DataRelation
                DataRelation relation = new DataRelation(string.Empty, firstcolumns, secondcolumns, false);
                ds.Relations.Add(relation);

                //Create columns for return table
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

                //Start inserting data
                table.BeginLoadData();

                foreach (DataRow parentrow in ds.Tables[0].Rows)
                {
                    DataRow[] childrows = parentrow.GetChildRows(relation);
                    if (childrows != null && childrows.Length > 0)
                    {
                        object[] parentarray = parentrow.ItemArray;
                        foreach (DataRow childrow in childrows)
                        {
                            object[] childarray = childrow.ItemArray;
                            object[] newarray = new object[parentarray.Length + childarray.Length];
                            Array.Copy(parentarray, 0, newarray, 0, parentarray.Length);
                            Array.Copy(childarray, 0, newarray, parentarray.Length, childarray.Length);
                            table.LoadDataRow(newarray, true);
                        }
                    }
                }

                table.EndLoadData();
            }

            return table;
        }

        public static DataTable Join(DataTable First, DataTable Second, DataColumn FJC, DataColumn SJC)
        {
            // Wraps the single join columns into one-element arrays.
            return Join(First, Second, new DataColumn[] { FJC }, new DataColumn[] { SJC });
        }

        //Join using column names
        public static DataTable Join(DataTable First, DataTable Second, string FJC, string SJC)
        {
            // Looks the columns up by name. A missing name gives null, and the array overload then
            // throws on it.
            return Join(First, Second,
                new DataColumn[] { First.Columns[FJC] },
                new DataColumn[] { Second.Columns[SJC] });
        }

        //Join using column names
        public static DataTable Join(DataTable First, DataTable Second, string FJC, string SJC, string keyColumnName)
        {
            // Same by-name lookup, forwarding keyColumnName as the shared column to keep in
            // Second.
            return Join(First, Second,
                new DataColumn[] { First.Columns[FJC] },
                new DataColumn[] { Second.Columns[SJC] },keyColumnName);
        }

        /// <summary>
        /// Centres on the form's own screen using its bounds and the form's client size, so the
        /// border and title bar aren't counted. For a 1920x1080 screen at the origin and an 800x600
        /// client area, the form is placed at (560, 240).
        /// </summary>
        public static void CentreWindowsForm(Form form)
        {
            // Screen.GetBounds picks the display holding the largest part of the form, so a form
            // spread across monitors is centred on the one it mostly covers.
            System.Drawing.Rectangle screen = Screen.GetBounds(form.Bounds);
            form.Location = new System.Drawing.Point(
            screen.X + screen.Width / 2 - form.ClientSize.Width / 2,
            screen.Y + screen.Height / 2 - form.ClientSize.Height / 2);
        }

        /// <summary>
        /// Builds one tree node for each public static method declared on the runtime type of
        /// functionObject. Each node is labelled "fn." plus the method name, with a tooltip giving
        /// the description, the parameter list and the return type name. A null functionObject
        /// throws inside the try, so the list comes back empty.
        /// </summary>
        public static List<TreeNode> GetPredefinedScriptFunctions(object functionObject)
        {
            List<TreeNode> returnList = new List<TreeNode>();
            try
            {
                Type type = functionObject.GetType();
                MethodInfo[] methodinfo = type.GetMethods(BindingFlags.Public | BindingFlags.Static);
                foreach (MethodInfo meth in methodinfo)
                {
                    TreeNode methodTreeNode = new TreeNode("fn." + meth.Name);
                    string tooltipText = string.Empty;
                    // The description comes from a public field named Description on the method's
                    // first custom attribute. A method with no attributes, or whose first
                    // attribute has no such field, throws here; the empty catch then ends the
                    // loop, and only the nodes built so far are returned.
                    object MethodAttribAsObj = meth.GetCustomAttributes(false)[0];
                    tooltipText += "Description : " + (string)MethodAttribAsObj.GetType().InvokeMember("Description", BindingFlags.GetField, null, MethodAttribAsObj, null) + Environment.NewLine;

                    tooltipText += "Parameters : ";

                    ParameterInfo[] arguments = meth.GetParameters();


                    foreach (ParameterInfo param in arguments)
                    {
                        // For a method taking Int32 a and Int32 b and returning String, the
                        // tooltip reads "Description : …", then "Parameters : ", then the indented
                        // lines "Int32 a" and "Int32 b", then "Returns : String".
                        tooltipText += Environment.NewLine + "    " + param.ParameterType.Name + " " + param.Name;
                    }
                    tooltipText += Environment.NewLine;
                    tooltipText += "Returns : " + meth.ReturnType.Name;

                    methodTreeNode.ToolTipText = tooltipText;
                    returnList.Add(methodTreeNode);
                }
                type = null;
                methodinfo = null;
            }
            catch (Exception ex)
            {
            }
            return returnList;
        }

        /// <summary>
        /// Returns the public method of that name, static or instance, from classInstance's runtime
        /// type. A null result means there is no such method, the name is overloaded (GetMethod's
        /// AmbiguousMatchException is caught), or classInstance was null.
        /// </summary>
        public static MethodInfo GetMethodInfo(Object classInstance, String methodName)
        {
            try
            {
                Type type = classInstance.GetType();
                MethodInfo myMethodInfo = type.GetMethod(methodName);
                type = null;
                return myMethodInfo;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Replaces slash, backslash, asterisk, colon, question mark, bar, greater-than, less-than
        /// and double quote with underscores, so "a:b?c" becomes "a_b_c". Unlike
        /// ReplaceAllInvalidFileChars, it keeps the string's length and uses a fixed list instead
        /// of the platform's.
        /// </summary>
        public static string ReplaceInvalidCharacters(string replaceString)
        {

            string returnString = replaceString.Replace("/", "_")
                             .Replace("\\", "_")
                             .Replace("*", "_")
                             .Replace(":", "_")
                             .Replace("?", "_")
                             .Replace("|", "_")
                             .Replace(">", "_")
                             .Replace("<", "_")
                             .Replace("\"", "_");
            return returnString;
        }
    }
}
