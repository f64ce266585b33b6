// Stand-in for the GP host's wrapper of its own dictionary (Microsoft.Dexterity.Applications.Dynamics
// and ...DynamicsDictionary): only the globals, tables, procedures, functions and forms the add-in
// and the 001 wrapper use. Each resolves through GpSession.Host; what the scripts do is in GpScripts.cs.
using System;
using Microsoft.Dexterity.Applications.DynamicsDictionary;
using Microsoft.Dexterity.Bridge;

namespace Microsoft.Dexterity.Applications.Dynamics
{
    public static class Globals
    {
        public static FieldReadOnly<string> UserId { get { return Get<string>("User ID"); } }
        public static FieldReadOnly<DateTime> UserDate { get { return Get<DateTime>("User Date"); } }
        public static FieldReadOnly<short> CompanyId { get { return Get<short>("Company ID"); } }
        public static FieldReadOnly<string> CompanyName { get { return Get<string>("Company Name"); } }
        public static FieldReadOnly<string> IntercompanyId { get { return Get<string>("Intercompany ID"); } }
        public static FieldReadOnly<string> SystemDatabaseName { get { return Get<string>("System Database Name"); } }
        public static FieldReadOnly<string> SqlDataSourceName { get { return Get<string>("SQL Data Source Name"); } }
        public static FieldReadOnly<string> SqlPassword { get { return Get<string>("SQL Password"); } }
        /// <summary>The server behind the session's data source, as SqlClient names it.</summary>
        public static FieldReadOnly<string> SqlServerName { get { return Get<string>("SQL Server Name"); } }

        private static FieldReadOnly<T> Get<T>(string name) { return (FieldReadOnly<T>)GpSession.Host.Globals[name]; }
    }

    public static class Tables
    {
        private static readonly BatchHeadersTable batchHeaders = new BatchHeadersTable();
        private static readonly SyBatchActivityMstrTable syBatchActivityMstr = new SyBatchActivityMstrTable();

        public static BatchHeadersTable BatchHeaders { get { return batchHeaders; } }
        public static SyBatchActivityMstrTable SyBatchActivityMstr { get { return syBatchActivityMstr; } }
    }

    public static class Procedures
    {
        public static CheckPostingPermissionProcedure CheckPostingPermission { get { return new CheckPostingPermissionProcedure(); } }
        public static PostGlMasterProcedure PostGlMaster { get { return new PostGlMasterProcedure(); } }
        public static PostPmBatchProcedure PostPmBatch { get { return new PostPmBatchProcedure(); } }
        public static IvcPostBatchProcedure IvcPostBatch { get { return new IvcPostBatchProcedure(); } }
        public static RmPostMasterProcedure RmPostMaster { get { return new RmPostMasterProcedure(); } }
        public static IvPostBatchProcedure IvPostBatch { get { return new IvPostBatchProcedure(); } }
    }

    public static class Functions
    {
        public static IsCompanyOptionActiveFunction IsCompanyOptionActive { get { return new IsCompanyOptionActiveFunction(); } }
    }

    public static class Forms
    {
        public static BatchForm Batch { get { return new BatchForm(); } }
        public static IvSetupObjForm IvSetupObj { get { return new IvSetupObjForm(); } }
        public static McRevaluationForm McRevaluation { get { return new McRevaluationForm(); } }
    }
}

namespace Microsoft.Dexterity.Applications.DynamicsDictionary
{
    public class BatchHeadersTable : TableProxy
    {
        internal BatchHeadersTable() { }
        protected override Table WrappedTable { get { return GpSession.Host.Tables["Batch_Headers"]; } }

        public FieldReadWrite<string> BatchSource { get { return Field<string>("Batch Source"); } }
        public FieldReadWrite<string> BatchNumber { get { return Field<string>("Batch Number"); } }
        public FieldReadWrite<bool> MarkedToPost { get { return Field<bool>("Marked To Post"); } }
        public FieldReadWrite<string> UserId { get { return Field<string>("User ID"); } }
        public FieldReadWrite<DateTime> GlPostingDate { get { return Field<DateTime>("GL Posting Date"); } }
        public FieldReadWrite<short> BatchStatus { get { return Field<short>("Batch Status"); } }
        public FieldReadWrite<int> NumberOfTrx { get { return Field<int>("Number Of Trx"); } }
        public FieldReadWrite<bool> PostToGl { get { return Field<bool>("Post To GL"); } }

        private FieldReadWrite<T> Field<T>(string name) { return (FieldReadWrite<T>)WrappedTable.Fields[name]; }
    }

    public class SyBatchActivityMstrTable : TableProxy
    {
        internal SyBatchActivityMstrTable() { }
        protected override Table WrappedTable { get { return GpSession.Host.Tables["SY_Batch_Activity_MSTR"]; } }

        public FieldReadWrite<string> CompanyName { get { return (FieldReadWrite<string>)WrappedTable.Fields["Company Name"]; } }
        public FieldReadWrite<string> BatchSource { get { return (FieldReadWrite<string>)WrappedTable.Fields["Batch Source"]; } }
        public FieldReadWrite<string> BatchNumber { get { return (FieldReadWrite<string>)WrappedTable.Fields["Batch Number"]; } }
    }

