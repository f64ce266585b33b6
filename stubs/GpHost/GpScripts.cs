// Stand-in for what GP's own scripts and tables do for the add-in, no more: the batch tables read
// and write their SQL tables (Batch_Headers = SY00500 in the company database, SY_Batch_Activity_MSTR
// = SY00800 in the system database), the checks BatchPost makes answer so that posting goes on, and
// a posting procedure removes its batch from SY00500 and writes a plain file to each report
// destination it is given. GP's business logic and report writer are not rebuilt.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Dexterity.Bridge;
using Gbl = Microsoft.Dexterity.Applications.Dynamics.Globals;

namespace Microsoft.Dexterity.Applications.DynamicsDictionary
{
    internal static class GpScripts
    {
        internal static void Register(DictionaryRoot gp)
        {
            gp.Tables.Set("Batch_Headers", new SqlTable("Batch_Headers", "SY00500", () => Gbl.IntercompanyId.Value, 2,
                new SqlColumn("Batch Source", "BCHSOURC", typeof(string)),
                new SqlColumn("Batch Number", "BACHNUMB", typeof(string)),
                new SqlColumn("Marked To Post", "MKDTOPST", typeof(bool)),
                new SqlColumn("User ID", "USERID", typeof(string)),
                new SqlColumn("GL Posting Date", "GLPOSTDT", typeof(DateTime)),
                new SqlColumn("Batch Status", "BCHSTTUS", typeof(short)),
                new SqlColumn("Number Of Trx", "NUMOFTRX", typeof(int)),
                new SqlColumn("Post To GL", "POSTTOGL", typeof(bool))));
            gp.Tables.Set("SY_Batch_Activity_MSTR", new SqlTable("SY_Batch_Activity_MSTR", "SY00800", () => Gbl.SystemDatabaseName.Value, 3,
                new SqlColumn("Company Name", "CMPNYNAM", typeof(string)),
                new SqlColumn("Batch Source", "BCHSOURC", typeof(string)),
                new SqlColumn("Batch Number", "BACHNUMB", typeof(string))));

            // The checks: the user may post, and a multi-bin status other than 0 lets Invoice Entry
            // batches post. Company options, revaluation in process: the return slot stays false.
            gp.Procedures["CheckPostingPermission"].Original = a => a[2].Value = true;
            gp.Forms["IvSetupObj"].Functions["GetMultiBinStatus"].Original = a => a[0].Value = (short)1;

            gp.Forms["Batch"].Procedures["PostBatch"].Original = a => Posted((string)a[0].Value, (string)a[1].Value, (string[])a[4].Value);
            gp.Procedures["PostPmBatch"].Original = a => Posted((string)a[1].Value, (string)a[2].Value, (string[])a[8].Value);
            gp.Procedures["IvcPostBatch"].Original = a => Posted((string)a[0].Value, (string)a[1].Value, (string[])a[4].Value);
            gp.Procedures["RmPostMaster"].Original = a => Posted((string)a[2].Value, (string)a[3].Value, (string[])a[4].Value);
            gp.Procedures["IvPostBatch"].Original = a => Posted((string)a[0].Value, (string)a[1].Value, (string[])a[5].Value);
            // GL posting takes no batch number: it posts the source's batches marked to post, and
            // writes the report of each slot with a destination to the path in its title.
            gp.Procedures["PostGlMaster"].Original = a =>
            {
                var source = (string)a[0].Value;
                var destinations = (short[])a[4].Value;
                var titles = (string[])a[5].Value;
                var numbers = new List<string>();
                Sql(Gbl.IntercompanyId.Value, "SELECT BACHNUMB FROM SY00500 WHERE BCHSOURC = @p0 AND MKDTOPST = 1", cmd =>
                {
                    using (var reader = cmd.ExecuteReader())
                        while (reader.Read()) numbers.Add(reader.GetValue(0).ToString().TrimEnd());
                    return 0;
                }, source);
                foreach (var number in numbers)
                    Posted(source, number, titles.Where((t, i) => i < destinations.Length && destinations[i] != 0), true);
            };
        }

        /// <summary>Invokes a script with these values as its arguments; returns the arguments after.</summary>
        internal static Argument[] Call(Script script, params object[] values)
        {
            var args = values.Select(v => new Argument(v)).ToArray();
            script.Invoke(args);
            return args;
        }

        internal static Argument[] Call(string procedure, params object[] values)
        {
            return Call(GpSession.Host.Procedures[procedure], values);
        }

