/*
 * Links a text box to the position of a source column, telling a lookup which column's value goes
 * into which box. The constructor sets both values once, and they are exposed read-only.
 */
using System.Windows.Forms;
namespace lanleRa.SmartPost2016
{
    public class ReturnToTextBoxOption
    {
        private TextBox _returnToTextBox;
        private int _sourceColumnToReturnPostition;



        public TextBox ReturnToTextBox
        {
            get
            {
                return this._returnToTextBox;
            }
        }

        public int SourceColumnToReturnPostition
        {
            get
            {
                return this._sourceColumnToReturnPostition;
            }
        }

        public ReturnToTextBoxOption(TextBox returnToTextBox, int sourceColumnToReturnPostition)
        {
            _returnToTextBox = returnToTextBox;
            _sourceColumnToReturnPostition = sourceColumnToReturnPostition;
        }
    }
}
