/*
 * Abstract base for a lookup window's settings: its titles, its column definitions, and which text
 * boxes receive values from which source columns. Subclasses decide where rows come from by
 * overriding GetData. The constructor stores the caller's lists by reference, so later changes to
 * them are seen here.
 */
using System.Data;
using System.Collections.Generic;
namespace lanleRa.SmartPost2016
{
    public abstract class LookupOption
    {
        private string _windowTitle;
        private string _listTitle;
        private List<ReturnToTextBoxOption> _returnToOptions;
        /// <summary>
        /// NHibernateLookup reads this field directly; it is the same list that ColumnOptions
        /// returns.
        /// </summary>
        public List<ColumnOption> _columnOptions;
        private int _column1Width;
        private int _column2Width;

        public abstract DataTable GetData();


        public List<ReturnToTextBoxOption> ReturnToOptions { get

            {
                return _returnToOptions;
            } }

        public List<ColumnOption> ColumnOptions
        {
            get
            {
                return _columnOptions;
            }
        }

        public string WindowTitle
        {
            get
            {
                return _windowTitle;
            }
        }

        public string ListTitle
        {
            get
            {
                return _listTitle;
            }
        }

        public LookupOption(string windowTitle, string listTitle, List<ReturnToTextBoxOption> returnToOptions, List<ColumnOption> columnOptions)
        {
            _windowTitle = windowTitle;
            _listTitle = listTitle;
            _returnToOptions = returnToOptions;
            _columnOptions = columnOptions;
        }
    }
}
