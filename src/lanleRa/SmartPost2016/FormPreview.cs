/*
 * Shows a preview of the batches that posting routines would select in each of their companies.
 * Results can be filtered by routine ID, by a next-run date and time range, and by company. Each
 * filter has an "All" radio button that enables or disables its lookup button or pickers through
 * the matching Changed method, and each Changed method also clears the grid. On Redisplay,
 * btnDisplay_Click filters the routines, runs each routine's preview query once per company,
 * copies the returned rows into a new table whose columns match SetupDataGrid's DataPropertyNames,
 * and binds that table. Companies whose query throws are recorded in GPQueryHelper's shared list
 * and in the form's own list, then reported together in one message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// A Dexterity shell form whose filter text boxes are filled only through the lookup dialogs,
    /// since InitializeComponent makes them read-only and disabled.
    /// </summary>
    public class FormPreview : Microsoft.Dexterity.Shell.DexUIForm
    {
        public FormPreview()
        {
           
            InitializeComponent();

        }

        /// <summary>
        /// Set by btnDisplay_Click when any company query throws, and it decides whether the
        /// failure message appears.
        /// </summary>
        private bool _errorfound;
        /// <summary>
        /// Display names of the companies whose query failed during the current display, in the
        /// order they failed.
        /// </summary>
        private IList<string> _failureCompanies;

        
        /// <summary>
        /// Each Changed call clears the grid and sets its controls to match the "All" option, which
        /// starts checked, so the filters begin disabled and empty.
        /// </summary>
        private void FormPreview_Load(object sender, EventArgs e)
        {

            // In InitializeComponent the "All" buttons are set Checked before their CheckedChanged
            // handlers are attached, so no handler runs at startup. The explicit calls below apply
            // the starting state instead.
            RoutineHelper.CentreWindowsForm(this);


            // ClearGrid rebuilds the columns each time, and SetupDataGrid runs once more after
            // these calls.
            RoutineChanged(true);
            DateTimeChanged(true);
            CompanyChanged(true);

            SetupDataGrid();
        }

        private void btnDisplay_Click(object sender, EventArgs e)
        {


            // Both failure lists are reset on every display so companies that failed on an earlier
            // run are queried again.
            _failureCompanies=new List<string>();
            _errorfound = false;

            //Contains problematic companies
            GPQueryHelper.PostingErrorCompanies = new List<string>();
            


 
            // An empty routine box means no routine filter; otherwise only the routine whose Id
            // matches exactly is kept, so an Id with no match gives an empty preview.
            IList<PostingRoutine> routines = !string.IsNullOrEmpty(txtRoutine.Text) ? EntityBase.GetList<PostingRoutine>().Where(x => x.Id == txtRoutine.Text).ToList() : EntityBase.GetList<PostingRoutine>();
            
            //Get by date range
            IList<PostingRoutine> routinesByDate;
            // With "All" checked, no date filter applies, so a routine is listed whatever its next
            // run time.
            if (rbtnDateAll.Checked)
            {
                routinesByDate = routines;
            }
            else
            {

                // The date picker supplies only the day and the time picker only the time, so the
                // two are combined into one bound. For example a date of 5 March and a time of
                // 14:30:00 give 5 March 14:30:00.
                DateTime fromDate = new DateTime(dtDateFrom.Value.Year, dtDateFrom.Value.Month, dtDateFrom.Value.Day,
                    dtTimeFrom.Value.Hour, dtTimeFrom.Value.Minute, dtTimeFrom.Value.Second);

                // The upper bound is inclusive and keeps its seconds, so a routine due exactly at
                // the "to" time is still listed.
                DateTime toDate = new DateTime(dtDateTo.Value.Year, dtDateTo.Value.Month, dtDateTo.Value.Day,
                   dtTimeTo.Value.Hour, dtTimeTo.Value.Minute, dtTimeTo.Value.Second);


                //Schedule

                routinesByDate = routines.Where(
                    x =>
                        x.NextRunDateString == "Immediate" ||
                        ((x.ScheduleMaster.NextRunDateTime >= fromDate) &&
                         (x.ScheduleMaster.NextRunDateTime <= toDate))).ToList();

                
            }


                // A new table is built for each display, so rows from an earlier run never mix
                // with the current one.
                DataTable previewTable = BuildMainTable();


             
                // The company filter compares against the hidden intercompany ID box, not the
                // visible name. A routine that does not include the chosen company adds no rows.
                foreach (PostingRoutine postingRoutine in routinesByDate)
                {
                    //Filter out the companies
                    IList<GpCompany> companies = !string.IsNullOrEmpty(txtCompanyTemp.Text) ?
                         postingRoutine.Companies.Where(x => x.InterCompanyId == txtCompanyTemp.Text).ToList() :
                         postingRoutine.Companies;
                   


//Go to each company and get the list of batches
                foreach (var gpCompany in companies)
                {
                    //Companies that already failed are skipped
                    if (GPQueryHelper.PostingErrorCompanies.Any(x => x == gpCompany.InterCompanyId)) continue;


                    DataTable postingBatches;
                    // A failure here drops only this company's batches, not the whole preview; the
                    // company is also recorded in PostingErrorCompanies so later routines sharing
                    // it skip the query instead of failing again.
                    try
                    {
                        // A company that belongs to several routines is queried once per routine,
                        // because the query text comes from each routine.
                        postingBatches = GPQueryHelper.ExecuteSqlDataTable(postingRoutine.GetBatchSelectionQueryPreview(), gpCompany.InterCompanyId);
                    }
                    catch (Exception)
                    {
                        // PostingErrorCompanies is keyed by intercompany ID for the skip check,
                        // while _failureCompanies holds the display name for the message.
                        GPQueryHelper.PostingErrorCompanies.Add(gpCompany.InterCompanyId);
                        _failureCompanies.Add(gpCompany.CompanyName);
                        _errorfound = true;
                        continue;
                    }

                    foreach (DataRow row in postingBatches.Rows)
                    {
                        // Batch number, source and transaction count are trimmed because the query
                        // returns padded values; the column order here must match BuildMainTable.
                        previewTable.Rows.Add(row["BACHNUMB"].ToString().Trim(),
                            row["BCHSOURC"].ToString().Trim(),
                            row["NUMOFTRX"].ToString().Trim(),
                            postingRoutine.Id,
                            postingRoutine.NextRunDateString,
                            gpCompany.CompanyName);
                    }
                }
            }

            if (_errorfound)
            {
                // Builds one name per line, with a comma ending every line but the last, so three
                // failed companies give "A,\nB,\nC".
                string companyList = string.Empty;
                foreach (string companyName in _failureCompanies)
                {
                    if (!string.IsNullOrEmpty(companyList))
                    {
                        companyList = companyList + "," + Environment.NewLine;
                    }
                    companyList = companyList + companyName;
                }

                // The message appears only once, after every routine has been processed. The grid
                // is still bound afterwards with the batches that did load.
                MessageBox.Show("The current user does not have access to the following companies. All batches from these companies will not be displayed. " + Environment.NewLine + companyList,
                    "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // Binding happens after all companies are read, so the grid shows nothing partial
            // while queries run.
            dataGridView1.DataSource = previewTable;
        }

        /// <summary>
        /// CheckedChanged fires both when "All" becomes checked and when it becomes unchecked.
        /// Picking "Routine" therefore passes false and enables the lookup. Only the "All" buttons
        /// are wired, and the other button in each group acts through them.
        /// </summary>
        private void rbtnRoutineAll_CheckedChanged(object sender, EventArgs e)
        {
            RoutineChanged(rbtnRoutineAll.Checked);
        }

        private void rbtnDateAll_CheckedChanged(object sender, EventArgs e)
        {
            DateTimeChanged(rbtnDateAll.Checked);
        }

        private void rbtnCompanyAll_CheckedChanged(object sender, EventArgs e)
        {
            CompanyChanged(rbtnCompanyAll.Checked);
        }

        private void btnRoutineLookup_Click(object sender, EventArgs e)
        {
            // The lookup copies column 0 of the chosen row, which is the only column the query
            // below returns, into txtRoutine.
            List<ReturnToTextBoxOption> returnOptions = new List<ReturnToTextBoxOption>
            {
                new ReturnToTextBoxOption(txtRoutine, 0)
            };
            List<ColumnOption> columnOptions = new List<ColumnOption>
            {
                new ColumnOption("Routine", "Routine", true, 70)
            };

            // Ordering by ID makes the lookup list routines in sorted order.
            string sql = "Select PostingRoutineId from SmartPost_PostingRoutine";
            sql += " order by PostingRoutineId";
            System.Collections.IList results = EntityBase.ReturnSQLResults(sql);

            // The dialog is modal, so txtRoutine is filled before ShowDialog returns, and the form
            // is disposed right after.
            DataTableLookupOption lookupOption = new DataTableLookupOption(results, "Routine Lookup", "Routines", returnOptions, columnOptions);
            FormLookup formLookup = new FormLookup(lookupOption);
            formLookup.ShowDialog();
            formLookup.Dispose();
        }

        /// <summary>
        /// The lookup fills the visible name box from column 1 and the hidden txtCompanyTemp from
        /// column 2; filtering uses the hidden intercompany ID, not the name.
        /// </summary>
        private void btnCompanyLookup_Click(object sender, EventArgs e)
        {
            List<ReturnToTextBoxOption> returnOptions = new List<ReturnToTextBoxOption>();
            ReturnToTextBoxOption companyNameOption = new ReturnToTextBoxOption(txtCompany, 1);
            ReturnToTextBoxOption companyIdOption = new ReturnToTextBoxOption(txtCompanyTemp, 2);
            returnOptions.Add(companyNameOption);
            returnOptions.Add(companyIdOption);

            List<ColumnOption> columnOptions = new List<ColumnOption>
            {
                new ColumnOption("CMPNYNAM", "Company", true, 70),
                new ColumnOption("INTERID", "Intercompany Id", true, 70)
            };

            // Only the first table of the returned DataSet is shown in the lookup.
            DataSet companies = GPQueryHelper.GetAllCompanies();
            // A copy of the table is handed to the lookup so the form works on its own table
            // rather than the one inside the returned DataSet.
            DataTableLookupOption lookupOption = new DataTableLookupOption(companies.Tables[0].Copy(), "Company Lookup", "Companies", returnOptions, columnOptions);
            FormLookup formLookup = new FormLookup(lookupOption);
            formLookup.ShowDialog();
            formLookup.Dispose();
        }

        /// <summary>
        /// Each DataPropertyName must match a column name in BuildMainTable, or that grid column
        /// shows empty.
        /// </summary>
        private void SetupDataGrid()
        {
            dataGridView1.Columns.Clear();

            DataGridViewColumn colBatchNumber = new DataGridViewTextBoxColumn { Name = "Batch Number", DataPropertyName = "BatchNumber", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, ReadOnly = true };
            DataGridViewColumn colBatchSource = new DataGridViewTextBoxColumn { Name = "Batch Source", DataPropertyName = "BatchSource", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, ReadOnly = true };
            // This column keeps the query's own name, NUMOFTRX, which BuildMainTable uses too.
            // Renaming one side leaves the transaction count column empty.
            DataGridViewColumn colNumberOfTrx = new DataGridViewTextBoxColumn { Name = "No. of Trx", DataPropertyName = "NUMOFTRX", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, ReadOnly = true };
            DataGridViewColumn colRoutine = new DataGridViewTextBoxColumn { Name = "Routine", DataPropertyName = "Routine", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, ReadOnly = true };
            // Shows the routine's NextRunDateString text, which can be "Immediate", not the
            // scheduled DateTime.
            DataGridViewColumn colNextRun = new DataGridViewTextBoxColumn { Name = "Next Run", DataPropertyName = "NextRunDateTime", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, ReadOnly = true };
            DataGridViewColumn colCompany = new DataGridViewTextBoxColumn { Name = "Company", DataPropertyName = "Company", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, ReadOnly = true };

            dataGridView1.Columns.Add(colBatchNumber);
            dataGridView1.Columns.Add(colBatchSource);
            dataGridView1.Columns.Add(colNumberOfTrx);
            dataGridView1.Columns.Add(colRoutine);
            dataGridView1.Columns.Add(colNextRun);
            dataGridView1.Columns.Add(colCompany);
        }

        /// <summary>
        /// Clearing the DataSource alone would leave the columns in place, so the columns are
        /// rebuilt as well.
        /// </summary>
        private void ClearGrid()
        {
            // Unbinding first removes the old rows before SetupDataGrid clears and re-adds the
            // columns.
            dataGridView1.DataSource = null;
            SetupDataGrid();
        }

        /// <summary>
        /// Switching between "All" and a single routine always empties the box, so a routine chosen
        /// earlier is not applied after "All" is picked again.
        /// </summary>
        private void RoutineChanged(bool all)
        {
            ClearGrid();
            txtRoutine.Text = string.Empty;
            btnRoutineLookup.Enabled = !all;
        }

        /// <summary>
        /// Unlike the other two Changed methods, this one leaves the picker values untouched, so a
        /// range chosen earlier is still there when the pickers are enabled again.
        /// </summary>
        private void DateTimeChanged(bool all)
        {
            ClearGrid();
            dtDateFrom.Enabled = !all;
            dtDateTo.Enabled = !all;
            dtTimeFrom.Enabled = !all;
            dtTimeTo.Enabled = !all;
        }

        /// <summary>
        /// Both the name and the hidden ID are cleared together, since only the ID drives the
        /// company filter.
        /// </summary>
        private void CompanyChanged(bool all)
        {
            ClearGrid();
            txtCompany.Text = string.Empty;
            txtCompanyTemp.Text = string.Empty;
            btnCompanyLookup.Enabled = !all;
        }

        /// <summary>
        /// Every column is untyped, so the transaction count is stored and shown as text.
        /// </summary>
        private DataTable BuildMainTable()
        {
            // The column order must match the order of values in btnDisplay_Click's Rows.Add,
            // because rows are added by position, not by name.
            return new DataTable
            {
                Columns = { "BatchNumber", "BatchSource", "NUMOFTRX", "Routine", "NextRunDateTime", "Company" }
            };
        }

        private IContainer components = null;

        /// <summary>
        /// The components container is disposed only on an explicit dispose, and the base form
        /// always runs its own cleanup afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with every "All" button checked and the routine and company boxes
        /// disabled and read-only, so those boxes change only through lookups and the Changed
        /// methods. Both time pickers start at midnight, which means a date range with untouched
        /// time pickers runs from midnight to midnight. txtCompanyTemp is made invisible so it can
        /// carry the intercompany ID without being shown.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormPreview));
            this.dataGridView1 = new DataGridView();
            this.btnDisplay = new Button();
            this.grpRoutine = new GroupBox();
            this.btnRoutineLookup = new Button();
            this.txtRoutine = new TextBox();
            this.rbtnRoutineSelect = new RadioButton();
            this.rbtnRoutineAll = new RadioButton();
            this.grpDate = new GroupBox();
            this.label1 = new Label();
            this.dtTimeTo = new DateTimePicker();
            this.dtDateTo = new DateTimePicker();
            this.dtTimeFrom = new DateTimePicker();
            this.dtDateFrom = new DateTimePicker();
            this.rbtnDateSelect = new RadioButton();
            this.rbtnDateAll = new RadioButton();
            this.grpCompany = new GroupBox();
            this.btnCompanyLookup = new Button();
            this.txtCompany = new TextBox();
            this.rbtnCompanySelect = new RadioButton();
            this.rbtnCompanyAll = new RadioButton();
            this.txtCompanyTemp = new TextBox();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.grpRoutine.SuspendLayout();
            this.grpDate.SuspendLayout();
            this.grpCompany.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = SystemColors.GradientInactiveCaption;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(12, 184);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new Size(742, 303);
            this.dataGridView1.TabIndex = 0;
            // 
            // btnDisplay
            // 
            this.btnDisplay.BackColor = Color.Transparent;
            this.dexButtonProvider.SetButtonType(this.btnDisplay, Microsoft.Dexterity.Shell.DexButtonType.ToolbarWithSeparator);
            this.btnDisplay.FlatAppearance.BorderSize = 0;
            this.btnDisplay.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnDisplay.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnDisplay.FlatStyle = FlatStyle.Flat;
            this.btnDisplay.Image = ((Image)(resources.GetObject("btnDisplay.Image")));
            this.btnDisplay.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnDisplay.Location = new Point(0, 0);
            this.btnDisplay.Margin = new Padding(0);
            this.btnDisplay.Name = "btnDisplay";
            this.btnDisplay.Size = new Size(83, 24);
            this.btnDisplay.TabIndex = 1;
            this.btnDisplay.Text = "Redisplay";
            this.btnDisplay.TextAlign = ContentAlignment.MiddleRight;
            this.btnDisplay.UseVisualStyleBackColor = false;
            this.btnDisplay.Click += new EventHandler(this.btnDisplay_Click);
            // 
            // grpRoutine
            // 
            this.grpRoutine.Controls.Add(this.btnRoutineLookup);
            this.grpRoutine.Controls.Add(this.txtRoutine);
            this.grpRoutine.Controls.Add(this.rbtnRoutineSelect);
            this.grpRoutine.Controls.Add(this.rbtnRoutineAll);
            this.grpRoutine.Location = new Point(12, 44);
            this.grpRoutine.Name = "grpRoutine";
            this.grpRoutine.Size = new Size(367, 53);
            this.grpRoutine.TabIndex = 2;
            this.grpRoutine.TabStop = false;
            this.grpRoutine.Text = "Routine";
            // 
            // btnRoutineLookup
            // 
            this.btnRoutineLookup.BackColor = Color.Transparent;
            this.btnRoutineLookup.FlatAppearance.BorderColor = Color.FromArgb(171, 173, 179);
            this.btnRoutineLookup.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnRoutineLookup.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnRoutineLookup.FlatStyle = FlatStyle.Flat;
            this.btnRoutineLookup.Image = ((Image)(resources.GetObject("btnRoutineLookup.Image")));
            this.btnRoutineLookup.Location = new Point(337, 19);
            this.btnRoutineLookup.Name = "btnRoutineLookup";
            this.btnRoutineLookup.Size = new Size(20, 20);
            this.btnRoutineLookup.TabIndex = 53;
            this.btnRoutineLookup.TabStop = false;
            this.btnRoutineLookup.UseVisualStyleBackColor = false;
            this.btnRoutineLookup.Click += new EventHandler(this.btnRoutineLookup_Click);
            // 
            // txtRoutine
            // 
            this.txtRoutine.Enabled = false;
            this.txtRoutine.Location = new Point(138, 19);
            this.txtRoutine.Name = "txtRoutine";
            this.txtRoutine.ReadOnly = true;
            this.txtRoutine.Size = new Size(200, 20);
            this.txtRoutine.TabIndex = 2;
            // 
            // rbtnRoutineSelect
            // 
            this.rbtnRoutineSelect.AutoSize = true;
            this.rbtnRoutineSelect.Location = new Point(58, 19);
            this.rbtnRoutineSelect.Name = "rbtnRoutineSelect";
            this.rbtnRoutineSelect.Size = new Size(62, 17);
            this.rbtnRoutineSelect.TabIndex = 1;
            this.rbtnRoutineSelect.Text = "Routine";
            this.rbtnRoutineSelect.UseVisualStyleBackColor = true;
            // 
            // rbtnRoutineAll
            // 
            this.rbtnRoutineAll.AutoSize = true;
            this.rbtnRoutineAll.Checked = true;
            this.rbtnRoutineAll.Location = new Point(16, 19);
            this.rbtnRoutineAll.Name = "rbtnRoutineAll";
            this.rbtnRoutineAll.Size = new Size(36, 17);
            this.rbtnRoutineAll.TabIndex = 0;
            this.rbtnRoutineAll.TabStop = true;
            this.rbtnRoutineAll.Text = "All";
            this.rbtnRoutineAll.UseVisualStyleBackColor = true;
            this.rbtnRoutineAll.CheckedChanged += new EventHandler(this.rbtnRoutineAll_CheckedChanged);
            // 
            // grpDate
            // 
            this.grpDate.Controls.Add(this.label1);
            this.grpDate.Controls.Add(this.dtTimeTo);
            this.grpDate.Controls.Add(this.dtDateTo);
            this.grpDate.Controls.Add(this.dtTimeFrom);
            this.grpDate.Controls.Add(this.dtDateFrom);
            this.grpDate.Controls.Add(this.rbtnDateSelect);
            this.grpDate.Controls.Add(this.rbtnDateAll);
            this.grpDate.Location = new Point(12, 114);
            this.grpDate.Name = "grpDate";
            this.grpDate.Size = new Size(742, 46);
            this.grpDate.TabIndex = 3;
            this.grpDate.TabStop = false;
            this.grpDate.Text = " ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(330, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(20, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "To";
            // 
            // dtTimeTo
            // 
            this.dtTimeTo.CustomFormat = "";
            this.dtTimeTo.Format = DateTimePickerFormat.Time;
            this.dtTimeTo.Location = new Point(480, 15);
            this.dtTimeTo.MaxDate = new DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtTimeTo.MinDate = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtTimeTo.Name = "dtTimeTo";
            this.dtTimeTo.ShowUpDown = true;
            this.dtTimeTo.Size = new Size(84, 20);
            this.dtTimeTo.TabIndex = 7;
            this.dtTimeTo.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtDateTo
            // 
            this.dtDateTo.CustomFormat = " ";
            this.dtDateTo.Format = DateTimePickerFormat.Short;
            this.dtDateTo.Location = new Point(379, 15);
            this.dtDateTo.MaxDate = new DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtDateTo.MinDate = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtDateTo.Name = "dtDateTo";
            this.dtDateTo.Size = new Size(95, 20);
            this.dtDateTo.TabIndex = 6;
            // 
            // dtTimeFrom
            // 
            this.dtTimeFrom.CustomFormat = "";
            this.dtTimeFrom.Format = DateTimePickerFormat.Time;
            this.dtTimeFrom.Location = new Point(239, 15);
            this.dtTimeFrom.MaxDate = new DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtTimeFrom.MinDate = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtTimeFrom.Name = "dtTimeFrom";
            this.dtTimeFrom.ShowUpDown = true;
            this.dtTimeFrom.Size = new Size(84, 20);
            this.dtTimeFrom.TabIndex = 5;
            this.dtTimeFrom.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtDateFrom
            // 
            this.dtDateFrom.CustomFormat = " ";
            this.dtDateFrom.Format = DateTimePickerFormat.Short;
            this.dtDateFrom.Location = new Point(138, 15);
            this.dtDateFrom.MaxDate = new DateTime(2030, 12, 31, 0, 0, 0, 0);
            this.dtDateFrom.MinDate = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtDateFrom.Name = "dtDateFrom";
            this.dtDateFrom.Size = new Size(95, 20);
            this.dtDateFrom.TabIndex = 4;
            // 
            // rbtnDateSelect
            // 
            this.rbtnDateSelect.AutoSize = true;
            this.rbtnDateSelect.Location = new Point(58, 19);
            this.rbtnDateSelect.Name = "rbtnDateSelect";
            this.rbtnDateSelect.Size = new Size(48, 17);
            this.rbtnDateSelect.TabIndex = 3;
            this.rbtnDateSelect.Text = "From";
            this.rbtnDateSelect.UseVisualStyleBackColor = true;
            // 
            // rbtnDateAll
            // 
            this.rbtnDateAll.AutoSize = true;
            this.rbtnDateAll.Checked = true;
            this.rbtnDateAll.Location = new Point(16, 19);
            this.rbtnDateAll.Name = "rbtnDateAll";
            this.rbtnDateAll.Size = new Size(36, 17);
            this.rbtnDateAll.TabIndex = 3;
            this.rbtnDateAll.TabStop = true;
            this.rbtnDateAll.Text = "All";
            this.rbtnDateAll.UseVisualStyleBackColor = true;
            this.rbtnDateAll.CheckedChanged += new EventHandler(this.rbtnDateAll_CheckedChanged);
            // 
            // grpCompany
            // 
            this.grpCompany.Controls.Add(this.btnCompanyLookup);
            this.grpCompany.Controls.Add(this.txtCompany);
            this.grpCompany.Controls.Add(this.rbtnCompanySelect);
            this.grpCompany.Controls.Add(this.rbtnCompanyAll);
            this.grpCompany.Controls.Add(this.txtCompanyTemp);
            this.grpCompany.Location = new Point(391, 44);
            this.grpCompany.Name = "grpCompany";
            this.grpCompany.Size = new Size(363, 53);
            this.grpCompany.TabIndex = 4;
            this.grpCompany.TabStop = false;
            this.grpCompany.Text = "Company";
            // 
            // btnCompanyLookup
            // 
            this.btnCompanyLookup.BackColor = Color.Transparent;
            this.btnCompanyLookup.FlatAppearance.BorderColor = Color.FromArgb(171, 173, 179);
            this.btnCompanyLookup.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnCompanyLookup.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnCompanyLookup.FlatStyle = FlatStyle.Flat;
            this.btnCompanyLookup.Image = ((Image)(resources.GetObject("btnCompanyLookup.Image")));
            this.btnCompanyLookup.Location = new Point(322, 19);
            this.btnCompanyLookup.Name = "btnCompanyLookup";
            this.btnCompanyLookup.Size = new Size(20, 20);
            this.btnCompanyLookup.TabIndex = 54;
            this.btnCompanyLookup.TabStop = false;
            this.btnCompanyLookup.UseVisualStyleBackColor = false;
            this.btnCompanyLookup.Click += new EventHandler(this.btnCompanyLookup_Click);
            // 
            // txtCompany
            // 
            this.txtCompany.Enabled = false;
            this.txtCompany.Location = new Point(123, 19);
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.ReadOnly = true;
            this.txtCompany.Size = new Size(200, 20);
            this.txtCompany.TabIndex = 3;
            // 
            // rbtnCompanySelect
            // 
            this.rbtnCompanySelect.AutoSize = true;
            this.rbtnCompanySelect.Location = new Point(48, 20);
            this.rbtnCompanySelect.Name = "rbtnCompanySelect";
            this.rbtnCompanySelect.Size = new Size(69, 17);
            this.rbtnCompanySelect.TabIndex = 9;
            this.rbtnCompanySelect.Text = "Company";
            this.rbtnCompanySelect.UseVisualStyleBackColor = true;
            // 
            // rbtnCompanyAll
            // 
            this.rbtnCompanyAll.AutoSize = true;
            this.rbtnCompanyAll.Checked = true;
            this.rbtnCompanyAll.Location = new Point(6, 19);
            this.rbtnCompanyAll.Name = "rbtnCompanyAll";
            this.rbtnCompanyAll.Size = new Size(36, 17);
            this.rbtnCompanyAll.TabIndex = 9;
            this.rbtnCompanyAll.TabStop = true;
            this.rbtnCompanyAll.Text = "All";
            this.rbtnCompanyAll.UseVisualStyleBackColor = true;
            this.rbtnCompanyAll.CheckedChanged += new EventHandler(this.rbtnCompanyAll_CheckedChanged);
            // 
            // txtCompanyTemp
            // 
            this.txtCompanyTemp.BackColor = SystemColors.Window;
            this.txtCompanyTemp.BorderStyle = BorderStyle.None;
            this.txtCompanyTemp.Enabled = false;
            this.txtCompanyTemp.Location = new Point(123, 21);
            this.txtCompanyTemp.Name = "txtCompanyTemp";
            this.txtCompanyTemp.Size = new Size(70, 13);
            this.txtCompanyTemp.TabIndex = 5;
            this.txtCompanyTemp.Visible = false;
            // 
            // FormPreview
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(766, 523);
            this.Controls.Add(this.grpCompany);
            this.Controls.Add(this.grpDate);
            this.Controls.Add(this.grpRoutine);
            this.Controls.Add(this.btnDisplay);
            this.Controls.Add(this.dataGridView1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Location = new Point(0, 0);
            this.Name = "FormPreview";
            this.Text = "Preview";
            this.Load += new EventHandler(this.FormPreview_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.grpRoutine.ResumeLayout(false);
            this.grpRoutine.PerformLayout();
            this.grpDate.ResumeLayout(false);
            this.grpDate.PerformLayout();
            this.grpCompany.ResumeLayout(false);
            this.grpCompany.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The grid's columns are defined in code by SetupDataGrid rather than here, and each
        /// display rebinds it to a new table.
        /// </summary>
        private DataGridView dataGridView1;
        private Button btnDisplay;
        private GroupBox grpRoutine;
        private TextBox txtRoutine;
        private RadioButton rbtnRoutineSelect;
        private RadioButton rbtnRoutineAll;
        private GroupBox grpDate;
        private DateTimePicker dtDateFrom;
        private RadioButton rbtnDateSelect;
        private RadioButton rbtnDateAll;
        private DateTimePicker dtTimeFrom;
        private Label label1;
        private DateTimePicker dtTimeTo;
        private DateTimePicker dtDateTo;
        private GroupBox grpCompany;
        private TextBox txtCompany;
        private RadioButton rbtnCompanySelect;
        private RadioButton rbtnCompanyAll;
        private Button btnRoutineLookup;
        private Button btnCompanyLookup;
        private TextBox txtCompanyTemp;
    }
}
