/*
 * Holds the persisted setup for GL batches: clearing, general entry and budget transactions. It
 * maps each enum value to the GP batch source name that BatchPost switches on ("GL_Clearing",
 * "GL_Normal", "GL_Budget") and to display and AA report names. SetupReports builds one report
 * template per source, always with Sequence 1, so in BatchPost the template lands in slot 0, the
 * only slot PostGl reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace lanleRa.SmartPost2016
{
	[DataContract]
	[PostingSetup("Financial Batches", true)]
	public class FinancialPosting : PostingSetupBase
	{
		public enum FinancialBatchSources
		{
			ClearingEntry,
			GeneralEntry,
			BudgetTransactions,
		}

		/// <summary>
		/// Default empty constructor for NHibernate
		/// </summary>
		public FinancialPosting()
		{
		}

		public virtual Guid Id { get; set; }

		private FinancialBatchSources _batchSource;
		public virtual FinancialBatchSources BatchSource
		{
			get
			{
				return _batchSource;
			}
			set
			{
				_batchSource = value;
			}
		}

		private string _email;
		public virtual string Email { get { return _email; } set { _email = value; } }

		/// <summary>
		/// Blanks the e-mail before the base class runs its own derived setup step.
		/// </summary>
		public override void HandleDerivedSetup()
		{
			_email = string.Empty;
			base.HandleDerivedSetup();
		}

		/// <summary>
		/// Setup up the reports for a specific batch source to be used.
		/// </summary>
		public override void SetupReports()
		{
			// Replaces Reports with a fresh list that holds at most one template for the current
			// BatchSource, so an earlier report list is discarded.
			var reports = new List<Report>();
			if (BatchSource == FinancialBatchSources.GeneralEntry)
			{
				var report = new Report
				{
					ReportName = "General Posting Journal",
					ReportValue = "TTFFT  12:{0}{1} - {2} - General Posting Journal.htm",
					Sequence = 1,
					PostingSetupBase = this
				};
				reports.Add(report);
			}
			if (BatchSource == FinancialBatchSources.ClearingEntry)
			{
				var report = new Report
				{
					ReportName = "Clearing Entry Posting Journal",
					ReportValue = "TTFFT  12:{0}{1} - {2} - Clearing Entry Posting Journal.htm",
					Sequence = 1,
					PostingSetupBase = this
				};
				reports.Add(report);
			}
			if (BatchSource == FinancialBatchSources.BudgetTransactions)
			{
				var report = new Report
				{
					ReportName = "Budget Transaction Posting Journal",
					ReportValue = "TTFFT  12:{0}{1} - {2} - Budget Transaction Posting Journal.htm",
					Sequence = 1,
					PostingSetupBase = this
				};
				reports.Add(report);
			}
			Reports = reports;
		}

		/// <summary>
		/// Gets the reports for the attached Posting Setup
		/// </summary>
		/// <returns></returns>
		public override string[] GetReports(string batchNumber)
		{
			var reports = new string[20];
			for (var i = 0; i < Reports.Count; i++)
			{
				// Formats with empty folder and run values. For example, batch "B1" gives "TTFFT
				// 12:B1 -  - General Posting Journal.htm". More than 20 reports would overflow the
				// array.
				reports[i] = string.Format(Reports[i].ReportValue, string.Empty, batchNumber, string.Empty, string.Empty);
			}
			return reports;
		}

		/// <summary>
		/// Takes an enum name as a string. Names that are not known return an empty string.
		/// </summary>
		public override string GetBatchSourceDisplayName(string financialBatchSources)
		{
			if (financialBatchSources == FinancialBatchSources.GeneralEntry.ToString()) return "General Entry";
			if (financialBatchSources == FinancialBatchSources.ClearingEntry.ToString()) return "Clearing Entry";
			if (financialBatchSources == FinancialBatchSources.BudgetTransactions.ToString()) return "Budget Transaction";
			return string.Empty;
		}

		public override string GetBatchSourceTableName()
		{
			if (BatchSource == FinancialBatchSources.GeneralEntry) return "GL_Normal";
			if (BatchSource == FinancialBatchSources.ClearingEntry) return "GL_Clearing";
			if (BatchSource == FinancialBatchSources.BudgetTransactions) return "GL_Budget";
			return string.Empty;
		}

		public override string[] GetBacthSources()
		{
			return Enum.GetNames(typeof(FinancialBatchSources));
		}

		public override PostingSetupBase GetByBatchSource(string source)
		{
			// Single quotes are doubled before the source goes into the query. If no row is found,
			// a new unsaved setup is built, and Enum.Parse throws for a null or unknown name.
			var fp = GetFirstByQuery<FinancialPosting>(string.Format("from FinancialPosting where BatchSource = '{0}'", (source ?? string.Empty).Replace("'", "''")));
			if (fp == null)
			{
				fp = new FinancialPosting
				{
					BatchSource = (FinancialBatchSources)Enum.Parse(typeof(FinancialBatchSources), source)
				};
			}
			return fp;
		}

		public override bool AllowAa()
		{
			if (_batchSource == FinancialBatchSources.GeneralEntry) return true;
			return false;
		}

		public override bool AllowAaGl()
		{
			return false;
		}

		public override string GetAaReportName()
		{
			var reportName = string.Empty;
			if (_batchSource == FinancialBatchSources.GeneralEntry) reportName = "GLJournalEntry";
			if (_batchSource == FinancialBatchSources.BudgetTransactions) reportName = "GLBudgetEntry";
			if (_batchSource == FinancialBatchSources.ClearingEntry) reportName = "GLClearingEntry";
			// The ".htm" suffix is added only when one of the three sources matched.
			if (!string.IsNullOrEmpty(reportName)) return reportName + ".htm";
			return string.Empty;
		}
	}
}
