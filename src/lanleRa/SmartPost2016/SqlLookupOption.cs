/*
 * Lookup option that keeps SQL query text, exposed through SqlString, alongside the base lookup
 * settings.
 */
using System.Data;
using System.Collections.Generic;
namespace lanleRa.SmartPost2016
{
    public class SqlLookupOption : LookupOption
    {
        private string _sqlString;

        public string SqlString
        {
            get
            {
                return _sqlString;
            }
        }
        public SqlLookupOption(string sqlString, string windowTitle, string listTitle, List<ReturnToTextBoxOption> returnToOptions, List<ColumnOption> columnOptions)
           : base(windowTitle, listTitle, returnToOptions, columnOptions)
        {
            this._sqlString = sqlString;

           
        }

        /// <summary>
        /// Returns null rather than a table, so code calling GetData on this option gets no rows
        /// from it.
        /// </summary>
        public override DataTable GetData()
        {
            return null; 
        }


    }
}
