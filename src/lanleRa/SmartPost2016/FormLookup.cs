/*
 * Builds one grid column per ColumnOption, hidden ones included, and binds them to the option's
 * GetData result. The Select button, Enter (the AcceptButton) and a double-click on a data row all
 * go through SelectRow. Cancel only closes through its DialogResult.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Lookup dialog: lists the option's rows and writes the chosen row into the option's text
    /// boxes. A return position is the index of a column of the option's data, so it reaches
    /// columns that the list does not show.
    /// </summary>
    public class FormLookup : Microsoft.Dexterity.Shell.DexUIForm
    {
        private readonly LookupOption _lookupOption;

        public FormLookup(LookupOption lookupOption)
        {
            InitializeComponent();
            _lookupOption = lookupOption;
            Text = lookupOption.WindowTitle;
            lblListTitle.Text = lookupOption.ListTitle;
            // AutoGenerateColumns is off in InitializeComponent, so only these columns appear.
            // DataPropertyName links each one to the data column of the same name.
            foreach (ColumnOption columnOption in lookupOption.ColumnOptions)
            {
                dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = columnOption.ColumnName,
                    DataPropertyName = columnOption.ColumnName,
                    HeaderText = columnOption.ColumnDescription,
                    Visible = columnOption.Visible,
                    FillWeight = columnOption.FillWeight
                });
            }
            dataGridView1.DataSource = lookupOption.GetData();
        }

        /// <summary>
        /// Writes the current row into the text boxes and closes. With no row nothing is written.
        /// </summary>
        private void SelectRow()
        {
            if (dataGridView1.CurrentRow == null) return;
            // The cast needs GetData to return a DataTable or DataView, because only those give
            // DataRowView items.
            DataRow row = ((DataRowView)dataGridView1.CurrentRow.DataBoundItem).Row;
            foreach (ReturnToTextBoxOption returnOption in _lookupOption.ReturnToOptions)
            {
                // Indexing by an integer reads the data column at that position, whatever the grid
                // shows. For example, position 2 reads the third column of the data even if that
                // column is hidden.
                returnOption.ReturnToTextBox.Text = row[returnOption.SourceColumnToReturnPostition].ToString();
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            SelectRow();
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on a column header gives RowIndex -1, so it does not select anything.
            if (e.RowIndex >= 0) SelectRow();
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblListTitle = new Label();
            this.dataGridView1 = new DataGridView();
            this.btnSelect = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblListTitle
            // 
            this.lblListTitle.AutoSize = true;
            this.lblListTitle.Location = new Point(12, 9);
            this.lblListTitle.Name = "lblListTitle";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Location = new Point(12, 28);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(360, 200);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSelect.Location = new Point(216, 236);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new Size(75, 23);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.Text = "Select";
            this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 236);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // FormLookup
            // 
            this.AcceptButton = this.btnSelect;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 271);
            this.Controls.Add(this.lblListTitle);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLookup";
            this.StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblListTitle;
        private DataGridView dataGridView1;
        private Button btnSelect;
        private Button btnCancel;
    }
}
