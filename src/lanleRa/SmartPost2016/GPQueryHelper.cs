/*
 * Wraps one shared DataHelper connection to run SQL against the Dynamics system database and the
 * per-company databases, and answers questions about batches, companies and user activity from the
 * results. Each of the three query helpers puts a USE of the target database in front of the
 * statement. Afterwards it issues a USE of the current inter-company id, so callers pass a
 * database name instead of opening connections. Inter-company ids are turned into company names or
 * numbers through SY01500 before the batch, activity and company-change methods use them. The
 * static fields hold session state (company, user, login time, SQL session id and language).
 * Callers set this state before the connection and activity-record methods read it.
 */
namespace lanleRa.SmartPost2016
{
    using Microsoft.Dexterity.Applications;
    using Microsoft.Dexterity.Applications.Dynamics;
    using Microsoft.Dexterity.Applications.DynamicsDictionary;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;


    using lanleRa.SmartPost2016.GpAddIn;
    using System.Windows.Forms;

    public static class GPQueryHelper
    {
        // Fields
        private static DataHelper _dataHelper;
        private static short _companyId;
        /// <summary>
        /// Inter-company id of the current company. An empty value makes ConnectionString empty,
        /// and each query helper switches the session back to this database after running its
        /// statement.
        /// </summary>
        private static string _intercompanyId;
        private static short _currentCompany;
        private static string _currentCompanyIntId;
        /// <summary>
        /// Name of the system database. It is the connection's initial catalog and the target of
        /// the SY00800, SY01500, DU000020 and ACTIVITY queries.
        /// </summary>
        private static string _dynamicsDbname;
        /// <summary>
        /// Written unquoted into the SQLSESID column by CreateActivityRecord.
        /// </summary>
        private static int _sqlserversessionid;
        /// <summary>
        /// CreateActivityRecord uses only the date part of LoginDate and only the hour, minute and
        /// second of LoginTime.
        /// </summary>
        private static DateTime _logindate;
        private static DateTime _logintime;
        /// <summary>
        /// Written unquoted into Language_ID by CreateActivityRecord.
        /// </summary>
        private static short _languageid;

        private static string _companyName;
        private static string _gpUserId;
        private static IList<string> _postingErrorCompanies;

        // User Activity information for Activity Table
        public static short LanguageID
        {
            get { return _languageid; }
            set { _languageid = value; }
        }

        public static int SQLServerSessionID
        {
            get { return _sqlserversessionid; }
            set { _sqlserversessionid = value; }
        }

        public static DateTime LoginDate
        {
            get { return _logindate; }
            set { _logindate = value; }
        }

        public static DateTime LoginTime
        {
            get { return _logintime; }
            set { _logintime = value; }
        }

        public static DataHelper Connection
        {
            get
            {
                // Built lazily from ConnectionString on first use. While no inter-company id is
                // set, that string is empty.
                if (_dataHelper == null)
                {
                    _dataHelper = new DataHelper(ConnectionString);
                }
                try
                {
                    // When the helper's connection is not open, the add-in's ResetConnection is
                    // called and this property is read again. The helper returned is whatever that
                    // re-entered getter produces.
                    if (_dataHelper != null && _dataHelper.DexConnection.State != ConnectionState.Open)
                    {
                        GpAddIn.GpAddIn.Instance.ResetConnection();
                        _dataHelper = Connection;
                    }
                }
                catch (Exception)
                {
                    // A failure while reading the connection state takes the same reset-and-reread
                    // path.
                    GpAddIn.GpAddIn.Instance.ResetConnection();
                    _dataHelper = Connection;
                }
                return _dataHelper;
            }
            set
            {
                // All queries go through this one static helper, so replacing it affects every
                // later call.
                _dataHelper = value;
            }
        }

