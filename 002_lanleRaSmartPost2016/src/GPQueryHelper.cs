/*
 * Wraps SQL access to a Dynamics GP installation for batch posting: one shared, lazily created
 * DataHelper connection runs statements against either the system database (DynamicsDbName) or a
 * company database, then switches back to the current company database (InterCompanyId) after each
 * statement. The batch checks (busy, active, posted, approved, posts through GL) are built on
 * that. They read SY00800 in the system database and SY00500, SY02300 and WF100002 in company
 * databases. The class also lists companies, switches GP's current company, and adds or removes
 * the user's ACTIVITY row for a company. All state is static and shared: the connection string
 * stays empty until InterCompanyId is set, and GpUserId and the login properties feed the ACTIVITY
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Applications.DynamicsDictionary;
using Microsoft.Dexterity.Bridge;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// Provides various functions to get and update data from
    /// dynamics SQL GP database.
    /// </summary>
    public static class GPQueryHelper
    {
        /// <summary>
        /// Created on the first read of Connection and replaced whenever that getter resets the
        /// connection; every query in this class runs through it.
        /// </summary>
        private static DataHelper _dataHelper;
        private static short _companyId;        
        /// <summary>
        /// Backs InterCompanyId. Its emptiness makes ConnectionString empty, and its value is the
        /// database every Execute method switches back to.
        /// </summary>
        private static string _intercompanyId;
        private static short _currentCompany;
        private static string _currentCompanyIntId;
        /// <summary>
        /// Backs DynamicsDbName, which is both the catalog in ConnectionString and the target of
        /// the system-level queries.
        /// </summary>
        private static string _dynamicsDbname;

        /// <summary>
        /// Written as the Language_ID column of the row CreateActivityRecord inserts.
        /// </summary>
        public static short LanguageID
        {
            get { return _languageid; }
            set { _languageid = value; }
        }
        
        /// <summary>
        /// Written unquoted as the SQLSESID column of the row CreateActivityRecord inserts.
        /// </summary>
        public static int SQLServerSessionID
        {
            get { return _sqlserversessionid; }
            set { _sqlserversessionid = value; }
        }
        
        /// <summary>
        /// Only the date part is used: CreateActivityRecord formats it as yyyyMMdd, so a login on
        /// the fifth of March of a year gives that year followed by 0305.
        /// </summary>
        public static DateTime LoginDate
        {
            get { return _logindate; }
            set { _logindate = value; }
        }

        /// <summary>
        /// Only hour, minute and second are used. They are attached to 1900-01-01 without zero
        /// padding, so 9:05:07 becomes "19000101 9:5:7.000".
        /// </summary>
        public static DateTime LoginTime
        {
            get { return _logintime; }
            set { _logintime = value; }
        }
        
        

        public enum SearchTypes
        {            
            GetAllTables = 1,
            GetTableWithNoRecord = 2
        }

        /// <summary>
        /// Compared with a batch header's Workflow_Status in isWorkflowApprovedForThisDocument.
        /// Numbers not listed here, such as 2 or 8, fall to that method's default and count as
        /// approved.
        /// </summary>
        public enum WorkflowStatus
        {
            NOT_SUBMITTED = 1,
            NO_ACTION_NEEDED = 3,
            PENDING_ACTION = 4,
            RECALLED = 5,
            COMPLETED = 6,
            REJECTED = 7,
            ACTIVATED = 9
        }

        #region Temporary Properties

        /// <summary>
        /// Backing fields for the login properties above; CreateActivityRecord reads them when it
        /// writes an ACTIVITY row.
        /// </summary>
        private static int _sqlserversessionid;
        private static DateTime _logindate;
        private static DateTime _logintime;
        private static short _languageid;
        #endregion
#region Public Properties


        /// <summary>
        /// Every Execute method reads this property several times per call, so each read may
        /// trigger the reset below.
        /// </summary>
        public static DataHelper Connection
        {
            get
            {
                // The helper is built from ConnectionString as it is at this moment, so
                // InterCompanyId and DynamicsDbName need their values before the first read.
                if (_dataHelper == null)
                {
                    _dataHelper = new DataHelper(ConnectionString);
                }
                try
                {
                    // When the connection is not open, the add-in's ResetConnection runs first.
                    // The property is then read again, so the helper returned is whatever the
                    // field holds after the reset.
                    if (_dataHelper != null && _dataHelper.DexConnection.State != ConnectionState.Open)
                    {
                        GpAddIn.GpAddIn.Instance.ResetConnection();
                        _dataHelper = Connection;
                    }
                }
                catch (Exception)
                {
                    // If inspecting the connection throws, it is handled the same way as a closed
                    // connection: reset, then read the property again.
                    GpAddIn.GpAddIn.Instance.ResetConnection();
                    _dataHelper = Connection;
                }
                return _dataHelper;
            }
            // Assigning replaces the helper directly; the open-state check only runs on the next
            // read.
            set { _dataHelper = value; }
        }

        public static short CompanyId
        {
            get { return _companyId; }
            set { _companyId = value; }
        }

        public static short CurrentCompany
        {
            get { return _currentCompany; }
            set { _currentCompany = value; }
        }

        public static string CurrentCompanyIntId
        {
            get { return _currentCompanyIntId; }
            set { _currentCompanyIntId = value; }
        }

        /// <summary>
        /// Used as the catalog of the connection string and as the USE target for queries on system
        /// tables such as SY00800, SY01500, DU000020 and ACTIVITY.
        /// </summary>
        public static string DynamicsDbName
        {
            get { return _dynamicsDbname; }
            set { _dynamicsDbname = value; }
        }

        /// <summary>
        /// Each Execute method ends with USE of this value, and GetPostingCompanies preselects the
        /// company whose InterId equals it.
        /// </summary>
        public static string InterCompanyId
        {
            get { return _intercompanyId; }
            set { _intercompanyId = value; }
        }        

        #endregion

        #region Public Methods

        public static string CompanyName { get; set; }

        /// <summary>
        /// Used in the ACTIVITY queries with its quotes doubled; it must be non-null before
        /// CreateActivityRecord or RemoveActivityRecord is called, because Replace is called on it.
        /// </summary>
        public static string GpUserId { get; set; }

        public static IList<string> PostingErrorCompanies { get; set; }
        

        /// <summary>
        /// An empty InterCompanyId yields an empty string instead of a malformed connection string.
        /// GP's SQL server name is placed in "data source" and DynamicsDbName in "initial catalog".
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(_intercompanyId))
                {
                    return string.Empty;
                }
                // The SQL server name is read from GP's globals on every access, so the string
                // reflects the current server rather than a cached value.
                return
                    string.Format(
                        "data source={0};initial catalog={1};integrated security=SSPI;persist security info=False;packet size=4096",
                        Microsoft.Dexterity.Applications.Dynamics.Globals.SqlServerName.Value, DynamicsDbName);
            }
        }

        /// <summary>
        /// Gets the Great Plains major Version
        /// </summary>
        public static int GetGpMajorVersion()
        {
            // Reads the first row only. With no matching row the result is 0, and a non-numeric
            // value would make Convert.ToInt32 throw.
            DataTable dt = ExecuteSqlDataTable("Select distinct(versionMajor) from DU000020 where PRODID = 0",DynamicsDbName);
            if(dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["versionMajor"].ToString());
            }
            return 0;
        }

        /// <summary>
        /// Checks if batch is busy in given company.
        /// </summary>
        /// <param name="batchNumber">Batch number in GP.</param>
        /// <param name="batchSource">Batch source in GP.</param>
        /// <param name="companyId">Company InterId for the batch.</param>
        /// <returns>True if busy, false if not.</returns>
        public static bool IsBatchBusy(string batchNumber, string batchSource, string companyId)
        {
            // An InterId with no SY01500 row yields an empty company name, so the query below then
            // only matches rows whose CMPNYNAM is empty.
            string companyName = GetCompanyNameFromInterId(companyId);
            // Each argument has its single quotes doubled, so a value such as O'Hara is sent as
            // O''Hara and stays inside its literal.
            string sqlQuery =
                string.Format(
                    "Select * from SY00800 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and CMPNYNAM = '{2}'",
                    batchSource.Replace("'","''"), batchNumber.Replace("'","''"), companyName.Replace("'","''"));

            
            // Any matching row, whatever its POSTING value, counts as busy.
            if (ExecuteSqlDataTable(sqlQuery, DynamicsDbName).Rows.Count > 0)
            {
                //Batch is busy
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if batch is active batch.
        /// </summary>
        /// <param name="batchNumber">Batch number in GP.</param>
        /// <param name="batchSource">Batch source in GP.</param>
        /// <param name="company">Company InterId for the batch.</param>
        /// <returns>True if batch is active, false if not.</returns>
        public static bool IsBatchActive(string batchNumber, string batchSource, string company)
        {
            // The first check runs in the system database and, unlike IsBatchBusy, only counts
            // rows whose POSTING flag is 1.
            string companyName = GetCompanyNameFromInterId(company);
            //Check whether the batch is busy
            string sqlQuery =
                string.Format(
                    "Select * from SY00800 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and POSTING = 1 and CMPNYNAM = '{2}'",
                    batchSource.Replace("'","''"), batchNumber.Replace("'","''"), companyName.Replace("'","''"));

            
            if (ExecuteSqlDataTable(sqlQuery, DynamicsDbName).Rows.Count > 0)
            {
                //Batch is busy
                return true;
            }

            //Check whether batch is in trasanction open ready to be posted
           string sqlQueryBatch =
                string.Format(
                    "Select * from SY00500 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and MKDTOPST = 1",
                    batchSource.Replace("'","''"), batchNumber.Replace("'","''"));

            // This second check runs inside the company's own database. It does not filter by
            // company name and only counts batch headers whose MKDTOPST flag is 1.
            if(ExecuteSqlDataTable(sqlQueryBatch,company).Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check whether a batch is already posted or not.
        /// </summary>
        /// <param name="batchNumber">Batch number</param>
        /// <param name="batchSource">Batch source</param>
        /// <param name="company">Company interId of batch</param>
        public static bool IsBatchPosted(string batchNumber, string batchSource, string company)
        {
            // As in IsBatchBusy, the InterId is resolved to the company name SY00800 is keyed by.
            // Any SY00800 row means not posted yet, so an absent row reads as posted.
            string companyName = GetCompanyNameFromInterId(company);
            // This is the same query IsBatchBusy sends, so for equal arguments this method always
            // returns the opposite of IsBatchBusy.
            string sqlQuery =
                string.Format(
                    "Select * from SY00800 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and CMPNYNAM = '{2}'",
                    batchSource.Replace("'","''"), batchNumber.Replace("'","''"), companyName.Replace("'","''"));

            //Batch not posted yet.
            if (ExecuteSqlDataTable(sqlQuery, DynamicsDbName).Rows.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the trimmed INTERID of the SY01500 row whose CMPANYID is -1, or an empty string
        /// when there is no such row. GetPostingCompanies keeps that company even when the setup is
        /// not registered.
        /// </summary>
        public static string GetLessonCompanyName()
        {
            var dt = ExecuteSqlDataTable("select isnull(rtrim(INTERID),'') as INTERID from SY01500 where CMPANYID = -1", DynamicsDbName);
            if(dt.Rows.Count == 0)
            {
                return "";
            }
            return dt.Rows[0]["INTERID"].ToString().Trim();
        }

        /// <summary>
        /// Checks if batch is approved for posting.
        /// </summary>
        /// <param name="batchNumber">Batch number in GP.</param>
        /// <param name="batchSource">Batch source in GP.</param>
        /// <param name="company">Company InterId for the batch.</param>
        /// <returns>True if batch is approved, false if not.</returns>
        public static bool IsBatchApproved(string batchNumber, string batchSource, string company)
        {
            // A batch source that matches none of the literals below leaves series at 0 and source
            // empty. The switch at the end has no case 0, so such a batch returns true once the
            // header checks pass.
            short series = 0;
            string source = string.Empty;
            // Used when the batch header is missing. isWorkflowApprovedForThisDocument(9) hits its
            // default and returns true.
            short workflowStatus = (short)WorkflowStatus.ACTIVATED;

            // Independent, case-sensitive equality tests rather than an else chain; at most one
            // can match. The same table is repeated in PostThroughGl, so both must change
            // together.
            if (batchSource == "GL_Clearing")
            {
                series = 2;
                source = "Clearing Entry";
            }
            if (batchSource == "GL_Normal")
            {
                series = 2;
                source = "General Entry";
            }
            if (batchSource == "GL_Business")
            {
                series = 2;
                source = "Quick Entry";
            }
            if (batchSource == "Invoice Entry")
            {
                series = 3;
                source = "Invoice Entry";
            }
            if (batchSource == "IV_Trxent")
            {
                series = 5;
                source = "Transaction Entry";
            }
            if (batchSource == "IV_Trans")
            {
                series = 5;
                source = "Transfer Entry";
            }
            if (batchSource == "PM_Payment")
            {
                series = 4;
                source = "Payment Entry";
            }
            if (batchSource == "PM_Trxent")
            {
                series = 4;
                source = "Payables Trx Entry";
            }
            if (batchSource == "RM_Sales")
            {
                series = 3;
                source = "Receivables Sales Entry";
            }
            if (batchSource == "RM_Cash")
            {
                series = 3;
                source = "Receivables Cash Receipts";
            }
            if (batchSource == "Sales Entry")
            {
                series = 3;
                source = "Sales Transaction Entry";
            }
            if (batchSource == "Rcvg Trx Entry")
            {
                series = 4;
                source = "Receivings Trx Entry";
            }
            if (batchSource == "Rcvg Trx Ivc")
            {
                series = 4;
                source = "Purchasing Invoice Entry";
            }
            if (batchSource == "Ret Trx Entry")
            {
                series = 4;
                source = "Returns Trx Entry";
            }
            if (batchSource == "ASMENT")
            {
                series = 5;
                source = "Assembly Entry";
            }
            if (batchSource == "GL_Budget")
            {
                series = 2;
                source = "Budget Transaction Entry";
            }

            // Both values come from the fixed literals above, never from the caller, so they are
            // inserted without quote doubling.
            string sqlQuery2 =
                string.Format(
                    "Select * from SY02300 where SERIES = {0}  and TRXSOURC = '{1}'", series,
                    source);


            // The posting setup is read from the company database given, matching series and
            // transaction source.
            DataTable postingSetup = ExecuteSqlDataTable(sqlQuery2, company);
            string sqlQuery =
                string.Format("Select * from SY00500 where BCHSOURC = '{0}' and  BACHNUMB = '{1}'", batchSource.Replace("'","''"),
                              batchNumber.Replace("'","''"));

            DataTable batchHeader = ExecuteSqlDataTable(sqlQuery, company);
            // Without a header row, none of the three control checks run and only the workflow
            // check below decides the result.
            if (batchHeader.Rows.Count > 0)
            {
                // Read as text and converted, so a non-numeric Workflow_Status would throw
                // FormatException.
                workflowStatus = Convert.ToInt16(batchHeader.Rows[0]["Workflow_Status"].ToString().Trim());
                if (postingSetup.Rows.Count > 0)
                {
                    // Flags are compared as trimmed text against "1", so any other stored value
                    // counts as off.
                    if (postingSetup.Rows[0]["REQBAPRV"].ToString().Trim() == "1")
                    {
                        if (batchHeader.Rows[0]["APPROVL"].ToString().Trim() != "1")
                        {
                            return false; //security: Batch requires approval, but batch has not been approved.
                        }
                    }
                    if (postingSetup.Rows[0]["VERTRX"].ToString().Trim() == "1")
                    {
                        // The control count and actual count are compared as trimmed text, not as
                        // numbers.
                        if (batchHeader.Rows[0]["CNTRLTRX"].ToString().Trim() != batchHeader.Rows[0]["NUMOFTRX"].ToString().Trim())
                        {
                            return false; //security: Batch is not completely built, number of transactions is not correct.
                        }
                    }
                    if (postingSetup.Rows[0]["VERBATOT"].ToString().Trim() == "1")
                    {
                        // The totals are compared as the text ToString gives for each column
                        // value, so they must format identically to count as equal.
                        if (batchHeader.Rows[0]["BCHTOTAL"].ToString().Trim() != batchHeader.Rows[0]["CNTRLTOT"].ToString().Trim())
                        {
                            return false; //security: The batch total and the control total are not the same
                        }
                    }
                }
            }

            #region Gl Batches

            // Only GL sources, the two Receivables sources and the two Payables sources named
            // below get a workflow check. Every other source, including all series 5 sources,
            // returns true here.
            switch (series)
            {
                case 2: //GL Batches
                    // When the workflow type is not active in this company, the batch status is
                    // ignored and the batch counts as approved.
                    if (!isWorkflowActive("General Ledger Batch Approval", company))
                    {
                        return true;
                    }
                    if (!isWorkflowApprovedForThisDocument(workflowStatus))
                    {
                        return false;
                    }
                    break;

                    #endregion
                case 3: //AR Batches
                    if (source == "Receivables Sales Entry" || source == "Receivables Cash Receipts")
                    {
                        if (!isWorkflowActive("Receivables Batch Approval", company))
                        {
                            return true;
                        }
                        if (!isWorkflowApprovedForThisDocument(workflowStatus))
                        {
                            return false;
                        }
                    }
                    break;
                case 4: //AP Batches
                    if (source == "Payables Trx Entry" || source == "Payment Entry")
                    {
                        if (!isWorkflowActive("Payables Batch Approval", company))
                        {
                            return true;
                        }
                        if (!isWorkflowApprovedForThisDocument(workflowStatus))
                        {
                            return false;
                        }
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Checks if a workflow is activated or not.
        /// </summary>
        /// <param name="workflowType">Workflow type name.</param>
        /// <param name="company">company InterId</param>
        /// <returns>True/False</returns>
        public static bool isWorkflowActive(string workflowType, string company)
        {
            // The T-SQL always returns exactly one row with isEnabled set to 1 or 0, depending on
            // whether an active WF100002 row of this type exists.
            string sqlQuery = string.Format(@"if exists(select 1 from WF100002 where ACTIVE=1 and Workflow_Type_Name='{0}')" + Environment.NewLine +
    "select 1 as isEnabled" + Environment.NewLine +
    "else" + Environment.NewLine +
    "select 0 as isEnabled" + Environment.NewLine, workflowType);

            // Runs in the given company's database, so workflow activation is checked per company.
            DataTable workflow = ExecuteSqlDataTable(sqlQuery, company);

            //If workflow table is empty, returns false.
            if(workflow.Rows.Count == 0)
            {
                return  false;
            }

            // isEnabled is an integer 1 or 0, which Convert.ToBoolean maps to true or false.
            return Convert.ToBoolean(workflow.Rows[0]["isEnabled"]);
        }

        // Checks if the transaction's status in workflow is posting before posting it.
        public static bool isWorkflowApprovedForThisDocument(int status)
        {
            // Worked cases: 3 returns true; 1, 4, 5 and 7 return false; 6, 9 and any unlisted
            // number reach the default and return true.
            switch (status)
            {
                case (int) WorkflowStatus.NO_ACTION_NEEDED:
                    return true;
                case (int) WorkflowStatus.NOT_SUBMITTED:
                    return false;
                case (int) WorkflowStatus.PENDING_ACTION:
                    return false;
                case (int) WorkflowStatus.REJECTED:
                    return false;
                case (int) WorkflowStatus.RECALLED:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Checks if batch is setup to post through GL.
        /// </summary>
        /// <param name="batchNumber">Batch number in GP.</param>
        /// <param name="batchSource">Batch source in GP.</param>
        /// <param name="company">Company InterId for the batch.</param>
        /// <returns>True/False</returns>
        public static bool PostThroughGl(string batchNumber, string batchSource, string company)
        {
            // Uses the same source-to-series table as IsBatchApproved; an unknown source leaves
            // series 0 and source empty.
            short series = 0;
            string source = string.Empty;

            if (batchSource == "GL_Clearing")
            {
                series = 2;
                source = "Clearing Entry";
            }
            if (batchSource == "GL_Normal")
            {
                series = 2;
                source = "General Entry";
            }
            if (batchSource == "GL_Business")
            {
                series = 2;
                source = "Quick Entry";
            }
            if (batchSource == "Invoice Entry")
            {
                series = 3;
                source = "Invoice Entry";
            }
            if (batchSource == "IV_Trxent")
            {
                series = 5;
                source = "Transaction Entry";
            }
            if (batchSource == "IV_Trans")
            {
                series = 5;
                source = "Transfer Entry";
            }
            if (batchSource == "PM_Payment")
            {
                series = 4;
                source = "Payment Entry";
            }
            if (batchSource == "PM_Trxent")
            {
                series = 4;
                source = "Payables Trx Entry";
            }
            if (batchSource == "RM_Sales")
            {
                series = 3;
                source = "Receivables Sales Entry";
            }
            if (batchSource == "RM_Cash")
            {
                series = 3;
                source = "Receivables Cash Receipts";
            }
            if (batchSource == "Sales Entry")
            {
                series = 3;
                source = "Sales Transaction Entry";
            }
            if (batchSource == "Rcvg Trx Entry")
            {
                series = 4;
                source = "Receivings Trx Entry";
            }
            if (batchSource == "Rcvg Trx Ivc")
            {
                series = 4;
                source = "Purchasing Invoice Entry";
            }
            if (batchSource == "Ret Trx Entry")
            {
                series = 4;
                source = "Returns Trx Entry";
            }
            if (batchSource == "ASMENT")
            {
                series = 5;
                source = "Assembly Entry";
            }
            if (batchSource == "GL_Budget")
            {
                series = 2;
                source = "Budget Transaction Entry";
            }

            //Check if the posting is set AUTPSTGL as 1 in SY02300
            const string getQuery =
                "Select * from SY02300 where SERIES = {0}  and TRXSOURC = '{1}'";
            // The series number and the mapped source name are the only inputs to the lookup.
            string sqlQuery = string.Format(getQuery, series, source);

            DataTable dt = ExecuteSqlDataTable(sqlQuery, company);
            // A source with no posting setup row in this company is reported as not posting
            // through GL.
            if (dt.Rows.Count == 0) return false;
            // Reads the AUTPSTGL column of the first matching row as a boolean, so 1 gives true
            // and 0 gives false.
            return Convert.ToBoolean(dt.Rows[0]["AUTPSTGL"]);
        }

        /// <summary>
        /// Executes SQL statement that will not display result.
        /// </summary>
        /// <param name="sqlString">Sql query</param>
        /// <param name="companyId">Company InterId</param>
        public static void ExecuteSql(string sqlString, string companyId)
        {
            // The USE and the statement go in one batch, so the statement runs in companyId's
            // database on the shared connection.
            Connection.Execute = "USE " + companyId + Environment.NewLine + sqlString;
            Connection.ExecuteNonQuery();

            // Switching back to InterCompanyId leaves later commands on the current company. If
            // the statement above throws, this step is not reached and the connection stays on
            // companyId.
            Connection.Execute = "USE " + InterCompanyId;
            Connection.ExecuteNonQuery();
        }

        /// <summary>
        /// Executes Sql statement and returns the result as Datatable
        /// </summary>
        /// <param name="sqlString">Sql query. Returns query with results.</param>
        /// <param name="companyId">Company InterId </param>
        /// <returns>Returns data in the form of Datatable.</returns>
        public static DataTable ExecuteSqlDataTable(string sqlString, string companyId)
        {
            // Same switch-run-switch-back pattern as ExecuteSql, but only the first result set
            // (Tables[0]) is kept.
            Connection.Execute = "USE " + companyId + Environment.NewLine + sqlString;
            DataTable dt = Connection.FillDataSet().Tables[0];

            // This runs after the table has been filled, so the returned DataTable is unaffected
            // by switching back.
            Connection.Execute = "USE " + InterCompanyId;
            Connection.ExecuteNonQuery();

            return dt;
        }

        /// <summary>
        /// Executes Sql statement and returns the result as Dataset.
        /// </summary>
        /// <param name="sqlString">Sql query. Returns query with results.</param>
        /// <param name="companyId">Company InterId</param>
        public static DataSet ExecuteSqlDataSet(string sqlString, string companyId)
        {
            // Same as ExecuteSqlDataTable, except every result set of the batch is returned.
            Connection.Execute = "USE " + companyId + Environment.NewLine + sqlString;
            DataSet ds = Connection.FillDataSet();

            Connection.Execute = "USE " + InterCompanyId;
            Connection.ExecuteNonQuery();

            return ds;
        }

        /// <summary>
        /// Gets all the posting companies for the given routine.
        /// </summary>
        /// <param name="postingRoutine">Posting routine.</param>
        /// <returns>Returns all the posting companies for the given posting routine.</returns>
        public static IList<GpCompany> GetPostingCompanies(PostingRoutine postingRoutine)
        {
            // Companies come from SY01500. Saved settings for this routine replace the fresh rows
            // where they exist.
            DataSet ds = GetAllCompanies();

            IList<GpCompany> companies = new List<GpCompany>();

            if (ds != null && ds.Tables.Count != 0)
            {
                // SortDataTable by comapnyName
                RoutineHelper.SortDataTable(ds.Tables[0], "CMPNYNAM");
                
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Looks up a saved GpCompany for this routine and company number; the CMPANYID
                    // text is already trimmed by the SQL rtrim.
                    GpCompany company = EntityBase.GetFirstByQuery<GpCompany>
                        ("from GpCompany where PostingRoutineId = '" + postingRoutine.Id
                         + "' and CompanyId = '" + row["CMPANYID"].ToString().Trim() + "'");

                    // With no saved entry, an unsaved GpCompany is built from the SY01500 row.
                    if (company == null)
                    {
                        string companyno = row["CMPANYID"].ToString();
                        company = new GpCompany
                                      {
                                          CompanyId = Convert.ToInt16(companyno),
                                          InterCompanyId = row["INTERID"].ToString().Trim(),
                                          CompanyName = row["CMPNYNAM"].ToString().Trim()
                                      };
                        // Only newly built entries are preselected; a saved entry keeps its own
                        // Selected value.
                        if (InterCompanyId != null && company.InterCompanyId == InterCompanyId)
                        {
                            company.Selected = true;
                        }
                    }
                    // When not registered, only the company numbered -1 is kept. For companies -1,
                    // 1 and 2, the list then holds just -1.
                    if(Setup.Instance.IsRegistered(false) || (company.CompanyId == -1))
                        companies.Add(company);
                }
            }

            return companies;
        }

        /// <summary>
        /// Gets all the companies in GP SQL database
        /// </summary>
        public static DataSet GetAllCompanies()
        {
            // The table is named with the system database explicitly, and the query also runs
            // after USE of that database. @@SERVERNAME adds the server name as an INSTANCE column.
            DataSet ds = ExecuteSqlDataSet(
                string.Format("select rtrim(CMPANYID) as CMPANYID, rtrim(CMPNYNAM) as CMPNYNAM, rtrim(INTERID) as INTERID ,@@SERVERNAME as INSTANCE from {0}.dbo.SY01500 ", DynamicsDbName), DynamicsDbName);

          
            return ds;
        }

        public static string GetCompanyNameFromInterId(string companyId)
        {
            // Format argument {1} is the database and {0} the InterId. A null InterId formats as
            // empty text, so it matches only an empty INTERID. No match returns an empty string.
            DataTable dt = ExecuteSqlDataTable(
                string.Format(
                    "select rtrim(CMPANYID) as CMPANYID, rtrim(CMPNYNAM) as CMPNYNAM, rtrim(INTERID) as INTERID ,@@SERVERNAME as INSTANCE from {1}.dbo.SY01500 where INTERID = '{0}' ",
                    companyId == null ? null : companyId.Replace("'","''"), DynamicsDbName), DynamicsDbName);
            if(dt.Rows.Count == 0)
            {
                return string.Empty;
            }
            return dt.Rows[0]["CMPNYNAM"].ToString();
        }

        public static int GetCompanyNumberFromInterId(string companyId)
        {
            // CMPANYID comes back as trimmed text and is parsed again. An unknown InterId yields
            // 0.
            DataTable dt = ExecuteSqlDataTable(
                string.Format(
                    "select rtrim(CMPANYID) as CMPANYID, rtrim(CMPNYNAM) as CMPNYNAM, rtrim(INTERID) as INTERID ,@@SERVERNAME as INSTANCE from {1}.dbo.SY01500 where INTERID = '{0}' ",
                    companyId == null ? null : companyId.Replace("'","''"), DynamicsDbName), DynamicsDbName);
            if(dt.Rows.Count == 0)
            {
                return 0;
            }
            return Convert.ToInt32(dt.Rows[0]["CMPANYID"].ToString());
        }

        #endregion

        /// <summary>
        /// Changes the current company in GP using the passed company InterID.
        /// </summary>
        /// <param name="interCompanyId">Company InterId to change to.</param>
        public static void ChangeGpCompany(String interCompanyId)
        {
            // Both lookups run before the switch. An unknown InterId passes company number 0 and
            // an empty name to ChangeCompany.
            string companyName = GetCompanyNameFromInterId(interCompanyId);
            int companyIdInt = GetCompanyNumberFromInterId(interCompanyId);
            // The number is narrowed to short for the call; GP's company change runs first so the
            // two setup procedures after it run against the new company.
            Microsoft.Dexterity.Applications.SmartPost.Procedures.ChangeCompany.Invoke((short)companyIdInt, interCompanyId, companyName);
            // Both values start at 0 and are passed by reference; whatever the procedure writes
            // back is not used afterwards.
            short restrictMono = 0;
            short allowMulti = 0;
            SetupSystemVariablesProcedure._Instance.Invoke(ref restrictMono, ref allowMulti);
            SetupAccountFormatProcedure._Instance.Invoke();
        }

        /// <summary>
        /// Checks if an entry is there in ACTIVITY table or not for the current user and newcompany,
        /// and creates it if it is missing.
        /// </summary>
        /// <param name="newCompany">New company to be added.</param>
        /// <returns>True if a record was created, false if it already existed.</returns>
        public static bool CreateActivityRecord(string newCompany)
        {
            // Searches the system database by the current user and the company's name, not its
            // InterId.
            DataTable activityTable =
                ExecuteSqlDataTable(string.Format("Select * from {0}.dbo.ACTIVITY where USERID = '{1}' and CMPNYNAM = '{2}'", DynamicsDbName,  GpUserId.Replace("'","''"), GetCompanyNameFromInterId(newCompany).Replace("'","''")),
                                    DynamicsDbName);

            // An existing row means nothing is written and false tells the caller this method did
            // not add it.
            if (activityTable != null && activityTable.Rows.Count > 0)
            {
                return false;
            }

            // string.Format with a single placeholder only passes the formatted date through
            // unchanged.
            string sqldat = string.Format("{0}", LoginDate.ToString("yyyyMMdd"));
            string sqltim = string.Format("19000101 {0}:{1}:{2}.000", LoginTime.Hour, LoginTime.Minute, LoginTime.Second);
            // Inserted through ExecuteSql into the system database. The company name is looked up
            // again, and ClientType is always written as 1.
            ExecuteSql(string.Format("insert into ACTIVITY (USERID, CMPNYNAM, LOGINDAT, LOGINTIM, SQLSESID, Language_ID, ClientType) values ('{0}', '{1}', '{2}', '{3}', {4}, {5}, 1)", GpUserId.Replace("'", "''"), GetCompanyNameFromInterId(newCompany).Replace("'", "''"), sqldat, sqltim, SQLServerSessionID, LanguageID), DynamicsDbName);
            return true;
        }

        /// <summary>
        /// Removes the activity record created before posting.
        /// </summary>
        /// <param name="currentCompany">Company InterId of the record.</param>
        public static void RemoveActivityRecord(string currentCompany)
        {
            // Deletes every ACTIVITY row for this user and company name, whether or not
            // CreateActivityRecord inserted it.
            ExecuteSql(string.Format("delete from {0}.dbo.ACTIVITY where USERID = '{1}' and CMPNYNAM = '{2}'", DynamicsDbName, GpUserId.Replace("'", "''"), GetCompanyNameFromInterId(currentCompany).Replace("'", "''")), DynamicsDbName);
        }
    }
}
