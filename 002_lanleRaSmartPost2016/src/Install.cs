/*
 * Seeds and migrates the posting-setup tables. InstallPostingSetups first fills nulls through
 * UpgradeColumns, then reads every setup joined to its reports and batch source. If nothing comes
 * back, it creates and saves one setup per batch source of the sales, financial, inventory and
 * purchasing series; otherwise it may add one extra report to the CashReceipt setup. Either way it
 * ends by rewriting the prefix of old-style report values, with all database work going through
 * EntityBase's static SQL helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace lanleRa.SmartPost2016
{
    public static class Install
    {
        public static void InstallPostingSetups()
        {
            // The {0} placeholder takes an optional where clause placed after the joins and before
            // the order by; the left outer joins give one row per report, or one row with null
            // report fields for a setup that has none.
            string query = " select  SmartPost_PostingSetupBase.PostingSetupBaseId, SmartPost_PostingSetupBase.BatchSeries, ";
            query = query + "         A_Posting.BatchSource,rpt.Sequence,ReportName from SmartPost_PostingSetupBase left outer join ";
            query = query + "         SmartPost_Report rpt on SmartPost_PostingSetupBase.PostingSetupBaseId = rpt.PostingSetupBaseId  ";
            query = query + "         left outer join ";
            query = query + "         ( select SalesPostingId as PostingId, BatchSource from SmartPost_SalesPosting ";
            query = query + "         union ";
            query = query + "         select PurchasePostingId as PostingId,BatchSource  from SmartPost_PurchasePosting ";
            query = query + "         union ";
            query = query + "         select InventoryPostingId as PostingId,BatchSource from SmartPost_InventoryPosting  ";
            query = query + "         union ";
            query = query + "         select FinancialPostingId as PostingId,BatchSource from SmartPost_FinancialPosting ) A_Posting ";
            query = query + "         on SmartPost_PostingSetupBase.PostingSetupBaseId = A_Posting.PostingId  ";
            query = query + "           {0}";
            query = query + "          order by SmartPost_PostingSetupBase.BatchSeries,A_Posting.BatchSource,SmartPost_PostingSetupBase.PostingSetupBaseId, rpt.Sequence ";

            // Runs on every call, before the emptiness check, so null columns are filled even when
            // setups already exist.
            UpgradeColumns();

            // Formatting with an empty string drops the filter, so this counts rows for all
            // setups.
            if (EntityBase.ReturnSQLResults(string.Format(query, "")).Count == 0)
            {
                // Create all the sales setups.
                foreach (SalesPosting.SalesBatchSources source in Enum.GetValues(typeof(SalesPosting.SalesBatchSources)))
                {
                    // One setup per enum member: BatchSource and BatchSeries are set before
                    // SetupReports and Save, and the same pattern repeats for the other three
                    // series.
                    SalesPosting post = new SalesPosting();
                    post.BatchSource = source;
                    post.BatchSeries = PostingSetupBase.Series.Sales;
                    post.SetupReports();
                    post.Save();
                }

                // Create all the financial setups
                foreach (FinancialPosting.FinancialBatchSources source in Enum.GetValues(typeof(FinancialPosting.FinancialBatchSources)))
                {
                    FinancialPosting post = new FinancialPosting();
                    post.BatchSource = source;
                    post.BatchSeries = PostingSetupBase.Series.Financial;
                    post.SetupReports();
                    post.Save();
                }

                // Create all the inventory setups
                foreach (InventoryPosting.InventoryBatchSources source in Enum.GetValues(typeof(InventoryPosting.InventoryBatchSources)))
                {
                    InventoryPosting post = new InventoryPosting();
                    post.BatchSource = source;
                    post.BatchSeries = PostingSetupBase.Series.Inventory;
                    post.SetupReports();
                    post.Save();
                }

                // Create all the purchase setups.
                foreach (PurchasePosting.PurchaseBatchSources source in Enum.GetValues(typeof(PurchasePosting.PurchaseBatchSources)))
                {
                    PurchasePosting post = new PurchasePosting();
                    post.BatchSource = source;
                    post.BatchSeries = PostingSetupBase.Series.Purchasing;
                    post.SetupReports();
                    post.Save();
                }
            }
            else
            {
                IList cashReceiptRows = EntityBase.ReturnSQLResults(string.Format(query, "where A_Posting.BatchSource = 'CashReceipt'"));
                // Exactly four CashReceipt rows triggers the insert; after it the same query
                // returns five, so later runs skip it.
                if (cashReceiptRows.Count == 4)
                {
                    // Column 0 of the first row is PostingSetupBaseId; its quotes are doubled
                    // before it is spliced into the SQL literal.
                    string postingSetupBaseId = ((IList)cashReceiptRows[0])[0].ToString();
                    // The new report's ReportValue still uses the old prefix, so the update at the
                    // end of this method rewrites it in the same run; rows already rewritten no
                    // longer match that update's LIKE pattern and are left alone.
                    EntityBase.ReturnSQLResults(
                             "insert SmartPost_Report ( ReportId,\tReportName,\tReportValue,\tSequence,\tEnabled,\tPostingSetupBaseId) "
                             + "VALUES (NEWID(),'Bank Deposit Posting Journal','TTFFT  12:{0}{1} - {2} - Bank Deposit Posting Journal.htm',6,\t0,\t'"
                             + RoutineHelper.ReplaceQuoteInString(postingSetupBaseId) + "')");
                }
            }

            // Update the report naming system to the new type.
            EntityBase.ReturnSQLResults("update SmartPost_Report set ReportValue = replace(ReportValue,'TTFFT  12:{0}{1}','TTFFT  12:{0}{3}-{1}') where ReportValue like 'TTFFT  12:{0}{1}%'");
        }

        /// <summary>
        /// Update existing columns in all the tables that may not have 
        /// been introduced in an earlier release.
        /// 
        /// This can be used to set initial database values
        /// or to migrate existing data into a new column.
        /// </summary>
        public static void UpgradeColumns()
        {
            // Each update touches only null rows, so running it again changes nothing once the
            // columns are filled.
            EntityBase.ExecuteSQLQuery("Update [SmartPost_PostingRoutine] set MaxPostTime = 0 where MaxPostTime is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Batch] set StartTime = '1900-01-01' where StartTime is null");
        
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpDomain = '' where SmtpDomain is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpPassword = '' where SmtpPassword is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpPort = '' where SmtpPort is null");
            EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpUsername = '' where SmtpUsername is null");
        }
    }
}
