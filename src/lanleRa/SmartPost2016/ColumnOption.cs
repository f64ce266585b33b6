/*
 * Describes one column of a lookup list: its name, display description, whether it is shown, and
 * its fill weight. The constructor fixes all four values, which are only readable afterwards;
 * NHibernateLookup uses ColumnName both as the table column name and as the entity property name.
 */
namespace lanleRa.SmartPost2016
{
    public class ColumnOption
    {
        private string _columnName;
        private string _columnDescription;
        private bool _visible;
        private int _fillWeight;
        public string ColumnName { get { return this._columnName;
           
                } }
        public string ColumnDescription { get { return this._columnDescription;

                } }
        public bool Visible { get { return this._visible;

                } }
        public int FillWeight
        {
            get
            {
                return this._fillWeight;
            }
        }
        public ColumnOption(string columnName, string columnDescription, bool visible, int fillWeight)
        {
            _columnDescription = columnDescription;
            _columnName = columnName;
            _visible = visible;
            _fillWeight = fillWeight;
            
            
        }
       
    }
}
