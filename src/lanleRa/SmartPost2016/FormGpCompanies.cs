/*
 * Fills one grid row per company of the routine, in the order of Companies, with the Selected flag
 * in the check box column. OK copies each box back to the company at the same index, so the grid
 * must keep that row order. Cancel closes through its DialogResult and leaves the routine
 * untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Chooses the companies a routine posts in: each of the routine's companies with its Selected
    /// flag. OK keeps the ticks on the routine, which Save stores; Cancel leaves it as it was.
    /// </summary>
    public class FormGpCompanies : Microsoft.Dexterity.Shell.DexUIForm
    {
        private readonly PostingRoutine _postingRoutine;

        public FormGpCompanies(PostingRoutine postingRoutine)
        {
            InitializeComponent();
            _postingRoutine = postingRoutine;
            foreach (GpCompany company in postingRoutine.Companies)
            {
                dataGridView1.Rows.Add(company.Selected, company.CompanyName, company.InterCompanyId);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Commits a check box that is still being edited; without it, the last click would not
            // yet be in the cell's Value.
            dataGridView1.EndEdit();
            for (int i = 0; i < _postingRoutine.Companies.Count; i++)
            {
                // Row i is read for company i because the constructor added rows in the order of
                // Companies.
                _postingRoutine.Companies[i].Selected = (bool)dataGridView1.Rows[i].Cells[0].Value;
            }
            DialogResult = DialogResult.OK;
            Close();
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
            this.dataGridView1 = new DataGridView();
            this.colSelected = new DataGridViewCheckBoxColumn();
            this.colCompanyName = new DataGridViewTextBoxColumn();
            this.colInterCompanyId = new DataGridViewTextBoxColumn();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.colSelected, this.colCompanyName, this.colInterCompanyId });
            this.dataGridView1.Location = new Point(12, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new Size(360, 200);
            this.dataGridView1.TabIndex = 0;
            // 
            // colSelected
            // 
            this.colSelected.FillWeight = 20;
            this.colSelected.HeaderText = "Post";
            this.colSelected.Name = "colSelected";
            // 
            // colCompanyName
            // 
            this.colCompanyName.FillWeight = 60;
            this.colCompanyName.HeaderText = "Company";
            this.colCompanyName.Name = "colCompanyName";
            this.colCompanyName.ReadOnly = true;
            // 
            // colInterCompanyId
            // 
            this.colInterCompanyId.FillWeight = 30;
            this.colInterCompanyId.HeaderText = "Intercompany Id";
            this.colInterCompanyId.Name = "colInterCompanyId";
            this.colInterCompanyId.ReadOnly = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Location = new Point(216, 220);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 220);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // FormGpCompanies
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 255);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGpCompanies";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Companies";
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        private DataGridView dataGridView1;
        private DataGridViewCheckBoxColumn colSelected;
        private DataGridViewTextBoxColumn colCompanyName;
        private DataGridViewTextBoxColumn colInterCompanyId;
        private Button btnOk;
        private Button btnCancel;
    }
}