    public class CheckPostingPermissionProcedure
    {
        public void Invoke(short series, short seriesIndex, out bool access)
        {
            access = (bool)GpScripts.Call("CheckPostingPermission", series, seriesIndex, false)[2].Value;
        }
    }

    public class PostGlMasterProcedure
    {
        public void Invoke(string batchSource, bool[] postToSeries, bool[] groupOnNewPages, bool[] skipReports, short[] destinations, string[] titles)
        {
            GpScripts.Call("PostGlMaster", batchSource, postToSeries, groupOnNewPages, skipReports, destinations, titles);
        }
    }

    public class PostPmBatchProcedure
    {
        public void Invoke(short mode, string batchSource, string batchNumber, bool option1, bool option2, ref bool status, DateTime postingDate, DateTime calculatedDate, string[] reports)
        {
            var args = GpScripts.Call("PostPmBatch", mode, batchSource, batchNumber, option1, option2, status, postingDate, calculatedDate, reports);
            status = (bool)args[5].Value;
        }
    }

    public class IvcPostBatchProcedure
    {
        public void Invoke(string batchSource, string batchNumber, bool option, short mode, string[] reports)
        {
            GpScripts.Call("IvcPostBatch", batchSource, batchNumber, option, mode, reports);
        }
    }

    public class RmPostMasterProcedure
    {
        public void Invoke(ref short seriesIndex, short mode, string batchSource, string batchNumber, string[] reports, short callerId)
        {
            seriesIndex = (short)GpScripts.Call("RmPostMaster", seriesIndex, mode, batchSource, batchNumber, reports, callerId)[0].Value;
        }
    }

    public class IvPostBatchProcedure
    {
        public void Invoke(string batchSource, string batchNumber, bool postToGl, bool option, short mode, string[] reports)
        {
            GpScripts.Call("IvPostBatch", batchSource, batchNumber, postToGl, option, mode, reports);
        }
    }

    public class IsCompanyOptionActiveFunction
    {
        public bool Invoke(short companyId, short option)
        {
            return (bool)GpScripts.Call(GpSession.Host.Functions["IsCompanyOptionActive"], false, companyId, option)[0].Value;
        }
    }

    public class SetupSystemVariablesProcedure
    {
        private static readonly SetupSystemVariablesProcedure instance = new SetupSystemVariablesProcedure();
        public static SetupSystemVariablesProcedure _Instance { get { return instance; } }

        public void Invoke(ref short result, ref short errorState)
        {
            var args = GpScripts.Call("SetupSystemVariables", result, errorState);
            result = (short)args[0].Value;
            errorState = (short)args[1].Value;
        }
    }

    public class SetupAccountFormatProcedure
    {
        private static readonly SetupAccountFormatProcedure instance = new SetupAccountFormatProcedure();
        public static SetupAccountFormatProcedure _Instance { get { return instance; } }

        public void Invoke() { GpScripts.Call("SetupAccountFormat"); }
    }

    public class BatchForm
    {
        public BatchFormProcedures Procedures { get { return new BatchFormProcedures(); } }

        public class BatchFormProcedures
        {
            public PostBatchProcedure PostBatch { get { return new PostBatchProcedure(); } }
        }

        public class PostBatchProcedure
        {
            public void Invoke(string batchSource, string batchNumber, short mode, short option, string[] reports, ref short status)
            {
                var script = GpSession.Host.Forms["Batch"].Procedures["PostBatch"];
                status = (short)GpScripts.Call(script, batchSource, batchNumber, mode, option, reports, status)[5].Value;
            }
        }
    }

    public class IvSetupObjForm
    {
        public IvSetupObjFormFunctions Functions { get { return new IvSetupObjFormFunctions(); } }

        public class IvSetupObjFormFunctions
        {
            public GetMultiBinStatusFunction GetMultiBinStatus { get { return new GetMultiBinStatusFunction(); } }
        }

        public class GetMultiBinStatusFunction
        {
            public short Invoke()
            {
                return (short)GpScripts.Call(GpSession.Host.Forms["IvSetupObj"].Functions["GetMultiBinStatus"], (short)0)[0].Value;
            }
        }
    }

    public class McRevaluationForm
    {
        public McRevaluationFormFunctions Functions { get { return new McRevaluationFormFunctions(); } }

        public class McRevaluationFormFunctions
        {
            public GlRevalInProcessFunction GlRevalInProcess { get { return new GlRevalInProcessFunction(); } }
        }

        public class GlRevalInProcessFunction
        {
            public bool Invoke()
            {
                return (bool)GpScripts.Call(GpSession.Host.Forms["McRevaluation"].Functions["GlRevalInProcess"], false)[0].Value;
            }
        }
    }

    /// <summary>Base of the 001 wrapper's Progress_Control form, which it reuses from GP.</summary>
    public class ProgressControlForm
    {
        protected ProgressControlForm() { }

        public class ProgressWindowWindow { protected ProgressWindowWindow() { } }
        public class FormProcedures { protected FormProcedures() { } }
        public class FormFunctions { protected FormFunctions() { } }
        public class FormTables { protected FormTables() { } }
        public class FormCommands { protected FormCommands() { } }
    }
}
