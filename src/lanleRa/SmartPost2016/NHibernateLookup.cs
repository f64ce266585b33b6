/*
 * Builds lookup rows from entities fetched through EntityBase.GetByQuery, reading one property per
 * column option by reflection. GetData creates a fresh table on each call, so every call runs the
 * query again.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace lanleRa.SmartPost2016
{
    public class NHibernateLookup : LookupOption
    {
        public Object _type;
        public string _id;
        public Object Type { get { return _type; } }
        public string Id { get { return _id; } }
        public NHibernateLookup(Object type, string windowTitle, string listTitle, List<ReturnToTextBoxOption> returnToOptions, List<ColumnOption> columnOptions)
                : base(windowTitle, listTitle, returnToOptions, columnOptions)
        {
            this._type = type;
           
        }

        public override DataTable GetData()
        {
            DataTable dt = new DataTable();

            // A type whose ToString gives "Customer" produces the query "from Customer"; a null
            // type produces just "from ".
            var list = EntityBase.GetByQuery<Object>("from " + _type?.ToString());

            foreach (ColumnOption c in _columnOptions) {
                DataColumn newDtCol = new DataColumn();
                newDtCol.Caption = c.ColumnDescription;
                newDtCol.ColumnName = c.ColumnName;
                newDtCol.DefaultValue = c.ColumnName;
                dt.Columns.Add(newDtCol);
            }
            foreach (object l in list) {
                object[] rw = new object[this._columnOptions.Count];
                int i = 0;
                // Each ColumnName must name a public property on every fetched entity; otherwise
                // GetProperty returns null and the GetValue call throws.
                foreach (ColumnOption c in _columnOptions) {
                    // Each property is found by reflection using ColumnName, and its value is
                    // stored as a string in the column at the same position; null as empty.
                    rw[i] = Convert.ToString(l.GetType().GetProperty(c.ColumnName).GetValue(l, null));
                    i++;
                }
                dt.Rows.Add(rw);
                 
            } 
            return dt;
        }

    }
}
