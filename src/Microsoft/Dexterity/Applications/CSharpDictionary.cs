/*
 * Exposes one Dexterity dictionary to .NET code as typed members. The static SmartPost class hands
 * out one shared holder per resource kind (tables, globals, procedures, functions, forms). Each
 * holder property returns a wrapper from the SmartPostDictionary namespace through that wrapper's
 * static _Instance or Instance property. The table and procedure wrappers find their resource by
 * name through root.Dictionary, so root's static constructor runs before the first lookup. The
 * table wrapper caches the Table it finds. The procedure wrappers look their script up again on
 * every access, convert typed .NET values into Bridge arguments before invoking it, and turn raw
 * arguments back into typed event args for handlers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Dexterity.Bridge;

namespace Microsoft.Dexterity.Applications
{   
    /// <summary>
    /// Provides access to the SmartPost dictionary.
    /// </summary>
    public sealed class SmartPost
    {
        /// <summary>
        /// Provides access to tables defined in SmartPost.
        /// </summary>
        public class SmartPostTables
        {
            /// <summary>
            /// The protected internal constructor limits creation to this assembly and to
            /// subclasses; SmartPost builds the instance it exposes through SmartPost.Tables.
            /// </summary>
            protected internal SmartPostTables() { }
            
            /// <summary>
            /// Provides access to table 'E1_Registration'.
            /// </summary>
            [OriginalName("E1_Registration")]
            public SmartPostDictionary.E1RegistrationTable E1Registration
            { 
                get
                {
                    // The shared instance has no form name, so it addresses the dictionary-level
                    // E1_Registration table rather than a copy attached to a form.
                    return SmartPostDictionary.E1RegistrationTable._Instance; 
                }
            }
        }
        
        /// <summary>
        /// Provides access to global variables defined in SmartPost.
        /// </summary>
        public class SmartPostGlobals
        {
            /// <summary>
            /// Built once by SmartPost for SmartPost.Globals; it holds no state, because each
            /// property below looks its global up again on every read.
            /// </summary>
            protected internal SmartPostGlobals() { }
            
            /// <summary>
            /// Fetches the global by its Dexterity name on each read and casts it; the explicit
            /// cast throws InvalidCastException if the stored field is not a
            /// FieldReadOnly&lt;bool&gt;, and the read-only type gives callers no setter.
            /// </summary>
            public FieldReadOnly<bool> LanleRaRegistered
            {
                get { return (FieldReadOnly<bool>)(((BaseNamedCollection<FieldBase>)(root.Dictionary.Globals))["lanleRaRegistered"]); }
            }
            
            /// <summary>
            /// Same lookup pattern, typed as short; the key string, not the property name, is what
            /// must match the global in the dictionary.
            /// </summary>
            public FieldReadOnly<short> LanleRaRegisteredSubscriptionType
            {
                get { return (FieldReadOnly<short>)(((BaseNamedCollection<FieldBase>)(root.Dictionary.Globals))["lanleRaRegisteredSubscriptionType"]); }
            }
            
            /// <summary>
            /// Returns whatever object the Globals collection holds under this key, cast to
            /// FieldReadOnly&lt;bool&gt;; it is a separate global from LanleRaRegistered.
            /// </summary>
            public FieldReadOnly<bool> LanleRaRegistrationChecked
            {
                get { return (FieldReadOnly<bool>)(((BaseNamedCollection<FieldBase>)(root.Dictionary.Globals))["lanleRaRegistrationChecked"]); }
            }
            
            /// <summary>
            /// Typed as DateTime, so a stored field of any other element type fails the cast
            /// instead of being converted.
            /// </summary>
            public FieldReadOnly<DateTime> LanleRaRegistrationExpireDate
            {
                get { return (FieldReadOnly<DateTime>)(((BaseNamedCollection<FieldBase>)(root.Dictionary.Globals))["lanleRaRegistrationExpireDate"]); }
            }
        }
        
        /// <summary>
        /// Provides access to procedures defined in SmartPost.
        /// </summary>
        public class SmartPostProcedures
        {
            /// <summary>
            /// Created once by SmartPost for SmartPost.Procedures; each property returns a
            /// procedure wrapper's shared _Instance.
            /// </summary>
            protected internal SmartPostProcedures() { }
            
            /// <summary>
            /// Provides access to procudure 'Startup'.
            /// </summary>
            [OriginalName("Startup")]
            public SmartPostDictionary.StartupProcedure Startup
            { 
                get
                {
                    // The first read creates the wrapper, and later reads return the same object,
                    // so event handlers and UserProperties attached through it persist between
                    // reads.
                    return SmartPostDictionary.StartupProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'CommandFormOpen'.
            /// </summary>
            [OriginalName("CommandFormOpen")]
            public SmartPostDictionary.CommandFormOpenProcedure CommandFormOpen
            { 
                get
                {
                    return SmartPostDictionary.CommandFormOpenProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'CommandFormClose'.
            /// </summary>
            [OriginalName("CommandFormClose")]
            public SmartPostDictionary.CommandFormCloseProcedure CommandFormClose
            { 
                get
                {
                    return SmartPostDictionary.CommandFormCloseProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'CommandAdd'.
            /// </summary>
            [OriginalName("CommandAdd")]
            public SmartPostDictionary.CommandAddProcedure CommandAdd
            { 
                get
                {
                    // This wrapper's Invoke takes a LoadMode and a ShowProgress field, unlike the
                    // parameterless Startup, CommandFormOpen, CommandFormClose and AutoInstall
                    // wrappers.
                    return SmartPostDictionary.CommandAddProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'AutoInstall'.
            /// </summary>
            [OriginalName("AutoInstall")]
            public SmartPostDictionary.AutoInstallProcedure AutoInstall
            { 
                get
                {
                    return SmartPostDictionary.AutoInstallProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'CloseReportDestination'.
            /// </summary>
            [OriginalName("CloseReportDestination")]
            public SmartPostDictionary.CloseReportDestinationProcedure CloseReportDestination
            { 
                get
                {
                    return SmartPostDictionary.CloseReportDestinationProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'ChangeCompany'.
            /// </summary>
            [OriginalName("ChangeCompany")]
            public SmartPostDictionary.ChangeCompanyProcedure ChangeCompany
            { 
                get
                {
                    return SmartPostDictionary.ChangeCompanyProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'UpdateE1REG'.
            /// </summary>
            [OriginalName("UpdateE1REG")]
            public SmartPostDictionary.UpdateE1RegProcedure UpdateE1Reg
            { 
                get
                {
                    return SmartPostDictionary.UpdateE1RegProcedure._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to procudure 'Check_Registration'.
            /// </summary>
            [OriginalName("Check_Registration")]
            public SmartPostDictionary.CheckRegistrationProcedure CheckRegistration
            { 
                get
                {
                    return SmartPostDictionary.CheckRegistrationProcedure._Instance; 
                }
            }
        }
        
        /// <summary>
        /// Provides access to functions defined in SmartPost.
        /// </summary>
        public class SmartPostFunctions
        {
            /// <summary>
            /// Created once by SmartPost for SmartPost.Functions; like the other holders, it keeps
            /// no state of its own.
            /// </summary>
            protected internal SmartPostFunctions() { }
            
            /// <summary>
            /// Provides access to function 'isAdobeWriterInstalled'.
            /// </summary>
            [OriginalName("isAdobeWriterInstalled")]
            public SmartPostDictionary.IsAdobeWriterInstalledFunction IsAdobeWriterInstalled
            { 
                get
                {
                    return SmartPostDictionary.IsAdobeWriterInstalledFunction._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to function 'CanUserCreateTables'.
            /// </summary>
            [OriginalName("CanUserCreateTables")]
            public SmartPostDictionary.CanUserCreateTablesFunction CanUserCreateTables
            { 
                get
                {
                    return SmartPostDictionary.CanUserCreateTablesFunction._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to function 'IsArray'.
            /// </summary>
            [OriginalName("IsArray")]
            public SmartPostDictionary.IsArrayFunction IsArray
            { 
                get
                {
                    return SmartPostDictionary.IsArrayFunction._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to function 'TableExists'.
            /// </summary>
            [OriginalName("TableExists")]
            public SmartPostDictionary.TableExistsFunction TableExists
            { 
                get
                {
                    return SmartPostDictionary.TableExistsFunction._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to function 'E1REGNeedsUpdate'.
            /// </summary>
            [OriginalName("E1REGNeedsUpdate")]
            public SmartPostDictionary.E1RegNeedsUpdateFunction E1RegNeedsUpdate
            { 
                get
                {
                    return SmartPostDictionary.E1RegNeedsUpdateFunction._Instance; 
                }
            }
            
            /// <summary>
            /// Provides access to function 'CheckGPVersion'.
            /// </summary>
            [OriginalName("CheckGPVersion")]
            public SmartPostDictionary.CheckGpVersionFunction CheckGpVersion
            { 
                get
                {
                    return SmartPostDictionary.CheckGpVersionFunction._Instance; 
                }
            }
        }
        
        /// <summary>
        /// Provides access to forms defined in SmartPost.
        /// </summary>
        public class SmartPostForms
        {
            /// <summary>
            /// Created once by SmartPost for SmartPost.Forms; form wrappers are reached through
            /// Instance, not through the _Instance name that the table and procedure wrappers use.
            /// </summary>
            protected internal SmartPostForms() { }
            
            /// <summary>
            /// Provides access to form 'Progress_Control'.
            /// </summary>
            [OriginalName("Progress_Control")]
            public SmartPostDictionary.ProgressControlForm ProgressControl
            { 
                get
                {
                    return SmartPostDictionary.ProgressControlForm.Instance;
                }
            }
            
            /// <summary>
            /// Provides access to form 'SP_Commands'.
            /// </summary>
            [OriginalName("SP_Commands")]
            public SmartPostDictionary.SpCommandsForm SpCommands
            { 
                get
                {
                    return SmartPostDictionary.SpCommandsForm.Instance;
                }
            }
            
            /// <summary>
            /// Provides access to form 'SP_Open_DotNetForm'.
            /// </summary>
            [OriginalName("SP_Open_DotNetForm")]
            public SmartPostDictionary.SpOpenDotNetFormForm SpOpenDotNetForm
            { 
                get
                {
                    return SmartPostDictionary.SpOpenDotNetFormForm.Instance;
                }
            }
            
            /// <summary>
            /// Provides access to form 'RegKeyObject'.
            /// </summary>
            [OriginalName("RegKeyObject")]
            public SmartPostDictionary.RegKeyObjectForm RegKeyObject
            { 
                get
                {
                    return SmartPostDictionary.RegKeyObjectForm.Instance;
                }
            }
            
            /// <summary>
            /// Provides access to form 'FormSmartPost'.
            /// </summary>
            [OriginalName("FormSmartPost")]
            public SmartPostDictionary.FormSmartPostForm FormSmartPost
            { 
                get
                {
                    return SmartPostDictionary.FormSmartPostForm.Instance;
                }
            }
            
            /// <summary>
            /// Provides access to form 'SmartPostPost'.
            /// </summary>
            [OriginalName("SmartPostPost")]
            public SmartPostDictionary.SmartPostPostForm SmartPostPost
            { 
                get
                {
                    return SmartPostDictionary.SmartPostPostForm.Instance;
                }
            }
            
            /// <summary>
            /// Provides access to form 'SP_Registration'.
            /// </summary>
            [OriginalName("SP_Registration")]
            public SmartPostDictionary.SpRegistrationForm SpRegistration
            { 
                get
                {
                    return SmartPostDictionary.SpRegistrationForm.Instance;
                }
            }
            
            /// <summary>
            /// Provides access to form 'ResourcesObject'.
            /// </summary>
            [OriginalName("ResourcesObject")]
            public SmartPostDictionary.ResourcesObjectForm ResourcesObject
            { 
                get
                {
                    return SmartPostDictionary.ResourcesObjectForm.Instance;
                }
            }
        }
        
        /// <summary>
        /// SmartPost is used only through its static members; the private constructor prevents
        /// instances.
        /// </summary>
        private SmartPost() { }
        /// <summary>
        /// The five holders are created during type initialization, and every call to the matching
        /// static property returns the same object.
        /// </summary>
        private static SmartPostTables tables = new SmartPostTables();
        private static SmartPostGlobals globals = new SmartPostGlobals();
        private static SmartPostProcedures procedures = new SmartPostProcedures();
        private static SmartPostFunctions functions = new SmartPostFunctions();
        private static SmartPostForms forms = new SmartPostForms();
        
        /// <summary>
        /// Provides access to tables defined in SmartPost.
        /// </summary>
        public static SmartPostTables Tables { get { return tables; } }
        
        /// <summary>
        /// Provides access to global variables defined in SmartPost.
        /// </summary>
        public static SmartPostGlobals Globals { get { return globals; } }
        
        /// <summary>
        /// Provides access to procedures defined in SmartPost.
        /// </summary>
        public static SmartPostProcedures Procedures { get { return procedures; } }
        
        /// <summary>
        /// Provides access to functions defined in SmartPost.
        /// </summary>
        public static SmartPostFunctions Functions { get { return functions; } }
        
        /// <summary>
        /// Provides access to forms defined in SmartPost.
        /// </summary>
        public static SmartPostForms Forms { get { return forms; } }
    }
}

#pragma warning restore 1591

namespace Microsoft.Dexterity.Applications.SmartPostDictionary
{   
    /// <summary>
    /// Represents the Dexterity 'E1_Registration' table.
    /// 
    /// </summary>
    public class E1RegistrationTable : Microsoft.Dexterity.Bridge.TableProxy
    {
        /// <summary>
        /// Null for the wrapper from _Instance, which reads the dictionary-level table; the
        /// internal constructor sets it to bind the wrapper to the E1_Registration table of the
        /// named form.
        /// </summary>
        private string formName;
        /// <summary>
        /// Backing field for _Instance; it stays null until the first read.
        /// </summary>
        private static E1RegistrationTable instance = null;
        /// <summary>
        /// Filled by the first WrappedTable read or assigned directly by Clone; once it is set,
        /// formName is no longer consulted.
        /// </summary>
        private Table wrappedTable;
        
        /// <summary>
        /// Creates a new E1RegistrationTable instance that can be used in expressions.
        /// </summary>
        /// <returns>A cloned E1RegistrationTable.</returns>
        public E1RegistrationTable Clone()
        {
            // The copy is built with the private constructor, so its formName is null; assigning
            // wrappedTable here means its lazy lookup never runs, and it keeps working on the
            // cloned Table.
            E1RegistrationTable result = new E1RegistrationTable();
            result.wrappedTable = WrappedTable.Clone();
            return result;
        }
        
        /// <summary>
        /// Creates a new E1RegistrationTable instance that can be used in expressions, 
        /// and that references the table referenced by the argument.
        /// </summary>
        /// <param name="arg">The table reference to clone.</param>
        /// <returns>A cloned E1RegistrationTable that references the same table as the argument.</returns>
        public E1RegistrationTable Clone(TableReferenceValue arg)
        {
            E1RegistrationTable result = new E1RegistrationTable();
            // As in Clone(), the preset wrappedTable bypasses the name lookup, so the copy's null
            // formName has no effect.
            result.wrappedTable = WrappedTable.Clone(arg);
            return result;
        }

        /// <summary>
        /// The form name is not checked here; it is used only when WrappedTable is first read.
        /// </summary>
        internal E1RegistrationTable(string formName)
        {
            this.formName = formName;
        }

        /// <summary>
        /// Leaves formName null; used by _Instance and by both Clone overloads.
        /// </summary>
        private E1RegistrationTable()
        {
        }
        
        protected override Table WrappedTable
        {
            get
            {
                // Resolves only once. For example, a wrapper built with formName "F" reads
                // root.Dictionary.Forms["F"].Tables["E1_Registration"] on its first field access
                // and reuses that Table afterwards.
                if (wrappedTable == null)
                {
                    // A null formName selects the table defined at dictionary level rather than a
                    // form's copy of it.
                    if (formName == null)
                    {
                        wrappedTable = (Table)(((BaseNamedCollection<Table>)(root.Dictionary.Tables))["E1_Registration"]);
                    }
                    else
                    {
                        wrappedTable = (Table)(((BaseNamedCollection<Table>)(((BaseNamedCollection<DictionaryForm>)(root.Dictionary.Forms))[formName].Tables))["E1_Registration"]);
                    }
                }
                return wrappedTable;
            }
        }
        
        [CLSCompliant(false)]
        public static E1RegistrationTable _Instance
        { 
            get
            {
                
                // Created lazily with a null formName, so this instance always resolves the
                // dictionary-level table.
                if (instance == null)
                {
                    instance = new E1RegistrationTable();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Provides access to the field 'Product ID'.
        /// 
        /// </summary>
        [OriginalName("Product ID")]
        public FieldReadWrite<short> ProductId
        {
            get
            {
                // Looks the field up by its Dexterity name in the wrapped table on each read; the
                // first such read triggers the table resolution in WrappedTable.
                return (FieldReadWrite<short>)(((BaseNamedCollection<FieldBase>)(WrappedTable.Fields))["Product ID"]);
            }
        }
        
        /// <summary>
        /// Provides access to the field 'Registration_Keys'.
        /// 
        /// </summary>
        [OriginalName("Registration_Keys")]
        public FieldArrayReadWrite<string> RegistrationKeys
        {
            get
            {
                // Unlike the scalar fields, each read wraps the ArrayField in a new
                // FieldArrayReadWrite<string>, so two reads return distinct wrapper objects over
                // the same field; the cast to ArrayField throws InvalidCastException if the field
                // is not an array.
                return new FieldArrayReadWrite<string>((ArrayField)(((BaseNamedCollection<FieldBase>)(WrappedTable.Fields))["Registration_Keys"]));
            }
        }
        
        /// <summary>
        /// Provides access to the field 'AccountCode'.
        /// 
        /// </summary>
        [OriginalName("AccountCode")]
        public FieldReadWrite<string> AccountCode
        {
            get
            {
                // Name lookup and cast as for ProductId, typed as string.
                return (FieldReadWrite<string>)(((BaseNamedCollection<FieldBase>)(WrappedTable.Fields))["AccountCode"]);
            }
        }
        
        /// <summary>
        /// Provides access to the field 'lanleRaGUID'.
        /// 
        /// </summary>
        [OriginalName("lanleRaGUID")]
        public FieldReadWrite<string> LanleRaGuid
        {
            get
            {
                // The key keeps the dictionary's spelling, which differs in case from the property
                // name.
                return (FieldReadWrite<string>)(((BaseNamedCollection<FieldBase>)(WrappedTable.Fields))["lanleRaGUID"]);
            }
        }
    }

    /// <summary>
    /// Represents the Dexterity 'Startup' procedure.
    /// </summary>
    public class StartupProcedure : Microsoft.Dexterity.Bridge.ProcedureBase
    {
        /// <summary>
        /// Backing field for _Instance; null until the first read.
        /// </summary>
        private static StartupProcedure instance = null;

        private StartupProcedure()
        {
        }

        /// <summary>
        /// Unlike the table wrapper, the script is not cached: every access, including each Invoke,
        /// looks it up again by name in root.Dictionary.Procedures.
        /// </summary>
        protected override Microsoft.Dexterity.Bridge.Script WrappedScript
        {
            get
            {
                return root.Dictionary.Procedures["Startup"];
            }
        }
                
        [CLSCompliant(false)]
        public static StartupProcedure _Instance
        { 
            get 
            {
                // Creates the single wrapper on the first read; all later calls share it, along
                // with its UserProperties and attached handlers.
                if (instance == null)
                {
                    instance = new StartupProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Created empty on the first read and kept on the shared instance, so entries one caller
        /// adds are visible to every other user of _Instance.
        /// </summary>
        private Dictionary<string, string> userProperties = null;
        public Dictionary<string, string> UserProperties
        {
            get
            {
                if (userProperties == null)
                {
                    userProperties = new Dictionary<string, string>();
                }
                return userProperties; 
            }
        }

        /// <summary>
        /// Never returned as null: the first read replaces null with an empty string, and nothing
        /// in this class assigns any other text.
        /// </summary>
        private string documentation = null;
        public string Documentation
        { 
            get 
            {
                if (documentation == null)
                {
                    documentation = "";
                }
                return documentation; 
            }
        }

        /// <summary>
        /// Signature for both events below; e is built from the Argument array that the base class
        /// passes to FireInvokeEvent.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
        
        public event InvokeEventHandler InvokeBeforeOriginal
        {
            // Registers the handler with the base class to run before the procedure's own script;
            // removal uses the same base method for either event.
            add { this.AddEventHandler(value, AttachType.Before); }
            remove { this.RemoveEventHandler(value); }
        }
        
        public event InvokeEventHandler InvokeAfterOriginal
        {
            // As above, but the handler is attached to run after the procedure's script.
            add { this.AddEventHandler(value, AttachType.After); }
            remove { this.RemoveEventHandler(value); }
        }
        
        /// <summary>
        /// Carries nothing beyond the base ProcedureEventArgs, because Startup takes no parameters.
        /// </summary>
        public class InvokeEventArgs : Microsoft.Dexterity.Bridge.ProcedureEventArgs
        {
            internal InvokeEventArgs(Argument[] args) : base(args)
            {
            }
        }
        
        protected override void FireInvokeEvent(Microsoft.Dexterity.Bridge.Argument[] args, Delegate handler)
        {
            // The base class hands back a handler stored through one of the events above; the cast
            // throws InvalidCastException if a handler of another delegate type arrives.
            InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
            // A new InvokeEventArgs is built for each handler call, so handlers do not share one
            // args object.
            eventHandler(this, new InvokeEventArgs(args));
        }
                
        public void Invoke()
        {
            // An empty argument array matches the parameterless procedure, and it is passed with
            // no extra invoke options.
            Microsoft.Dexterity.Bridge.Argument[] args = new Microsoft.Dexterity.Bridge.Argument[0];
            WrappedScript.Invoke(args, Microsoft.Dexterity.Bridge.InvokeOptions.None);
        }
    }

    /// <summary>
    /// Represents the Dexterity 'CommandFormOpen' procedure.
    /// </summary>
    public class CommandFormOpenProcedure : Microsoft.Dexterity.Bridge.ProcedureBase
    {
        /// <summary>
        /// Same lazy singleton pattern as StartupProcedure; the wrapper is created on the first
        /// _Instance read.
        /// </summary>
        private static CommandFormOpenProcedure instance = null;

        private CommandFormOpenProcedure()
        {
        }

        protected override Microsoft.Dexterity.Bridge.Script WrappedScript
        {
            get
            {
                // Resolved by name on every access, so each Invoke looks the script up again.
                return root.Dictionary.Procedures["CommandFormOpen"];
            }
        }
                
        [CLSCompliant(false)]
        public static CommandFormOpenProcedure _Instance
        { 
            get 
            {
                if (instance == null)
                {
                    instance = new CommandFormOpenProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Created on the first read; the field belongs to this class, so its entries never mix
        /// with Startup's UserProperties.
        /// </summary>
        private Dictionary<string, string> userProperties = null;
        public Dictionary<string, string> UserProperties
        {
            get
            {
                if (userProperties == null)
                {
                    userProperties = new Dictionary<string, string>();
                }
                return userProperties; 
            }
        }

        /// <summary>
        /// Yields an empty string on the first read and never returns null.
        /// </summary>
        private string documentation = null;
        public string Documentation
        { 
            get 
            {
                if (documentation == null)
                {
                    documentation = "";
                }
                return documentation; 
            }
        }

        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
        
        public event InvokeEventHandler InvokeBeforeOriginal
        {
            add { this.AddEventHandler(value, AttachType.Before); }
            remove { this.RemoveEventHandler(value); }
        }
        
        public event InvokeEventHandler InvokeAfterOriginal
        {
            add { this.AddEventHandler(value, AttachType.After); }
            remove { this.RemoveEventHandler(value); }
        }
        
        /// <summary>
        /// No parameter properties, because this procedure is called with an empty argument list.
        /// </summary>
        public class InvokeEventArgs : Microsoft.Dexterity.Bridge.ProcedureEventArgs
        {
            internal InvokeEventArgs(Argument[] args) : base(args)
            {
            }
        }
        
        protected override void FireInvokeEvent(Microsoft.Dexterity.Bridge.Argument[] args, Delegate handler)
        {
            // Cast and call as in StartupProcedure; a handler of another delegate type would throw
            // InvalidCastException.
            InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
            eventHandler(this, new InvokeEventArgs(args));
        }
                
        public void Invoke()
        {
            // No arguments are sent.
            Microsoft.Dexterity.Bridge.Argument[] args = new Microsoft.Dexterity.Bridge.Argument[0];
            WrappedScript.Invoke(args, Microsoft.Dexterity.Bridge.InvokeOptions.None);
        }
    }

    /// <summary>
    /// Represents the Dexterity 'CommandFormClose' procedure.
    /// </summary>
    public class CommandFormCloseProcedure : Microsoft.Dexterity.Bridge.ProcedureBase
    {
        /// <summary>
        /// Same lazy singleton and per-class state as CommandFormOpenProcedure.
        /// </summary>
        private static CommandFormCloseProcedure instance = null;

        private CommandFormCloseProcedure()
        {
        }

        protected override Microsoft.Dexterity.Bridge.Script WrappedScript
        {
            get
            {
                // Looked up again by name each time it is read.
                return root.Dictionary.Procedures["CommandFormClose"];
            }
        }
                
        [CLSCompliant(false)]
        public static CommandFormCloseProcedure _Instance
        { 
            get 
            {
                if (instance == null)
                {
                    instance = new CommandFormCloseProcedure();
                }
                return instance;
            }
        }
        
        private Dictionary<string, string> userProperties = null;
        public Dictionary<string, string> UserProperties
        {
            get
            {
                if (userProperties == null)
                {
                    userProperties = new Dictionary<string, string>();
                }
                return userProperties; 
            }
        }

        private string documentation = null;
        public string Documentation
        { 
            get 
            {
                if (documentation == null)
                {
                    documentation = "";
                }
                return documentation; 
            }
        }

        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
        
        public event InvokeEventHandler InvokeBeforeOriginal
        {
            add { this.AddEventHandler(value, AttachType.Before); }
            remove { this.RemoveEventHandler(value); }
        }
        
        public event InvokeEventHandler InvokeAfterOriginal
        {
            add { this.AddEventHandler(value, AttachType.After); }
            remove { this.RemoveEventHandler(value); }
        }
        
        /// <summary>
        /// Empty argument list, so no typed parameters are exposed to handlers.
        /// </summary>
        public class InvokeEventArgs : Microsoft.Dexterity.Bridge.ProcedureEventArgs
        {
            internal InvokeEventArgs(Argument[] args) : base(args)
            {
            }
        }
        
        protected override void FireInvokeEvent(Microsoft.Dexterity.Bridge.Argument[] args, Delegate handler)
        {
            InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
            eventHandler(this, new InvokeEventArgs(args));
        }
                
        public void Invoke()
        {
            // Invoked with zero arguments and InvokeOptions.None.
            Microsoft.Dexterity.Bridge.Argument[] args = new Microsoft.Dexterity.Bridge.Argument[0];
            WrappedScript.Invoke(args, Microsoft.Dexterity.Bridge.InvokeOptions.None);
        }
    }

    /// <summary>
    /// Represents the Dexterity 'CommandAdd' procedure.
    /// </summary>
    public class CommandAddProcedure : Microsoft.Dexterity.Bridge.ProcedureBase
    {
        /// <summary>
        /// Same lazy singleton pattern, but here Invoke and the event args carry two parameters.
        /// </summary>
        private static CommandAddProcedure instance = null;

        private CommandAddProcedure()
        {
        }

        protected override Microsoft.Dexterity.Bridge.Script WrappedScript
        {
            get
            {
                // The script is fetched by name on each access.
                return root.Dictionary.Procedures["CommandAdd"];
            }
        }
                
        [CLSCompliant(false)]
        public static CommandAddProcedure _Instance
        { 
            get 
            {
                if (instance == null)
                {
                    instance = new CommandAddProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Per-class store that stays empty until a caller adds entries.
        /// </summary>
        private Dictionary<string, string> userProperties = null;
        public Dictionary<string, string> UserProperties
        {
            get
            {
                if (userProperties == null)
                {
                    userProperties = new Dictionary<string, string>();
                }
                return userProperties; 
            }
        }

        private string documentation = null;
        public string Documentation
        { 
            get 
            {
                if (documentation == null)
                {
                    documentation = "";
                }
                return documentation; 
            }
        }

        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
        
        public event InvokeEventHandler InvokeBeforeOriginal
        {
            add { this.AddEventHandler(value, AttachType.Before); }
            remove { this.RemoveEventHandler(value); }
        }
        
        public event InvokeEventHandler InvokeAfterOriginal
        {
            add { this.AddEventHandler(value, AttachType.After); }
            remove { this.RemoveEventHandler(value); }
        }
        
        public class InvokeEventArgs : Microsoft.Dexterity.Bridge.ProcedureEventArgs
        {
            /// <summary>
            /// Both values are captured once in the constructor, and nothing in this class updates
            /// them afterwards.
            /// </summary>
            private Int16 _LoadMode;
            private Boolean _ShowProgress;
        
            internal InvokeEventArgs(Argument[] args) : base(args)
            {
                // Reads the arguments by position, so index 0 must be LoadMode and index 1
                // ShowProgress, the order in which Invoke builds them. Convert.ChangeType converts
                // the boxed value: a boxed int 3 becomes (short)3, 70000 throws OverflowException,
                // and null throws InvalidCastException for the value type. An array with fewer
                // than two entries throws IndexOutOfRangeException.
                _LoadMode = (Int16)Convert.ChangeType(args[0].Value, typeof(Int16));
                // Convert.ChangeType to Boolean accepts a bool or a number, where 0 gives false
                // and any other number gives true; a string must parse case-insensitively as
                // "True" or "False".
                _ShowProgress = (Boolean)Convert.ChangeType(args[1].Value, typeof(Boolean));
            }

            /// <summary>
            /// Returns the LoadMode value converted in the constructor.
            /// </summary>
            public virtual Int16 inParam1
            {
                get
                {
                    return this._LoadMode;
                }
            }
            /// <summary>
            /// Returns the ShowProgress value converted in the constructor.
            /// </summary>
            public virtual Boolean inOptionalParam2
            {
                get
                {
                    return this._ShowProgress;
                }
            }
        }

        protected override void FireInvokeEvent(Microsoft.Dexterity.Bridge.Argument[] args, Delegate handler)
        {
            InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
            // The args are converted while InvokeEventArgs is constructed, so a conversion failure
            // throws before the handler is called.
            eventHandler(this, new InvokeEventArgs(args));
        }
        
        public void Invoke(FieldReadOnly<Int16> LoadMode, [System.Runtime.InteropServices.Optional] FieldReadOnly<Boolean> ShowProgress)
        {
            // Two slots, filled in the order the event-args constructor reads them: LoadMode at 0
            // and ShowProgress at 1.
            Microsoft.Dexterity.Bridge.Argument[] args = new Microsoft.Dexterity.Bridge.Argument[2];
            // Each field is turned into a Bridge Argument by the base class helper, typed by the
            // generic parameter.
            args[0] = (Microsoft.Dexterity.Bridge.Argument)PrimitiveToArgument<Int16>(LoadMode);
            args[1] = (Microsoft.Dexterity.Bridge.Argument)PrimitiveToArgument<Boolean>(ShowProgress);
            // Runs the script with both arguments and no extra invoke options.
            WrappedScript.Invoke(args, Microsoft.Dexterity.Bridge.InvokeOptions.None);
        }
    }

    /// <summary>
    /// Represents the Dexterity 'AutoInstall' procedure.
    /// </summary>
    public class AutoInstallProcedure : Microsoft.Dexterity.Bridge.ProcedureBase
    {
        /// <summary>
        /// Same lazy singleton pattern as StartupProcedure, with a parameterless Invoke.
        /// </summary>
        private static AutoInstallProcedure instance = null;

        private AutoInstallProcedure()
        {
        }

        protected override Microsoft.Dexterity.Bridge.Script WrappedScript
        {
            get
            {
                // Fetched by name each time it is read.
                return root.Dictionary.Procedures["AutoInstall"];
            }
        }
                
        [CLSCompliant(false)]
        public static AutoInstallProcedure _Instance
        { 
            get 
            {
                if (instance == null)
                {
                    instance = new AutoInstallProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Per-class store shared by all users of _Instance.
        /// </summary>
        private Dictionary<string, string> userProperties = null;
        public Dictionary<string, string> UserProperties
        {
            get
            {
                if (userProperties == null)
                {
                    userProperties = new Dictionary<string, string>();
                }
                return userProperties; 
            }
        }

        /// <summary>
        /// Returns an empty string rather than null once read.
        /// </summary>
        private string documentation = null;
        public string Documentation
        { 
            get 
            {
                if (documentation == null)
                {
                    documentation = "";
                }
                return documentation; 
            }
        }

        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
        
        public event InvokeEventHandler InvokeBeforeOriginal
        {
            add { this.AddEventHandler(value, AttachType.Before); }
            remove { this.RemoveEventHandler(value); }
        }
        
        public event InvokeEventHandler InvokeAfterOriginal
        {
            add { this.AddEventHandler(value, AttachType.After); }
            remove { this.RemoveEventHandler(value); }
        }
        
        public class InvokeEventArgs : Microsoft.Dexterity.Bridge.ProcedureEventArgs
        {
            internal InvokeEventArgs(Argument[] args) : base(args)
            {
            }
        }
        
        protected override void FireInvokeEvent(Microsoft.Dexterity.Bridge.Argument[] args, Delegate handler)
        {
            InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
            eventHandler(this, new InvokeEventArgs(args));
        }
                
        public void Invoke()
        {
            // The empty array matches a procedure that takes no parameters.
            Microsoft.Dexterity.Bridge.Argument[] args = new Microsoft.Dexterity.Bridge.Argument[0];
            WrappedScript.Invoke(args, Microsoft.Dexterity.Bridge.InvokeOptions.None);
        }
    }
}
