/*
 * Persists one posting routine: which batches to post, chosen by a posting-setup type and a
 * batch-number test, the schedule that makes it due, the companies it covers, a warning address
 * list and an overrun limit. PostingHandler reads the schedule to decide when the routine runs,
 * runs GetBatchSelectionQuery in each selected company and saves the next run time back. The
 * operator enum carries display texts that can be listed and mapped back to values. Saving a
 * routine with no companies first fills the list from GP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace lanleRa.SmartPost2016
{
  /// <summary>
  /// Two routines are equal when their Ids match; HandleDerivedSetup gives the fields their
  /// starting values.
  /// </summary>
  public class PostingRoutine : EntityBase
  {
    public enum BatchSeries
    {
      Financial = 2,
      Sales = 3,
      Purchasing = 4,
      Inventory = 5
    }

    #region Constructors

    #endregion Constructors

    #region Fields and Properties

    #region Id

    private string _id;

    public string Id
    {
      get { return _id; }
      set { _id = value; }
    }

    #endregion Id

    #region Batch Number

    private string _batchNumber;

    public string BatchNumber
    {
      get { return _batchNumber; }
      set { _batchNumber = value; }
    }


    #endregion Batch Number

    #region Batch Source

    private BatchSeries _batchSeries;

    public BatchSeries Series
    {
      get { return _batchSeries; }
      set { _batchSeries = value; }
    }


    #endregion Batch Source

    #region Operator



    /// <summary>
    /// Each member's Description text is the label GetOperatorDescriptions returns and
    /// GetOperatorFromDescription parses back.
    /// </summary>
    public enum Operators
    {
      [Description("Equals")]
      Equals = 0,
      [Description("Contains")]
      Contains = 1,
      [Description("Begins With")]
      BeginsWith = 2,
      [Description("Ends With")]
      EndsWith = 3,
      [Description("is Greater than")]
      Greater = 4,
      [Description("is Greater than or Equal to")]
      GreaterEqual = 5,
      [Description("is Smaller than")]
      Smaller = 6,
      [Description("is Smaller than or Equal to")]
      SmallerEqual = 7,
    }

    /// <summary>
    /// Reflects over every public member of the enum type; members without a Description, such as
    /// inherited methods, make the [0] index throw and are skipped by the empty catch, so only the
    /// eight operators contribute, in the order GetMembers yields them.
    /// </summary>
    public static IList<string> GetOperatorDescriptions()
    {
      IList<string> descriptions = new List<string>();
      var op = typeof(Operators);
      foreach (var field in op.GetMembers())
      {
        var descriptionAttribute = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
        try
        {
          descriptions.Add(((DescriptionAttribute)descriptionAttribute[0]).Description);
        }
        catch (Exception) { }
      }
      return descriptions;
    }

    /// <summary>
    /// Exact, case-sensitive match against the Description texts; any other input, null included,
    /// falls back to Equals.
    /// </summary>
    public static Operators GetOperatorFromDescription(string description)
    {
      if (description == "Equals") return Operators.Equals;
      if (description == "Contains") return Operators.Contains;
      if (description == "Begins With") return Operators.BeginsWith;
      if (description == "Ends With") return Operators.EndsWith;
      if (description == "is Greater than") return Operators.Greater;
      if (description == "is Greater than or Equal to") return Operators.GreaterEqual;
      if (description == "is Smaller than") return Operators.Smaller;
      if (description == "is Smaller than or Equal to") return Operators.SmallerEqual;
      return Operators.Equals;
    }

    /// <summary>
    /// Reverse of GetOperatorFromDescription; a value outside the enum gives an empty string.
    /// </summary>
    public static string GetOperatorDescriptionFromEnum(Operators o)
    {
      if (o == Operators.Equals) return "Equals";
      if (o == Operators.Contains) return "Contains";
      if (o == Operators.BeginsWith) return "Begins With";
      if (o == Operators.EndsWith) return "Ends With";
      if (o == Operators.Greater) return "is Greater than";
      if (o == Operators.GreaterEqual) return "is Greater than or Equal to";
      if (o == Operators.Smaller) return "is Smaller than";
      if (o == Operators.SmallerEqual) return "is Smaller than or Equal to";
      return string.Empty;
    }

    private Operators _operator;

    public Operators Operator
    {
      get { return _operator; }
      set { _operator = value; }
    }
    #endregion Operator

    #region Email Address

    /// <summary>
    /// Recipients of the overrun warning, separated by ';' as PostingHandler splits them.
    /// </summary>
    private string _emailAddress;

    public string EmailAddress
    {
      get { return _emailAddress; }
      set { _emailAddress = value; }
    }

    #endregion Email Address

    #region Next Run Date String

    /// <summary>
    /// Empty with no schedule or trigger, "Immediate" for an ImmediateTrigger or a subclass of it,
    /// otherwise the scheduled time in the current culture's format.
    /// </summary>
    public string NextRunDateString
    {
      get
      {
        if (_scheduleMaster == null || _scheduleMaster.Trigger == null) return string.Empty;
        if (_scheduleMaster.Trigger is TaskScheduler.ImmediateTrigger) return "Immediate";
        return _scheduleMaster.NextRunDateTime.ToString();
      }
    }

    /// <summary>
    /// PostingHandler.DeleteReports uses NextRunNumber - 1 in report file names, so a value of 8
    /// names the files of run 7.
    /// </summary>
    private int _nextRunNumber;

    public int NextRunNumber
    {
      get { return _nextRunNumber; }
      set { _nextRunNumber = value; }
    }

    #endregion Next Run Date String

    #region PostSetup

    private PostingSetupBase _postingSetup;

    public PostingSetupBase PostingSetupBase
    {
      get { return _postingSetup; }
      set { _postingSetup = value; }
    }

    #endregion PostSetup

    #region ScheduleMaster

    private ScheduleMaster _scheduleMaster;

    public ScheduleMaster ScheduleMaster
    {
      get { return _scheduleMaster; }
      set { _scheduleMaster = value; }
    }

    #endregion ScheduleMaster

    #region Active

    /// <summary>
    /// False when no schedule is set.
    /// </summary>
    public bool Active
    {
      get { if (_scheduleMaster != null) return _scheduleMaster.Active; return false; }
    }

    #endregion Active

    #region AverageRunTime

    private int _maxPostTime;

    /// <summary>
    /// Minutes a batch may run before one warning is mailed; 0 turns the warning off.
    /// </summary>
    public int MaxPostTime
    {
      get { return _maxPostTime; }
      set { _maxPostTime = value; }
    }
    #endregion Max Run Time


    #region CompanyCount

    private IList<GpCompany> _companies;

    /// <summary>
    /// PostingHandler searches only entries whose Selected flag is set.
    /// </summary>
    public IList<GpCompany> Companies
    {
      get { return _companies; }
      set { _companies = value; }
    }
    #endregion CompanyCount

    #endregion Fields and Properties

    #region Interface Implementations

    #endregion Interface Implementations

    #region Inherited Members
    /// <summary>
    /// Resets to starting values; PostingSetupBase is not assigned here, so CheckRequired fails
    /// until one is set.
    /// </summary>
    public override void HandleDerivedSetup()
    {
      _id = string.Empty;
      _batchNumber = string.Empty;
      _emailAddress = string.Empty;
      _operator = Operators.Equals;
      _scheduleMaster = new ScheduleMaster();
      _companies = new List<GpCompany>();
      _nextRunNumber = 0;
      _maxPostTime = 0;
    }

    /// <summary>
    /// Requires a non-empty Id and batch number and a posting setup.
    /// </summary>
    public override bool CheckRequired()
    {
      if (_id == string.Empty || _batchNumber == string.Empty || _postingSetup == null)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Equality is by Id only, so two routines with the same Id are equal whatever their other
    /// fields hold.
    /// </summary>
    public override bool Equals(object obj)
    {
      bool returnbool = false;

      if (obj != null)
      {
        var other = obj as PostingRoutine;
        if (other != null)
        {
          returnbool = Id == other.Id;
        }
      }

      return returnbool;
    }

    /// <summary>
    /// An empty company list is filled from GP before the base save; a non-empty list is saved as
    /// it is.
    /// </summary>
    public override bool Save()
    {
      if (_companies.Count == 0)
      {
        SyncRegisterCompanies();
      }

      return base.Save();
    }
    #endregion Inherited Members


    #region Public Implementation


    /// <summary>
    /// Builds the SQL PostingHandler runs to find batches; beyond the source it requires NUMOFTRX
    /// &gt; 0, BCHSTTUS = 0 and MKDTOPST = 0, which the preview leaves out. The source literal
    /// comes from GetBatchSourceTableName of the setup, picked by its runtime type among four
    /// posting classes.
    /// </summary>
    public string GetBatchSelectionQuery()
    {
      var selectQuery = "Select * from SY00500 where NUMOFTRX > 0 and BCHSTTUS = 0 and MKDTOPST = 0 and BCHSOURC = ";
      // The quote-escaped number is placed by the operator: BeginsWith with batch number O'B
      // appends " and BACHNUMB like 'O''B%'", Greater with ABC appends " and BACHNUMB > 'ABC'".
      var batchNumber = EscapeSqlLiteral(_batchNumber);
      //add source
      if (PostingSetupBase is SalesPosting)
      {
        var s = PostingSetupBase as SalesPosting;
        selectQuery += "'" + s.GetBatchSourceTableName() + "'";
      }
      else if (PostingSetupBase is FinancialPosting)
      {
        var f = PostingSetupBase as FinancialPosting;
        selectQuery += "'" + f.GetBatchSourceTableName() + "'";
      }
      else if (PostingSetupBase is InventoryPosting)
      {
        var i = PostingSetupBase as InventoryPosting;
        selectQuery += "'" + i.GetBatchSourceTableName() + "'";
      }
      else if (PostingSetupBase is PurchasePosting)
      {
        var p = PostingSetupBase as PurchasePosting;
        selectQuery += "'" + p.GetBatchSourceTableName() + "'";
      }

      //add Id
      if (_operator == Operators.BeginsWith)
        selectQuery += " and BACHNUMB like '" + batchNumber + "%'";

      if (_operator == Operators.Contains)
        selectQuery += " and BACHNUMB like '%" + batchNumber + "%'";

      if (_operator == Operators.EndsWith)
        selectQuery += " and BACHNUMB like '%" + batchNumber + "'";

      if (_operator == Operators.Equals)
        selectQuery += " and BACHNUMB = '" + batchNumber + "'";

      if (_operator == Operators.Greater)
        selectQuery += " and BACHNUMB > '" + batchNumber + "'";

      if (_operator == Operators.GreaterEqual)
        selectQuery += " and BACHNUMB >= '" + batchNumber + "'";

      if (_operator == Operators.Smaller)
        selectQuery += " and BACHNUMB < '" + batchNumber + "'";

      if (_operator == Operators.SmallerEqual)
        selectQuery += " and BACHNUMB <= '" + batchNumber + "'";

      return selectQuery;
    }

    /// <summary>
    /// Same source and batch-number clauses as GetBatchSelectionQuery but none of its three status
    /// conditions, so it lists matching batches in any state.
    /// </summary>
    public string GetBatchSelectionQueryPreview()
    {
      var selectQuery = "Select * from SY00500 where BCHSOURC = ";
      var batchNumber = EscapeSqlLiteral(_batchNumber);
      //add source
      if (PostingSetupBase is SalesPosting)
      {
        var s = PostingSetupBase as SalesPosting;
        selectQuery += "'" + s.GetBatchSourceTableName() + "'";
      }
      else if (PostingSetupBase is FinancialPosting)
      {
        var f = PostingSetupBase as FinancialPosting;
        selectQuery += "'" + f.GetBatchSourceTableName() + "'";
      }
      else if (PostingSetupBase is InventoryPosting)
      {
        var i = PostingSetupBase as InventoryPosting;
        selectQuery += "'" + i.GetBatchSourceTableName() + "'";
      }
      else if (PostingSetupBase is PurchasePosting)
      {
        var p = PostingSetupBase as PurchasePosting;
        selectQuery += "'" + p.GetBatchSourceTableName() + "'";
      }

      //add Id
      if (_operator == Operators.BeginsWith)
        selectQuery += " and BACHNUMB like '" + batchNumber + "%'";

      if (_operator == Operators.Contains)
        selectQuery += " and BACHNUMB like '%" + batchNumber + "%'";

      if (_operator == Operators.EndsWith)
        selectQuery += " and BACHNUMB like '%" + batchNumber + "'";

      if (_operator == Operators.Equals)
        selectQuery += " and BACHNUMB = '" + batchNumber + "'";

      if (_operator == Operators.Greater)
        selectQuery += " and BACHNUMB > '" + batchNumber + "'";

      if (_operator == Operators.GreaterEqual)
        selectQuery += " and BACHNUMB >= '" + batchNumber + "'";

      if (_operator == Operators.Smaller)
        selectQuery += " and BACHNUMB < '" + batchNumber + "'";

      if (_operator == Operators.SmallerEqual)
        selectQuery += " and BACHNUMB <= '" + batchNumber + "'";

      return selectQuery;
    }

    /// <summary>
    /// Null becomes empty and each single quote is doubled, e.g. AB'C becomes AB''C, so the value
    /// stays inside one quoted literal.
    /// </summary>
    private static string EscapeSqlLiteral(string value)
    {
      return (value ?? string.Empty).Replace("'", "''");
    }

    /// <summary>
    /// Adds the companies GP reports for this routine that the list lacks, pointing each one's
    /// PostingRoutine back to this; existing entries and their Selected flags stay. The list is
    /// created on first use.
    /// </summary>
    public void SyncRegisterCompanies()
    {
      var companies = GPQueryHelper.GetPostingCompanies(this);

      foreach (var company in companies)
      {
        if (_companies == null) _companies = new List<GpCompany>();
        if (!_companies.Contains(company))
        {
          company.PostingRoutine = this;
          _companies.Add(company);
        }
      }
    }

    #endregion Public Implementation
  }
}