        public static short CompanyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                _companyId = value;
            }
        }

        public static short CurrentCompany
        {
            get
            {
                return _currentCompany;
            }
            set
            {
                _currentCompany = value;
            }
        }

        public static string CurrentCompanyIntId
        {
            get
            {
                return _currentCompanyIntId;
            }
            set
            {
                _currentCompanyIntId = value;
            }
        }

        public static string DynamicsDbName
        {
            get
            {
                return _dynamicsDbname;
            }
            set
            {
                _dynamicsDbname = value;
            }
        }

        public static string InterCompanyId
        {
            get
            {
                return _intercompanyId;
            }
            set
            {
                _intercompanyId = value;
            }
        }

        public static string CompanyName { get => _companyName; set => _companyName = value; }
        public static string GpUserId { get => _gpUserId; set => _gpUserId = value; }
        public static IList<string> PostingErrorCompanies { get => _postingErrorCompanies; set => _postingErrorCompanies = value; }

        public static string ConnectionString
        {
            get
            {
                // Returns empty while no inter-company id is set. Otherwise the server comes from
                // the Dexterity global SqlServerName, the catalog is DynamicsDbName, and Windows
                // integrated authentication is used.
                if (string.IsNullOrEmpty(_intercompanyId)) return string.Empty;
                return string.Format("data source={0};initial catalog={1};integrated security=SSPI;persist security info=False;packet size=4096", 
                    Microsoft.Dexterity.Applications.Dynamics.Globals.SqlServerName.Value, DynamicsDbName);
            }
        }

        // Methods
        public static int GetGpMajorVersion()
        {
            // Reads versionMajor for product 0 from the system database. If several distinct
            // values come back, the first row is used; if none come back, the result is 0.
            DataTable dt = ExecuteSqlDataTable("Select distinct(versionMajor) from DU000020 where PRODID = 0", DynamicsDbName);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["versionMajor"].ToString());
            }
            return 0;
        }

        public static bool IsBatchBusy(string batchNumber, string batchSource, string companyId)
        {
            // SY00800 stores the company name rather than the inter-company id, so the id is
            // looked up first. An unknown id gives an empty name, which the query then matches
            // literally. Any matching row means the batch is busy.
            string strCompanyName = GetCompanyNameFromInterId(companyId);
            DataTable dt = ExecuteSqlDataTable(string.Format("Select * from SY00800 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and CMPNYNAM = '{2}'", EscapeSql(batchSource), EscapeSql(batchNumber), strCompanyName.Replace("'", "''")), DynamicsDbName);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsBatchActive(string batchNumber, string batchSource, string company)
        {
            // The batch counts as active if either check finds a row. The first is an SY00800 row
            // in the system database with POSTING = 1. The second is an SY00500 header in the
            // company's own database with MKDTOPST = 1. The company argument serves both as the
            // lookup id and as the database name for the second query.
            string strCompanyName = GetCompanyNameFromInterId(company);
            DataTable dt = ExecuteSqlDataTable(string.Format("Select * from SY00800 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and POSTING = 1 and CMPNYNAM = '{2}'", EscapeSql(batchSource), EscapeSql(batchNumber), strCompanyName.Replace("'", "''")), DynamicsDbName);
            if (dt.Rows.Count > 0)
            {
                return true;
            }

            dt = ExecuteSqlDataTable(string.Format("Select * from SY00500 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and MKDTOPST = 1", EscapeSql(batchSource), EscapeSql(batchNumber)), company);
            if (dt.Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Members without an initializer count on from NO_ACTION_NEEDED, so PENDING_ACTION is 4,
        /// RECALLED 5, COMPLETED 6 and REJECTED 7, while ACTIVATED is 9.
        /// </summary>
        public enum WorkflowStatus
        {
            NOT_SUBMITTED = 1,
            ACTIVATED = 9,
            NO_ACTION_NEEDED = 3,
            PENDING_ACTION,
            RECALLED,
            COMPLETED,
            REJECTED
        };

        /// <summary>
        /// This is the opposite of the busy check. A batch still listed in SY00800 is treated as
        /// not posted, and no row means posted. As in the other checks, the inter-company id is
        /// turned into the company name that CMPNYNAM holds.
        /// </summary>
        public static bool IsBatchPosted(string batchNumber, string batchSource, string company)
        {
            DataTable dt = ExecuteSqlDataTable(string.Format("Select * from SY00800 where BCHSOURC = '{0}' and BACHNUMB = '{1}' and CMPNYNAM = '{2}'", EscapeSql(batchSource), EscapeSql(batchNumber), EscapeSql(GetCompanyNameFromInterId(company))), DynamicsDbName);
            if (dt.Rows.Count > 0)
            {
                return false;
            }
            return true;
        }

        public static bool IsBatchApproved(string batchNumber, string batchSource, string company)
        {
            short series = 0;
            string trxsource = string.Empty;
            bool workFlowActive = false;
            // Starts as ACTIVATED (9), which isWorkflowApprovedForThisDocument treats as approved.
            // A batch with no SY00500 header therefore passes the workflow step.
            int workflow_status = (int)WorkflowStatus.ACTIVATED;
            // Maps the batch source to a series and a transaction source name for the SY02300
            // lookup. A source that is not listed keeps series 0 and an empty name. PostThroughGl
            // repeats the same mapping.
            if (batchSource == "GL_Clearing")
            {
                series = 2;
                trxsource = "Clearing Entry";
            }
            if (batchSource == "GL_Normal")
            {
                series = 2;
                trxsource = "General Entry";
            }
            if (batchSource == "GL_Business")
            {
                series = 2;
                trxsource = "Quick Entry";
            }
            if (batchSource == "Invoice Entry")
            {
                series = 3;
                trxsource = "Invoice Entry";
            }
            if (batchSource == "IV_Trxent")
            {
                series = 5;
                trxsource = "Transaction Entry";
            }
            if (batchSource == "IV_Trans")
            {
                series = 5;
                trxsource = "Transfer Entry";
            }
            if (batchSource == "PM_Payment")
            {
                series = 4;
                trxsource = "Payment Entry";
            }
            if (batchSource == "PM_Trxent")
            {
                series = 4;
                trxsource = "Payables Trx Entry";
            }
            if (batchSource == "RM_Sales")
            {
                series = 3;
                trxsource = "Receivables Sales Entry";
            }
            if (batchSource == "RM_Cash")
            {
                series = 3;
                trxsource = "Receivables Cash Receipts";
            }
            if (batchSource == "Sales Entry")
            {
                series = 3;
                trxsource = "Sales Transaction Entry";
            }
            if (batchSource == "Rcvg Trx Entry")
            {
                series = 4;
                trxsource = "Receivings Trx Entry";
            }
            if (batchSource == "Rcvg Trx Ivc")
            {
                series = 4;
                trxsource = "Purchasing Invoice Entry";
            }
            if (batchSource == "Ret Trx Entry")
            {
                series = 4;
                trxsource = "Returns Trx Entry";
            }
            if (batchSource == "ASMENT")
            {
                series = 5;
                trxsource = "Assembly Entry";
            }
            if (batchSource == "GL_Budget")
            {
                series = 2;
                trxsource = "Budget Transaction Entry";
            }
            // Posting setup is read from the company's database by series and source, and the
            // batch header by source and number.
            DataTable postingSetup = ExecuteSqlDataTable(string.Format("Select * from SY02300 where SERIES = {0}  and TRXSOURC = '{1}'", series, trxsource), company);
            DataTable batchHeader = ExecuteSqlDataTable(string.Format("Select * from SY00500 where BCHSOURC = '{0}' and  BACHNUMB = '{1}'", EscapeSql(batchSource), EscapeSql(batchNumber)), company);
            if (batchHeader.Rows.Count > 0)
            {
                // The status is parsed as a short from the header's Workflow_Status column.
                workflow_status = Convert.ToInt16(batchHeader.Rows[0]["Workflow_Status"].ToString().Trim());
                if (postingSetup.Rows.Count > 0)
                {
                    // Each posting-setup flag equal to 1 adds a check: required approval needs
                    // APPROVL = 1, transaction verification needs CNTRLTRX to equal NUMOFTRX, and
                    // total verification needs BCHTOTAL to equal CNTRLTOT. The comparisons are on
                    // trimmed text, not on numbers. Without a posting-setup row, none of these
                    // checks run.
                    if (postingSetup.Rows[0]["REQBAPRV"].ToString().Trim() == "1" && batchHeader.Rows[0]["APPROVL"].ToString().Trim() != "1")
                        return false;

                    if (postingSetup.Rows[0]["VERTRX"].ToString().Trim() == "1" && batchHeader.Rows[0]["CNTRLTRX"].ToString().Trim() != batchHeader.Rows[0]["NUMOFTRX"].ToString().Trim())
                        return false;

                    if (postingSetup.Rows[0]["VERBATOT"].ToString().Trim() == "1" && batchHeader.Rows[0]["BCHTOTAL"].ToString().Trim() != batchHeader.Rows[0]["CNTRLTOT"].ToString().Trim())
                        return false;
                }
            }
            // Workflow is checked only for series 2, for series 3 with the two receivables
            // sources, and for series 4 with the two payables sources; every other source reaches
            // the final true. Example: RM_Sales gives series 3, so if 'Receivables Batch Approval'
            // is active and the header status is 4 (PENDING_ACTION), the result is false.
            switch (series)
            {
                case 2://GL
                    workFlowActive = isWorkflowActive("General Ledger Batch Approval", company);
                    if (!workFlowActive)
                        return true;

                    if (!isWorkflowApprovedForThisDocument(workflow_status))
                    {
                        return false;
                    }
                    break;

                case 3://RM
                    if (trxsource == "Receivables Sales Entry" || trxsource == "Receivables Cash Receipts")
                    {
                        workFlowActive = isWorkflowActive("Receivables Batch Approval", company);
                        if (!workFlowActive)
                            return true;
                        if (!isWorkflowApprovedForThisDocument(workflow_status))
                        {
                            return false;
                        }
                    }
                    break;

                case 4://PM
                    if (trxsource == "Payables Trx Entry" || trxsource == "Payment Entry")
                    {
                        workFlowActive = isWorkflowActive("Payables Batch Approval", company);
                        if (!workFlowActive)
                            return true;
                        if (!isWorkflowApprovedForThisDocument(workflow_status))
                        {
                            return false;
                        }
                    }
                    break;
                default:
                    break;
            }
            return true;
        }

        public static bool isWorkflowActive(string WorkflowType, string company)
        {
            // The IF EXISTS form always returns exactly one row. Its isEnabled column is 1 when
            // any active WF100002 row has the given type name, and 0 otherwise. The query runs in
            // the given company's database.
            string sql = "if exists(select 1 from WF100002 where ACTIVE=1 and Workflow_Type_Name='{0}')" + Environment.NewLine;
            sql += "select 1 as isEnabled" + Environment.NewLine;
            sql += "else" + Environment.NewLine;
            sql += "select 0 as isEnabled" + Environment.NewLine;
            sql = string.Format(sql, WorkflowType);
            DataTable dt = ExecuteSqlDataTable(sql, company);
            if (dt.Rows.Count == 0) return false;

            return Convert.ToBoolean(dt.Rows[0]["isEnabled"]);
        }

        public static bool isWorkflowApprovedForThisDocument(int status)
        {
            // Statuses 1, 4, 5 and 7 count as not approved. Any other value counts as approved,
            // including 3, 6, 9 and numbers outside the enum.
            switch (status)
            {
                case (int)WorkflowStatus.NOT_SUBMITTED:
                    return false;

                case (int)WorkflowStatus.PENDING_ACTION:
                    return false;

                case (int)WorkflowStatus.RECALLED:
                    return false;

                case (int)WorkflowStatus.REJECTED:
                    return false;

                default:
                    return true;
            }
        }

        public static bool PostThroughGl(string batchNumber, string batchSource, string company)
        {
            // Uses the same source-to-series mapping as IsBatchApproved. Returns the AUTPSTGL flag
            // of the first matching SY02300 row, or false when no row matches.
            short series = 0;
            string trxsource = string.Empty;
            if (batchSource == "GL_Clearing")
            {
                series = 2;
                trxsource = "Clearing Entry";
            }
            if (batchSource == "GL_Normal")
            {
                series = 2;
                trxsource = "General Entry";
            }
            if (batchSource == "GL_Business")
            {
                series = 2;
                trxsource = "Quick Entry";
            }
            if (batchSource == "Invoice Entry")
            {
                series = 3;
                trxsource = "Invoice Entry";
            }
            if (batchSource == "IV_Trxent")
            {
                series = 5;
                trxsource = "Transaction Entry";
            }
            if (batchSource == "IV_Trans")
            {
                series = 5;
                trxsource = "Transfer Entry";
            }
            if (batchSource == "PM_Payment")
            {
                series = 4;
                trxsource = "Payment Entry";
            }
            if (batchSource == "PM_Trxent")
            {
                series = 4;
                trxsource = "Payables Trx Entry";
            }
            if (batchSource == "RM_Sales")
            {
                series = 3;
                trxsource = "Receivables Sales Entry";
            }
            if (batchSource == "RM_Cash")
            {
                series = 3;
                trxsource = "Receivables Cash Receipts";
            }
            if (batchSource == "Sales Entry")
            {
                series = 3;
                trxsource = "Sales Transaction Entry";
            }
            if (batchSource == "Rcvg Trx Entry")
            {
                series = 4;
                trxsource = "Receivings Trx Entry";
            }
            if (batchSource == "Rcvg Trx Ivc")
            {
                series = 4;
                trxsource = "Purchasing Invoice Entry";
            }
            if (batchSource == "Ret Trx Entry")
            {
                series = 4;
                trxsource = "Returns Trx Entry";
            }
            if (batchSource == "ASMENT")
            {
                series = 5;
                trxsource = "Assembly Entry";
            }
            if (batchSource == "GL_Budget")
            {
                series = 2;
                trxsource = "Budget Transaction Entry";
            }
            DataTable dt = ExecuteSqlDataTable(string.Format("Select * from SY02300 where SERIES = {0}  and TRXSOURC = '{1}'", series, trxsource), company);
            if (dt.Rows.Count == 0) return false;

            return Convert.ToBoolean(dt.Rows[0]["AUTPSTGL"]);
        }

        public static void ExecuteSql(string sqlString, string companyId)
        {
            // The USE line makes the statement run in the given database. The second batch
            // switches the session back to the current inter-company database, so later statements
            // default to it.
            Connection.Execute = "USE " + companyId + Environment.NewLine + sqlString;
            Connection.ExecuteNonQuery();
            Connection.Execute = "USE " + InterCompanyId;
            Connection.ExecuteNonQuery();
        }

        public static DataTable ExecuteSqlDataTable(string sqlString, string companyId)
        {
            Connection.Execute = "USE " + companyId + Environment.NewLine + sqlString;
            // Only the first result table is returned; for several result sets, use
            // ExecuteSqlDataSet.
            DataTable dt = Connection.FillDataSet().Tables[0];
            Connection.Execute = "USE " + InterCompanyId;
            Connection.ExecuteNonQuery();
            return dt;
        }

        public static DataSet ExecuteSqlDataSet(string sqlString, string companyId)
        {
            Connection.Execute = "USE " + companyId + Environment.NewLine + sqlString;
            DataSet ds = Connection.FillDataSet();
            Connection.Execute = "USE " + InterCompanyId;
            Connection.ExecuteNonQuery();
            return ds;
        }

        public static IList<GpCompany> GetPostingCompanies(PostingRoutine postingRoutine)
        {
            // Companies are read from SY01500 in the system database and passed to
            // RoutineHelper.SortDataTable by CMPNYNAM before the loop.
            DataSet ds = GetAllCompanies();
            IList<GpCompany> retVal = new List<GpCompany>();
            if (ds != null && ds.Tables.Count != 0)
            {
                RoutineHelper.SortDataTable(ds.Tables[0], "CMPNYNAM");
                GpCompany gpCompany;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A company already saved for this posting routine is reused as it is.
                    // Otherwise a new unsaved entry is built from the row, and it is preselected
                    // when its inter-company id equals the current one.
                    gpCompany = EntityBase.GetFirstByQuery<GpCompany>("from GpCompany where PostingRoutineId = '" + postingRoutine.Id + "' and CompanyId = '" + row["CMPANYID"].ToString().Trim() + "'");
                    if (gpCompany == null)
                    {
                        string cmpanyId = row["CMPANYID"].ToString();
                        gpCompany = new GpCompany()
                        {
                            CompanyId = Convert.ToInt16(cmpanyId),
                            InterCompanyId = row["INTERID"].ToString().Trim(),
                            CompanyName = row["CMPNYNAM"].ToString().Trim()
                        };
                        if (InterCompanyId != null)
                        {
                            if (gpCompany.InterCompanyId.Equals(InterCompanyId))
                            {
                                gpCompany.Selected = true;
                            }
                        }
                    }
                    // An entry is added only while Setup.Instance.IsRegistered() is true, or when
                    // the company's id is -1.
                    if (Setup.Instance.IsRegistered() || gpCompany.CompanyId == -1)
                    {
                        retVal.Add(gpCompany);
                    }
                }
            }
            return retVal;
        }

        public static DataSet GetAllCompanies()
        {
            DataSet dataSet = new DataSet();
            // The empty DataSet created above is replaced by the query result. The INSTANCE column
            // carries the server name on every row.
            dataSet = ExecuteSqlDataSet(string.Format("select rtrim(CMPANYID) as CMPANYID, rtrim(CMPNYNAM) as CMPNYNAM, rtrim(INTERID) as INTERID ,@@SERVERNAME as INSTANCE from {0}.dbo.SY01500 ", DynamicsDbName), DynamicsDbName);
            return dataSet;
        }

        public static string GetCompanyNameFromInterId(string companyId)
        {
            DataTable dt = new DataTable();
            dt = ExecuteSqlDataTable(string.Format("select rtrim(CMPANYID) as CMPANYID, rtrim(CMPNYNAM) as CMPNYNAM, rtrim(INTERID) as INTERID ,@@SERVERNAME as INSTANCE from {1}.dbo.SY01500 where INTERID = '{0}' ", EscapeSql(companyId), DynamicsDbName), DynamicsDbName);
            // An unknown inter-company id yields an empty name.
            if (dt.Rows.Count == 0) return string.Empty;

            return dt.Rows[0]["CMPNYNAM"].ToString();
        }

        public static int GetCompanyNumberFromInterId(string companyId)
        {
            DataTable dt = new DataTable();
            dt = ExecuteSqlDataTable(string.Format("select rtrim(CMPANYID) as CMPANYID, rtrim(CMPNYNAM) as CMPNYNAM, rtrim(INTERID) as INTERID ,@@SERVERNAME as INSTANCE from {1}.dbo.SY01500 where INTERID = '{0}' ", EscapeSql(companyId), DynamicsDbName), DynamicsDbName);
            // An unknown inter-company id yields 0.
            if (dt.Rows.Count == 0) return 0;

            return Convert.ToInt32(dt.Rows[0]["CMPANYID"].ToString());
        }

        public static void ChangeGpCompany(string interCompanyId)
        {
            // The name and number are looked up before the SmartPost ChangeCompany procedure is
            // invoked. The Dynamics system-variable and account-format setup procedures then run
            // after it. The retVal and errState values set by the first of these are not read
            // here.
            string strCompanyName = GetCompanyNameFromInterId(interCompanyId);
            int companyId = GetCompanyNumberFromInterId(interCompanyId);
            Microsoft.Dexterity.Applications.SmartPost.Procedures.ChangeCompany.Invoke((short)companyId, interCompanyId, strCompanyName);
            short retVal = 0;
            short errState = 0;

            Microsoft.Dexterity.Applications.DynamicsDictionary.SetupSystemVariablesProcedure._Instance.Invoke(ref retVal, ref errState);
            Microsoft.Dexterity.Applications.DynamicsDictionary.SetupAccountFormatProcedure._Instance.Invoke();
        }

        public static bool CreateActivityRecord(string newCompany)
        {
            DataTable dt = new DataTable();
            // If a row already exists for this user and company name, the method returns false
            // without inserting.
            dt = ExecuteSqlDataTable(string.Format("Select * from {0}.dbo.ACTIVITY where USERID = '{1}' and CMPNYNAM = '{2}'", DynamicsDbName, GpUserId.Replace("'", "''"), GetCompanyNameFromInterId(newCompany).Replace("'", "''")), DynamicsDbName);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                    return false;
            }

            // LOGINDAT is the date as yyyyMMdd. LOGINTIM is the time on the date 19000101, without
            // zero padding: a LoginTime of 9:05:07 becomes '19000101 9:5:7.000'.
            string loginDate = string.Format("{0}", LoginDate.ToString("yyyyMMdd"));
            string loginTime = string.Format("19000101 {0}:{1}:{2}.000", LoginTime.Hour, LoginTime.Minute, LoginTime.Second);
            // The company name is looked up a second time here, and quotes in the user id and name
            // are doubled. The row goes into ACTIVITY in the system database with ClientType 1.
            ExecuteSql(string.Format("insert into ACTIVITY (USERID, CMPNYNAM, LOGINDAT, LOGINTIM, SQLSESID, Language_ID, ClientType) values ('{0}', '{1}', '{2}', '{3}', {4}, {5}, 1)", GpUserId.Replace("'", "''"), GetCompanyNameFromInterId(newCompany).Replace("'", "''"), loginDate, loginTime, SQLServerSessionID, LanguageID), DynamicsDbName);
            return true;
        }

        public static void RemoveActivityRecord(string currentCompany)
        {
            // Deletes every ACTIVITY row for the current user and for the company name of the
            // given inter-company id.
            ExecuteSql(string.Format("delete from {0}.dbo.ACTIVITY where USERID = '{1}' and CMPNYNAM = '{2}'", DynamicsDbName, GpUserId.Replace("'", "''"), GetCompanyNameFromInterId(currentCompany).Replace("'", "''")), DynamicsDbName);
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal: A'B becomes
            // A''B. A null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        public enum SearchTypes
        {
            GetAllTables = 1,
            GetTableWithNoRecord = 2
        }
    }
}
