/*
 * Shows which batches the posting routines would pick up, filtered by routine, by a next-run date
 * and time range, and by company. On load every filter is reset to its "All" state and the grid
 * columns are built. The display button runs each routine's preview query for each of its
 * companies, gathers the rows into one DataTable and binds it to the grid. The lookup buttons fill
 * the read-only text boxes that the display handler filters on, and toggling any "All" radio
 * button clears the grid. Companies whose query throws are recorded in a list on GPQueryHelper so
 * that later routines skip them, and they are reported in one message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Dexterity.Shell;

namespace lanleRa.SmartPost2016
{
    public partial class FormPreview : DexUIForm
    {
        /// <summary>
        /// Set when any company query throws during the current display run, and read at its end to
        /// decide whether to show the message; reset at each click.
        /// </summary>
        private bool _errorfound;
        /// <summary>
        /// Names of the companies whose query failed in the current run, in failure order, for the
        /// message text.
        /// </summary>
        private IList<string> _failureCompanies;
        public FormPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passing true to each handler matches the "All" radio buttons the designer checks, so the
        /// lookups and pickers start disabled and the filter boxes start empty.
        /// </summary>
        private void FormPreview_Load(object sender, EventArgs e)
        {
            RoutineHelper.CentreWindowsForm(this);
            RoutineChanged(true);
            DateTimeChanged(true);
            CompanyChanged(true);
            SetupDataGrid();
        }

        private void btnDisplay_Click(object sender, EventArgs e)
        {
            // All failure state, including the list shared on GPQueryHelper, is reset so that
            // companies that failed in an earlier run are queried again.
            _failureCompanies = new List<string>();
            _errorfound = false;
            GPQueryHelper.PostingErrorCompanies = new List<string>();

            // txtRoutine is filled only by the lookup and is cleared when "All" is chosen, so an
            // empty box means every routine; otherwise the Id must match exactly.
            IList<PostingRoutine> filteredList = !String.IsNullOrEmpty(txtRoutine.Text) ? EntityBase.GetList<PostingRoutine>().Where(x => x.Id == txtRoutine.Text).ToList() : EntityBase.GetList<PostingRoutine>();
            IList<PostingRoutine> subfilteredList;
            if (!rbtnDateAll.Checked)
            {
                // Joins the calendar date from the date picker with the clock time from the time
                // picker: a chosen day plus 14:30:00 gives that day at 14:30:00.
                DateTime fromDate = new DateTime(dtDateFrom.Value.Year, dtDateFrom.Value.Month,dtDateFrom.Value.Day, dtTimeFrom.Value.Hour, dtTimeFrom.Value.Minute, dtTimeFrom.Value.Second);
                DateTime toDate = new DateTime(dtDateTo.Value.Year, dtDateTo.Value.Month, dtDateTo.Value.Day,dtTimeTo.Value.Hour, dtTimeTo.Value.Minute, dtTimeTo.Value.Second);
                // Routines whose NextRunDateString is "Immediate" always pass; the others need a
                // NextRunDateTime inside the inclusive range, so a from value later than the to
                // value leaves only the immediate routines.
                subfilteredList = filteredList.Where(x => x.NextRunDateString == "Immediate" || (x.ScheduleMaster.NextRunDateTime >= fromDate && x.ScheduleMaster.NextRunDateTime <= toDate)).ToList();
            }
            else
            {
                subfilteredList = filteredList;
            }

            DataTable main = BuildMainTable();

            foreach (PostingRoutine post in subfilteredList)
            {
                // Filters on the hidden txtCompanyTemp, which holds the intercompany id returned
                // by the lookup, not on the company name shown to the user.
                IList<GpCompany> filteredGpCompanies = !String.IsNullOrEmpty(txtCompanyTemp.Text) ? post.Companies.Where(x => x.InterCompanyId == txtCompanyTemp.Text).ToList() : post.Companies;

                foreach (GpCompany gpCompany in filteredGpCompanies)
                {
                    // A company that already failed for an earlier routine is skipped, so it is
                    // queried, and listed in the message, only once per run.
                    var exist = GPQueryHelper.PostingErrorCompanies.Any(x => x == gpCompany.InterCompanyId);
                    if (exist)
                        continue;

                    DataTable detail;

                    try
                    {
                        // Runs the routine's preview query for this company, identified by its
                        // intercompany id.
                        detail = GPQueryHelper.ExecuteSqlDataTable(post.GetBatchSelectionQueryPreview(), gpCompany.InterCompanyId);
                    }
                    catch (Exception)
                    {
                        // Any exception counts as a failure: the id goes on the shared skip list,
                        // the name is kept for the message, and the loop moves to the next
                        // company.
                        GPQueryHelper.PostingErrorCompanies.Add(gpCompany.InterCompanyId);
                        _failureCompanies.Add(gpCompany.CompanyName);
                        _errorfound = true;
                        continue;
                    }


                    // Each result row must have BACHNUMB, BCHSOURC and NUMOFTRX columns; the
                    // object array follows the column order of BuildMainTable and tags each batch
                    // with its routine and company.
                    foreach (DataRow row in detail.Rows)
                    {
                        main.Rows.Add(new object[]
                        {
                            row["BACHNUMB"].ToString().Trim(),
                            row["BCHSOURC"].ToString().Trim(),
                            row["NUMOFTRX"].ToString().Trim(),
                            post.Id,
                            post.NextRunDateString,
                            gpCompany.CompanyName
                        });


                    }
                }
            }
            if (_errorfound)
            {
                string failureCompanies = string.Empty;
                // Puts a comma and a line break between names but not after the last one, so the
                // names A and B become "A," then "B" on the next line.
                foreach (string l in _failureCompanies)
                {
                    if (!String.IsNullOrEmpty(failureCompanies))
                        failureCompanies += "," + Environment.NewLine;

                    failureCompanies += l;
                }
                MessageBox.Show(
                    string.Format(
                        "The current user does not have access to the following companies. All batches from these companies will not be displayed. " + Environment.NewLine + failureCompanies
                    ), "SmartPost", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // The grid columns match the table columns through DataPropertyName, so the fixed
            // columns from SetupDataGrid show the new data.
            dataGridView1.DataSource = main;
        }

        /// <summary>
        /// This fires both when "All" is checked and when it is unchecked; in the two-button group,
        /// unchecking it means the select option was chosen.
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
            // The value in result column 0 of the row chosen in the lookup is written into
            // txtRoutine.
            List<ReturnToTextBoxOption> list = new List<ReturnToTextBoxOption> { new ReturnToTextBoxOption(txtRoutine, 0) };
            List<ColumnOption> columnOptions = new List<ColumnOption> { new ColumnOption("Routine", "Routine", true, 70) };

            string sql = "Select PostingRoutineId from SmartPost_PostingRoutine";
            sql = sql + " order by PostingRoutineId";
            var dtRoutine = EntityBase.ReturnSQLResults(sql);

            DataTableLookupOption option = new DataTableLookupOption(dtRoutine, "Routine Lookup", "Routines", list, columnOptions);

            // The lookup is modal, and it is disposed after it closes because a form shown with
            // ShowDialog is not disposed when it closes.
            FormLookup formLookup = new FormLookup(option);
            formLookup.ShowDialog();
            formLookup.Dispose();
        }

        private void btnCompanyLookup_Click(object sender, EventArgs e)
        {
            List<ReturnToTextBoxOption> returnOptions = new List<ReturnToTextBoxOption>();
            // Result column 1 goes to the visible name box and column 2 to the hidden id box that
            // the display filter reads.
            ReturnToTextBoxOption companyNameOption = new ReturnToTextBoxOption(txtCompany, 1);
            ReturnToTextBoxOption companyIdOption = new ReturnToTextBoxOption(txtCompanyTemp, 2);
            returnOptions.Add(companyNameOption);
            returnOptions.Add(companyIdOption);
            List<ColumnOption> columnOptions = new List<ColumnOption> { new ColumnOption("CMPNYNAM", "Company", true, 70), new ColumnOption("INTERID", "Intercompany Id", true, 70) };
            var companies = GPQueryHelper.GetAllCompanies();
            // The lookup gets a copy of the first table, not the table inside the returned
            // DataSet.
            DataTableLookupOption option = new DataTableLookupOption(companies.Tables[0].Copy(), "Company Lookup", "Companies", returnOptions, columnOptions);

            FormLookup lookup = new FormLookup(option);
            lookup.ShowDialog();
            lookup.Dispose();
        }

        private void SetupDataGrid()
        {
            // Clearing first keeps repeated calls from ClearGrid adding the columns twice.
            dataGridView1.Columns.Clear();

            DataGridViewColumn column1 = new DataGridViewTextBoxColumn
            {
                Name = "Batch Number",
                DataPropertyName = "BatchNumber",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                ReadOnly = true
            };

            DataGridViewColumn column2 = new DataGridViewTextBoxColumn
            {
                Name = "Batch Source",
                DataPropertyName = "BatchSource",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                ReadOnly = true
            };

            DataGridViewColumn column3 = new DataGridViewTextBoxColumn
            {
                Name = "No. of Trx",
                DataPropertyName = "NUMOFTRX",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                ReadOnly = true
            };

            DataGridViewColumn column4 = new DataGridViewTextBoxColumn
            {
                Name = "Routine",
                DataPropertyName = "Routine",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                ReadOnly = true
            };

            // This column holds the routine's NextRunDateString text, which is "Immediate" for
            // routines with no scheduled time.
            DataGridViewColumn column5 = new DataGridViewTextBoxColumn
            {
                Name = "Next Run",
                DataPropertyName = "NextRunDateTime",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                ReadOnly = true
            };
            DataGridViewColumn column6 = new DataGridViewTextBoxColumn
            {
                Name = "Company",
                DataPropertyName = "Company",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                ReadOnly = true
            };
            dataGridView1.Columns.Add(column1);
            dataGridView1.Columns.Add(column2);
            dataGridView1.Columns.Add(column3);
            dataGridView1.Columns.Add(column4);
            dataGridView1.Columns.Add(column5);
            dataGridView1.Columns.Add(column6);
        }

        private void ClearGrid()
        {
            // The grid is unbound before its columns are rebuilt, which leaves an empty grid until
            // the next display.
            dataGridView1.DataSource = null;
            SetupDataGrid();
        }

        private void RoutineChanged(bool all)
        {
            ClearGrid();
            // An empty box makes the display handler fall back to every routine; the lookup can
            // only be used while a specific routine is wanted.
            txtRoutine.Text = string.Empty;
            if (all)
            {
                btnRoutineLookup.Enabled = false;
            }
            else
            {
                btnRoutineLookup.Enabled = true;
            }
        }

        private void DateTimeChanged(bool all)
        {
            // The pickers keep their values while disabled; the display handler reads them only
            // when "All" is unchecked.
            ClearGrid();

            if (all)
            {
                dtDateFrom.Enabled = false;
                dtDateTo.Enabled = false;
                dtTimeFrom.Enabled = false;
                dtTimeTo.Enabled = false;
            }
            else
            {
                dtDateFrom.Enabled = true;
                dtDateTo.Enabled = true;
                dtTimeFrom.Enabled = true;
                dtTimeTo.Enabled = true;
            }
        }

        private void CompanyChanged(bool all)
        {
            ClearGrid();
            txtCompany.Text = string.Empty;
            // Both boxes are cleared so that the hidden id can't keep filtering after the visible
            // name is gone.
            txtCompanyTemp.Text = string.Empty;
            if (all)
            {
                btnCompanyLookup.Enabled = false;
            }
            else
            {
                btnCompanyLookup.Enabled = true;
            }
        }

        private DataTable BuildMainTable()
        {
            // The columns have no type, so every value is stored as given; their names must match
            // the DataPropertyName values set in SetupDataGrid.
            var dt = new DataTable();
            dt.Columns.Add("BatchNumber");
            dt.Columns.Add("BatchSource");
            dt.Columns.Add("NUMOFTRX");
            dt.Columns.Add("Routine");
            dt.Columns.Add("NextRunDateTime");
            dt.Columns.Add("Company");
            return dt;
        }


    }
}
