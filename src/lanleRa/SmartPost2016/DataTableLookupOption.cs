/*
 * Supplies lookup rows from a DataTable, either one passed in as is or one built from a plain list
 * of items. GetData returns the stored table itself, so later edits to a supplied table show up in
 * the lookup.
 */
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
namespace lanleRa.SmartPost2016
{
    public class DataTableLookupOption : LookupOption
    {
        private DataTable _dataTable;

        public DataTable DataTable { get { 
            
            return _dataTable;
            
        } }


        public DataTableLookupOption(DataTable dataTable, string windowTitle, string listTitle, List<ReturnToTextBoxOption> returnToOptions, List<ColumnOption> columnOptions)
            : base(windowTitle, listTitle, returnToOptions, columnOptions)
        {
            this._dataTable = dataTable;
        }
    

        public DataTableLookupOption(IList list, string windowTitle, string listTitle, List<ReturnToTextBoxOption> returnToOptions, List<ColumnOption> columnOptions)
            : base(windowTitle, listTitle, returnToOptions, columnOptions)
        {
            // Columns are named from each ColumnName in list order, so position i in an item maps
            // to the i-th column option.
            DataTable table = new DataTable();
            foreach (ColumnOption c in columnOptions)
            {
                table.Columns.Add(c.ColumnName);
            }

            // With more than one column, each item must be an IList with no more elements than
            // there are columns; with one column, each item fills the single cell, e.g. a list of
            // three strings gives three one-cell rows.
            if (columnOptions.Count > 1)
            {
                foreach (var item in list)
                {
                    DataRow dr = table.NewRow();

                    for (int i = 0; i < ((IList)item).Count; i++)
                    {
                        dr[i] = ((IList)item)[i];
                    }

                    table.Rows.Add(dr);
                }
            }
            else
            {
                foreach (object i in list)
                {
                    table.Rows.Add(new object[] { i });
                }
            }

            _dataTable = table;
        }

        public override DataTable GetData()
        {
            return _dataTable;
        }
    }
}