        /// <summary>
        /// The batch is posted: its row leaves SY00500 and each report is written. A destination is
        /// "TTFFT  12:<file>", or the file itself where paths is set (GL's report titles).
        /// </summary>
        private static void Posted(string source, string number, IEnumerable<string> destinations, bool paths = false)
        {
            Sql(Gbl.IntercompanyId.Value, "DELETE FROM SY00500 WHERE BCHSOURC = @p0 AND BACHNUMB = @p1", cmd => cmd.ExecuteNonQuery(), source, number);
            foreach (var destination in destinations ?? new string[0])
            {
                // The file follows the format code's colon. "FTFFF" has none.
                var colon = paths || destination == null ? -1 : destination.IndexOf(':');
                if (!paths && (colon < 0 || colon == destination.Length - 1)) continue;
                var file = destination.Substring(colon + 1);
                var folder = Path.GetDirectoryName(file);
                if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                var report = Path.GetFileNameWithoutExtension(file.Substring(file.LastIndexOfAny(new[] { '\\', '/' }) + 1));
                File.WriteAllText(file, string.Format("Batch: {0}\r\nSource: {1}\r\nReport: {2}\r\n", number, source, report));
            }
        }

        /// <summary>Runs one statement with parameters @p0, @p1, ... on the session's server.</summary>
        internal static T Sql<T>(string database, string text, Func<SqlCommand, T> run, params object[] values)
        {
            using (var connection = new SqlConnection(GpSession.ConnectionString(database)))
            using (var command = new SqlCommand(text, connection))
            {
                for (var i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                return run(command);
            }
        }
    }

    internal sealed class SqlColumn
    {
        public SqlColumn(string field, string column, Type type) { Field = field; Column = column; Type = type; }
        public readonly string Field, Column;
        public readonly Type Type;
    }

    /// <summary>
    /// A GP table whose rows live in SQL. The first keyCount columns are the key (the same for
    /// every Key number here); Get and Change read the row those fields name, Save writes the other
    /// columns back to it. A field whose column the SQL table lacks is kept in the buffer only.
    /// Locks are not kept: Release and Close do nothing.
    /// </summary>
    internal sealed class SqlTable : Table
    {
        private readonly string sqlTable;
        private readonly Func<string> database;
        private readonly int keyCount;
        private readonly SqlColumn[] columns;
        private SqlColumn[] stored;

        internal SqlTable(string name, string sqlTable, Func<string> database, int keyCount, params SqlColumn[] columns) : base(name)
        {
            this.sqlTable = sqlTable;
            this.database = database;
            this.keyCount = keyCount;
            this.columns = columns;
            stored = columns;
        }

        public override TableError Get()
        {
            return GpScripts.Sql(database(), "SELECT * FROM " + sqlTable + " WHERE " + Where(), cmd =>
            {
                using (var reader = cmd.ExecuteReader())
                {
                    var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                    stored = columns.Where(c => names.Contains(c.Column, StringComparer.OrdinalIgnoreCase)).ToArray();
                    if (!reader.Read()) return TableError.NotFound;
                    foreach (var c in stored) Fields[c.Field].Value = FromSql(reader[c.Column], c.Type);
                    return TableError.NoErrors;
                }
            }, Values());
        }

        /// <summary>Reads the row to change it.</summary>
        public override TableError Change() { return Get(); }

        /// <summary>Writes the changed row back; a row that is not there is not made.</summary>
        public override TableError Save()
        {
            var set = string.Join(", ", stored.Skip(keyCount).Select(c => c.Column + " = @p" + Array.IndexOf(columns, c)));
            if (set.Length == 0) return Get();
            var text = string.Format("UPDATE {0} SET {1} WHERE {2}", sqlTable, set, Where());
            return GpScripts.Sql(database(), text, cmd => cmd.ExecuteNonQuery(), Values()) == 0 ? TableError.NotFound : TableError.NoErrors;
        }

        private string Where()
        {
            return string.Join(" AND ", columns.Take(keyCount).Select((c, i) => c.Column + " = @p" + i));
        }

        /// <summary>Every column's value as SQL takes it, in column order.</summary>
        private object[] Values()
        {
            return columns.Select(c =>
            {
                var value = Fields[c.Field].Value;
                if (c.Type == typeof(bool)) return (object)(value is bool && (bool)value ? 1 : 0);
                if (c.Type == typeof(DateTime)) return value is DateTime && ((DateTime)value).Year >= 1900 ? value : new DateTime(1900, 1, 1);
                return value ?? (c.Type == typeof(string) ? string.Empty : Activator.CreateInstance(c.Type));
            }).ToArray();
        }

        private static object FromSql(object value, Type type)
        {
            if (value == null || value is DBNull) return null;
            if (value is string && type == typeof(string)) return ((string)value).TrimEnd();
            if (type == typeof(bool) && !(value is bool)) return Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
