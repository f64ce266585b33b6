/*
 * Seeds or upgrades the posting setup data in the database. InstallPostingSetups first runs
 * UpgradeColumns to replace nulls with defaults, then lists every posting setup joined to its
 * reports and to its batch source from the four posting tables. When no setups exist, it creates
 * and saves one setup, with its reports, for each batch source value of sales, financial,
 * inventory and purchasing. Otherwise it may add one report to the cash receipt setup. Both paths
 * finish by rewriting the prefix of matching report values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Timers;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace lanleRa.SmartPost2016
{
    public static class Install
    {
        public static void InstallPostingSetups()
        {
            // The query returns one row per setup and report pair, and the {0} slot takes an
            // optional where clause.
            var qry = " select  SmartPost_PostingSetupBase.PostingSetupBaseId, SmartPost_PostingSetupBase.BatchSeries, ";
            qry += "         A_Posting.BatchSource,rpt.Sequence,ReportName from SmartPost_PostingSetupBase left outer join ";
            qry += "         SmartPost_Report rpt on SmartPost_PostingSetupBase.PostingSetupBaseId = rpt.PostingSetupBaseId  ";
            qry += "         left outer join ";
            qry += "         ( select SalesPostingId as PostingId, BatchSource from SmartPost_SalesPosting ";
            qry += "         union ";
            qry += "         select PurchasePostingId as PostingId,BatchSource  from SmartPost_PurchasePosting ";
            qry += "         union ";
            qry += "         select InventoryPostingId as PostingId,BatchSource from SmartPost_InventoryPosting  ";
            qry += "         union ";
            qry += "         select FinancialPostingId as PostingId,BatchSource from SmartPost_FinancialPosting ) A_Posting ";
            qry += "         on SmartPost_PostingSetupBase.PostingSetupBaseId = A_Posting.PostingId  ";            
            // string.Format fills this slot with nothing for the full listing, or with a batch
            // source filter for the cash receipt lookup.
            qry += "           {0}";
            qry += "          order by SmartPost_PostingSetupBase.BatchSeries,A_Posting.BatchSource,SmartPost_PostingSetupBase.PostingSetupBaseId, rpt.Sequence ";

            // Number of report rows a cash receipt setup has before the extra report is added;
            // once the insert runs the count becomes 5, so later runs skip the insert.
            const int cashReceiptReportCount = 4;
            // Runs before the listing query so that columns which were null already hold defaults.
            UpgradeColumns();
            IList result = EntityBase.ReturnSQLResults(string.Format(qry,""));
            // No rows at all means no posting setups exist yet, so every setup is created from
            // scratch.
            if (result.Count == 0)
            {
                foreach (SalesPosting.SalesBatchSources source in Enum.GetValues(typeof (SalesPosting.SalesBatchSources)))
                {
                    PostingSetupBase posting = new SalesPosting {BatchSource = source, BatchSeries = PostingSetupBase.Series.Sales};
                    posting.SetupReports();
                    posting.Save();
                }

                foreach (
                    FinancialPosting.FinancialBatchSources source in Enum.GetValues(typeof (FinancialPosting.FinancialBatchSources)))
                {
                    PostingSetupBase posting = new FinancialPosting {BatchSource = source, BatchSeries = PostingSetupBase.Series.Financial};
                    posting.SetupReports();
                    posting.Save();
                }

                foreach (InventoryPosting.InventoryBatchSources source in Enum.GetValues(typeof (InventoryPosting.InventoryBatchSources)))
                {
                    PostingSetupBase posting = new InventoryPosting {BatchSource = source, BatchSeries = PostingSetupBase.Series.Inventory};
                    posting.SetupReports();
                    posting.Save();
                }

                foreach (PurchasePosting.PurchaseBatchSources source in Enum.GetValues(typeof (PurchasePosting.PurchaseBatchSources)))
                {
                    PostingSetupBase posting = new PurchasePosting {BatchSource = source, BatchSeries = PostingSetupBase.Series.Purchasing};
                    posting.SetupReports();
                    posting.Save();
                }
            }
            else
            {
                /*
                 * Add the Bank Deposit Posting Journal report to an existing cash receipt setup.
                 */
                var crQry = string.Format(qry, "where A_Posting.BatchSource = 'CashReceipt'");
                var cashReceiptRows = EntityBase.ReturnSQLResults(crQry);
                // Counts rows across every setup whose batch source is CashReceipt.
                if (cashReceiptRows.Count == cashReceiptReportCount)
                {
                    // Column 0 of the row is PostingSetupBaseId, as ordered in the select list.
                    var row = (IList)cashReceiptRows[0];
                    // Single quotes are doubled so the id can sit inside the SQL string literal.
                    string postingSetupBaseId = row[0].ToString().Replace("'", "''");
                    // The braces in ReportValue are stored as literal text because this string is
                    // never passed to string.Format; the new report gets sequence 6 and is
                    // disabled.
                    string CRSRQry = ("insert SmartPost_Report ( ReportId,	ReportName,	ReportValue,	Sequence,	Enabled,	PostingSetupBaseId) " +
                                    "VALUES (NEWID(),'Bank Deposit Posting Journal','TTFFT  12:{0}{1} - {2} - Bank Deposit Posting Journal.htm',6,	0,	'" + postingSetupBaseId +
                                    "')");
                    EntityBase.ReturnSQLResults(CRSRQry);
                }

            }


            // Rewrites the prefix "TTFFT  12:{0}{1}" to "TTFFT  12:{0}{3}-{1}", which also covers
            // a report inserted just above. Values that were already rewritten no longer match the
            // LIKE pattern, so repeated runs leave them unchanged.
            var sqlReplace = @"update SmartPost_Report set ReportValue = replace(ReportValue,'TTFFT  12:{0}{1}','TTFFT  12:{0}{3}-{1}') where ReportValue like 'TTFFT  12:{0}{1}%'";
            EntityBase.ReturnSQLResults(sqlReplace);
        }

        /// <summary>
        /// Each update touches only rows where the column is null, so running this again changes
        /// nothing.
        /// </summary>
        public static void UpgradeColumns()
        {
            EntityBase.ExecuteSQLQuery("Update [SmartPost_PostingRoutine] set MaxPostTime = 0 where MaxPostTime is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Batch] set StartTime = '1900-01-01' where StartTime is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpDomain = '' where SmtpDomain is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpPassword = '' where SmtpPassword is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpPort = 25 where SmtpPort is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpUsername = '' where SmtpUsername is null");

        }
    }
}
