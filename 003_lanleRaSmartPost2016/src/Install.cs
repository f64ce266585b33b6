/*
 * Brings the posting setup data up to date. UpgradeColumns first fills nulls in newer columns. One
 * query then lists every posting setup, joined with its reports and with the batch source found in
 * the sales, purchase, inventory or financial posting tables. With no setups at all, one setup per
 * batch source value of each of the four series is built, given its reports and saved; otherwise a
 * bank deposit report may be added to the cash receipt setup. Last, report values still in an
 * older text form are rewritten. Each step checks the data first or touches only rows still in the
 * old form, so a second run changes nothing more.
 */
namespace lanleRa.SmartPost2016
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.OracleClient;
    
    public static class Install
    {

        public static void InstallPostingSetups()
        {
            // Posting setups are only created when none exist, so existing
            // setups and their report text are not replaced.

            string sql = " select  SmartPost_PostingSetupBase.PostingSetupBaseId, SmartPost_PostingSetupBase.BatchSeries, ";
            sql += "         A_Posting.BatchSource,rpt.Sequence,ReportName from SmartPost_PostingSetupBase left outer join ";
            sql += "         SmartPost_Report rpt on SmartPost_PostingSetupBase.PostingSetupBaseId = rpt.PostingSetupBaseId  ";
            sql += "         left outer join ";
            sql += "         ( select SalesPostingId as PostingId, BatchSource from SmartPost_SalesPosting ";
            sql += "         union ";
            sql += "         select PurchasePostingId as PostingId,BatchSource  from SmartPost_PurchasePosting ";
            sql += "         union ";
            sql += "         select InventoryPostingId as PostingId,BatchSource from SmartPost_InventoryPosting  ";
            sql += "         union ";
            sql += "         select FinancialPostingId as PostingId,BatchSource from SmartPost_FinancialPosting ) A_Posting ";
            sql += "         on SmartPost_PostingSetupBase.PostingSetupBaseId = A_Posting.PostingId  ";
            // {0} is filled by string.Format: with an empty string for the full list, or with a
            // where clause that lands after the joins and before the order by.
            sql += "           {0}";
            sql += "          order by SmartPost_PostingSetupBase.BatchSeries,A_Posting.BatchSource,SmartPost_PostingSetupBase.PostingSetupBaseId, rpt.Sequence ";

            // Runs on every call, before the existence check, so the null fills happen whether or
            // not setups get created.
            UpgradeColumns();

            // Both joins are left outer joins, so every setup row appears at least once; a count
            // of zero therefore means the setup base table is empty.
            IList oResult = EntityBase.ReturnSQLResults(string.Format(sql, ""));
            if (oResult.Count == 0)
            {
                // If Posting Setups don't exist create them
                // Sales
                foreach (SalesPosting.SalesBatchSources batchSource in Enum.GetValues(typeof(SalesPosting.SalesBatchSources)))
                {
                    // One setup per value of the series' batch source enum; SetupReports runs on
                    // each new object before Save.
                    PostingSetupBase oPosting = new SalesPosting() { BatchSource = batchSource, BatchSeries = PostingSetupBase.Series.Sales };
                    oPosting.SetupReports();
                    oPosting.Save();
                }

                // Financial
                foreach (FinancialPosting.FinancialBatchSources batchSource in Enum.GetValues(typeof(FinancialPosting.FinancialBatchSources)))
                {
                    PostingSetupBase oPosting = new FinancialPosting() { BatchSource = batchSource, BatchSeries = PostingSetupBase.Series.Financial };
                    oPosting.SetupReports();
                    oPosting.Save();
                }
                // Inventory
                foreach (InventoryPosting.InventoryBatchSources batchSource in Enum.GetValues(typeof(InventoryPosting.InventoryBatchSources)))
                {
                    PostingSetupBase oPosting = new InventoryPosting() { BatchSource = batchSource, BatchSeries = PostingSetupBase.Series.Inventory };
                    oPosting.SetupReports();
                    oPosting.Save();
                }
                // Purchasing
                foreach (PurchasePosting.PurchaseBatchSources batchSource in Enum.GetValues(typeof(PurchasePosting.PurchaseBatchSources)))
                {
                    PostingSetupBase oPosting = new PurchasePosting() { BatchSource = batchSource, BatchSeries = PostingSetupBase.Series.Purchasing };
                    oPosting.SetupReports();
                    oPosting.Save();
                }
            }
            else
            {
                // Check to install new posting setups
                string installSql = string.Format(sql, "where A_Posting.BatchSource = 'CashReceipt'");
                // The left join gives one row per report of the cash receipt setup, so with a
                // single such setup four rows mean four reports. After the insert below it has
                // five, so later runs skip the insert.
                IList installResult = EntityBase.ReturnSQLResults(installSql);

                // Add the bank deposit report to the cash receipt posting setup
                if (installResult.Count == 4)
                {
                    IList oRecord = (IList)installResult[0];
                    // All rows carry the same setup id, so the first row's is used; single quotes
                    // are doubled because the id is pasted into a SQL string literal.
                    string postingSetupId = oRecord[0].ToString().Replace("'", "''");

                    string installPostingSetupReport = "insert SmartPost_Report ( ReportId,\tReportName,\tReportValue,\tSequence,\tEnabled,\tPostingSetupBaseId) ";
                    // Sequence 6 and Enabled 0. The report value is joined as plain text and never
                    // goes through string.Format, so its braces reach the database as written.
                    installPostingSetupReport += "VALUES (NEWID(),'Bank Deposit Posting Journal','TTFFT  12:{0}{1} - {2} - Bank Deposit Posting Journal.htm',6,\t0,\t'" + postingSetupId + "')";

                    EntityBase.ReturnSQLResults(installPostingSetupReport);

                }
            }

            // Fix for Reports without batch number but with sequence number
            string updateReportNameSql = @"update SmartPost_Report set ReportValue = replace(ReportValue,'TTFFT  12:{0}{1}','TTFFT  12:{0}{3}-{1}') where ReportValue like 'TTFFT  12:{0}{1}%'";

            // The value inserted above starts with the old pattern, so this update rewrites it in
            // the same run to 'TTFFT  12:{0}{3}-{1} - {2} - ...'. Braces are plain characters for
            // LIKE, so rewritten text no longer matches and later runs leave it alone.
            EntityBase.ReturnSQLResults(updateReportNameSql);
        }

       /// <summary>
       /// Six updates, each touching only rows where its column is null: MaxPostTime becomes 0,
       /// StartTime 1900-01-01 and the four SMTP text columns an empty string. Rows that already
       /// hold a value keep it.
       /// </summary>
       public static void UpgradeColumns()
        {
           // Fill new columns of existing records
           // that have no values yet.

           EntityBase.ExecuteSQLQuery("Update [SmartPost_PostingRoutine] set MaxPostTime = 0 where MaxPostTime is null");
           EntityBase.ExecuteSQLQuery("Update [SmartPost_Batch] set StartTime = '1900-01-01' where StartTime is null");
           EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpDomain = '' where SmtpDomain is null");
           EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpPassword = '' where SmtpPassword is null");
           EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpPort = '' where SmtpPort is null");
           EntityBase.ExecuteSQLQuery("Update [SmartPost_Setup] set SmtpUsername = '' where SmtpUsername is null");

        }
    }
}
