namespace Microsoft.Dexterity.Applications.SmartPostDictionary {
    using System;
    using Microsoft.Dexterity.Bridge;
    
    
    public class CloseReportDestinationProcedure : ProcedureBase {
        
        private static CloseReportDestinationProcedure instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>CloseReportDestination</c> script procedure.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original procedure found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                // Handlers added here run before the script. Remove takes no attach type, so the
                // same call serves both events.
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                // Removal passes only the handler and no attach type, so it is the same call for
                // the before and after events.
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>CloseReportDestination</c> script procedure.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                // Handlers added here run after the script, so they see what it produced.
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// The constructor is private so that instances can only come from _Instance.
        /// </summary>
        private CloseReportDestinationProcedure() {
        }
        
        /// <summary>
        /// Returns the original <c>CloseReportDestination</c> script procedure.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The script is looked up by its exact name on every access. Renaming the
                // procedure in the dictionary breaks every call and every attached handler.
                return root.Dictionary.Procedures["CloseReportDestination"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>CloseReportDestinationProcedure</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static CloseReportDestinationProcedure _Instance {
            get {
                // The one instance is created on first access. The private constructor means no
                // other instance can exist, so all handlers gather on this one.
                if ((instance == null)) {
                    instance = new CloseReportDestinationProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                // The dictionary is created on first access, so the property never returns null.
                if ((userProperties == null)) {
                    userProperties = new System.Collections.Generic.Dictionary<string, string>();
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the procedure.
        /// </summary>
        public string Documentation {
            get {
                // A missing value becomes an empty string, so callers never receive null.
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the script procedure parameters.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, System.Delegate handler) {
            // The cast succeeds because only InvokeEventHandler delegates can be added through the
            // events above.
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args));
        }
        
        /// <summary>
        /// Invokes the original <c>CloseReportDestination</c> script procedure.
        /// </summary>
        public void Invoke() {
            // The array is empty rather than null, because the CloseReportDestination procedure
            // takes no parameters.
            Argument[] argsArray = new Argument[0];
            this.WrappedScript.Invoke(argsArray, default(InvokeOptions));
        }
        
        /// <summary>
        /// Defines input parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public class InvokeEventArgs : ProcedureEventArgs {
            
            /// <summary>
            /// There are no parameters, so only the base class keeps the argument list.
            /// </summary>
            internal InvokeEventArgs(Argument[] args) : 
                    base(args) {
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }

    
    public class ChangeCompanyProcedure : ProcedureBase {
        
        private static ChangeCompanyProcedure instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>ChangeCompany</c> script procedure.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original procedure found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>ChangeCompany</c> script procedure.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        private ChangeCompanyProcedure() {
        }
        
        /// <summary>
        /// Returns the original <c>ChangeCompany</c> script procedure.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The lookup uses the exact name ChangeCompany and is done again on each access
                // rather than cached.
                return root.Dictionary.Procedures["ChangeCompany"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>ChangeCompanyProcedure</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static ChangeCompanyProcedure _Instance {
            get {
                if ((instance == null)) {
                    // The instance is created lazily on first access and reused after that.
                    instance = new ChangeCompanyProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                if ((userProperties == null)) {
                    userProperties = new System.Collections.Generic.Dictionary<string, string>();
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the procedure.
        /// </summary>
        public string Documentation {
            get {
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the script procedure parameters.
        /// <c>e.inParam1</c>, <c>e.inParam2</c>, etc. contain the supplied input parameters.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, System.Delegate handler) {
            // Handlers get fresh event arguments built from args, so the parameter values are read
            // once per handler.
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args));
        }
        
        /// <summary>
        /// Invokes the original <c>ChangeCompany</c> script procedure.
        /// </summary>
        public void Invoke(FieldReadOnly<short> ICompanyId, FieldReadOnly<string> IInterCompanyId, FieldReadOnly<string> ICompanyName) {
            // The three slots follow the script's parameter order: company id, intercompany id,
            // company name. The script has no return value, so there is no extra slot.
            Argument[] argsArray = new Argument[3];
            argsArray[0] = (this.PrimitiveToArgument<short>(ICompanyId));
            argsArray[1] = (this.PrimitiveToArgument<string>(IInterCompanyId));
            argsArray[2] = (this.PrimitiveToArgument<string>(ICompanyName));
            this.WrappedScript.Invoke(argsArray, default(InvokeOptions));
        }
        
        /// <summary>
        /// Defines input parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public class InvokeEventArgs : ProcedureEventArgs {
            
            private short _ICompanyId;
            
            private string _IInterCompanyId;
            
            private string _ICompanyName;
            
            /// <summary>
            /// For a procedure, args index 0 is the first parameter, because there is no return
            /// slot. The indices match those in Invoke.
            /// </summary>
            internal InvokeEventArgs(Argument[] args) : 
                    base(args) {
                // A null company id throws here, because short is a value type. The two string
                // parameters may be null.
                this._ICompanyId = ((short)(Convert.ChangeType(args[0].Value, typeof(short))));
                this._IInterCompanyId = ((string)(Convert.ChangeType(args[1].Value, typeof(string))));
                this._ICompanyName = ((string)(Convert.ChangeType(args[2].Value, typeof(string))));
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual short inParam1 {
                get {
                    return this._ICompanyId;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual string inParam2 {
                get {
                    return this._IInterCompanyId;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual string inParam3 {
                get {
                    return this._ICompanyName;
                }
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }

    
    public class UpdateE1RegProcedure : ProcedureBase {
        
        private static UpdateE1RegProcedure instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>UpdateE1REG</c> script procedure.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original procedure found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>UpdateE1REG</c> script procedure.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        private UpdateE1RegProcedure() {
        }
        
        /// <summary>
        /// Returns the original <c>UpdateE1REG</c> script procedure.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The dictionary name is UpdateE1REG, not the class name's UpdateE1Reg, and the
                // lookup uses the name exactly as written.
                return root.Dictionary.Procedures["UpdateE1REG"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>UpdateE1RegProcedure</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static UpdateE1RegProcedure _Instance {
            get {
                if ((instance == null)) {
                    // The instance is created lazily, and every later access returns the same one.
                    instance = new UpdateE1RegProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                if ((userProperties == null)) {
                    System.Collections.Generic.Dictionary<string, string> _value = new System.Collections.Generic.Dictionary<string, string>();
                    userProperties = _value;
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the procedure.
        /// </summary>
        public string Documentation {
            get {
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the script procedure parameters.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, System.Delegate handler) {
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args));
        }
        
        /// <summary>
        /// Invokes the original <c>UpdateE1REG</c> script procedure.
        /// </summary>
        public void Invoke() {
            // The array is empty rather than null, because the UpdateE1REG procedure takes no
            // parameters.
            Argument[] argsArray = new Argument[0];
            this.WrappedScript.Invoke(argsArray, default(InvokeOptions));
        }
        
        /// <summary>
        /// Defines input parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public class InvokeEventArgs : ProcedureEventArgs {
            
            internal InvokeEventArgs(Argument[] args) : 
                    base(args) {
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }

    
    public class CheckRegistrationProcedure : ProcedureBase {
        
        private static CheckRegistrationProcedure instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>Check_Registration</c> script procedure.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original procedure found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>Check_Registration</c> script procedure.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        private CheckRegistrationProcedure() {
        }
        
        /// <summary>
        /// Returns the original <c>Check_Registration</c> script procedure.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The name contains an underscore (Check_Registration), unlike the class name, and
                // the lookup uses it exactly as written.
                return root.Dictionary.Procedures["Check_Registration"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>CheckRegistrationProcedure</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static CheckRegistrationProcedure _Instance {
            get {
                if ((instance == null)) {
                    // The instance is created lazily, and every later access returns the same one.
                    instance = new CheckRegistrationProcedure();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                if ((userProperties == null)) {
                    System.Collections.Generic.Dictionary<string, string> _value = new System.Collections.Generic.Dictionary<string, string>();
                    userProperties = _value;
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the procedure.
        /// </summary>
        public string Documentation {
            get {
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the script procedure parameters.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, System.Delegate handler) {
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args));
        }
        
        /// <summary>
        /// Invokes the original <c>Check_Registration</c> script procedure.
        /// </summary>
        public void Invoke() {
            // The array is empty rather than null, because the Check_Registration procedure takes
            // no parameters.
            Argument[] argsArray = new Argument[0];
            this.WrappedScript.Invoke(argsArray, default(InvokeOptions));
        }
        
        /// <summary>
        /// Defines input parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public class InvokeEventArgs : ProcedureEventArgs {
            
            internal InvokeEventArgs(Argument[] args) : 
                    base(args) {
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }

    
    public class IsAdobeWriterInstalledFunction : FunctionBase {
        
        private static IsAdobeWriterInstalledFunction instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>isAdobeWriterInstalled</c> script function.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original function found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>isAdobeWriterInstalled</c> script function.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        private IsAdobeWriterInstalledFunction() {
        }
        
        /// <summary>
        /// Returns the original <c>isAdobeWriterInstalled</c> script function.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The dictionary name starts with a lower-case i, unlike the class name, and is
                // looked up exactly as written.
                return root.Dictionary.Functions["isAdobeWriterInstalled"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>IsAdobeWriterInstalledFunction</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static IsAdobeWriterInstalledFunction _Instance {
            get {
                if ((instance == null)) {
                    // The instance is created lazily, and every later access returns the same one.
                    instance = new IsAdobeWriterInstalledFunction();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                if ((userProperties == null)) {
                    userProperties = new System.Collections.Generic.Dictionary<string, string>();
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the function.
        /// </summary>
        public string Documentation {
            get {
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the original script function parameters.
        /// <c>e.result</c> contains the function's return value.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, Argument returnValue, System.Delegate handler) {
            // Each call builds new event arguments around the same returnValue, so a result set by
            // one handler can be seen by the next.
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args, returnValue));
        }
        
        /// <summary>
        /// Invokes the original <c>isAdobeWriterInstalled</c> script function.
        /// </summary>
        public bool Invoke() {
            // The single slot holds only the return value, since the isAdobeWriterInstalled
            // function takes no inputs.
            Microsoft.Dexterity.Bridge.Argument[] argumentsArray = new Microsoft.Dexterity.Bridge.Argument[1];
            // Field<bool> is set from false, so handlers of the before event read false as the
            // result.
            Field<bool> retval = false;
            argumentsArray[0] = (this.PrimitiveToArgument<bool>(retval));
            this.WrappedScript.Invoke(argumentsArray, default(InvokeOptions));
            // The value is read back from slot 0 only when retval is not anchored. Otherwise the
            // function returns the field as it stands.
            if (!retval.IsAnchored) {
                retval.Value = ((bool)(argumentsArray[0].Value));
            }
            return retval;
        }
        
        /// <summary>
        /// Defines input and return parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// When attaching handlers to the <c>InvokeBeforeOriginal</c> event, the value of the <c>result</c> property is <c>False</c>.
        /// When attaching handlers to the <c>InvokeAfterOriginal</c> event, the value of the <c>result</c> property represents the actual return value
        /// returned by the original script function.
        /// </summary>
        public class InvokeEventArgs : FunctionEventArgs {
            
            private bool _IsPdfInstalled;
            
            internal InvokeEventArgs(Argument[] args, Argument returnValue) : 
                    base(args, returnValue) {
                // Only the return value is read, since there are no inputs. A null value throws
                // here, because bool is a value type.
                this._IsPdfInstalled = ((bool)(Convert.ChangeType(returnValue.Value, typeof(bool))));
            }
            
            /// <summary>
            /// Gets or sets the return value of the <c>isAdobeWriterInstalled</c> script function.
            /// </summary>
            public virtual bool result {
                get {
                    return this._IsPdfInstalled;
                }
                set {
                    // The field and _returnValue are set together, so a handler's override becomes
                    // the function's result and the getter agrees with it.
                    this._IsPdfInstalled = value;
                    this._returnValue.Value = value;
                }
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }

    
    public class CanUserCreateTablesFunction : FunctionBase {
        
        private static CanUserCreateTablesFunction instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>CanUserCreateTables</c> script function.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original function found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>CanUserCreateTables</c> script function.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        private CanUserCreateTablesFunction() {
        }
        
        /// <summary>
        /// Returns the original <c>CanUserCreateTables</c> script function.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The lookup is made in Functions, not Procedures, because CanUserCreateTables
                // returns a value.
                return root.Dictionary.Functions["CanUserCreateTables"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>CanUserCreateTablesFunction</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static CanUserCreateTablesFunction _Instance {
            get {
                if ((instance == null)) {
                    // The instance is created lazily, and every later access returns the same one.
                    instance = new CanUserCreateTablesFunction();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                if ((userProperties == null)) {
                    userProperties = new System.Collections.Generic.Dictionary<string, string>();
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the function.
        /// </summary>
        public string Documentation {
            get {
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the original script function parameters.
        /// <c>e.inParam1</c> contains the input parameters.
        /// <c>e.result</c> contains the function's return value.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, Argument returnValue, System.Delegate handler) {
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args, returnValue));
        }
        
        /// <summary>
        /// Invokes the original <c>CanUserCreateTables</c> script function.
        /// </summary>
        public bool Invoke(FieldReadOnly<string> IsUserId) {
            // Slot 0 is the return value and slot 1 is the user id, so the array is one longer
            // than the number of inputs.
            Microsoft.Dexterity.Bridge.Argument[] argumentsArray = new Microsoft.Dexterity.Bridge.Argument[2];
            // Field<bool> is set from false, so handlers of the before event read false as the
            // result.
            Field<bool> retval = false;
            argumentsArray[0] = (this.PrimitiveToArgument<bool>(retval));
            argumentsArray[1] = (this.PrimitiveToArgument<string>(IsUserId));
            this.WrappedScript.Invoke(argumentsArray, default(InvokeOptions));
            // The value is read back only when retval is not anchored. It starts as false, so a
            // before-handler sees false.
            if (!retval.IsAnchored) {
                retval.Value = ((bool)(argumentsArray[0].Value));
            }
            return retval;
        }
        
        /// <summary>
        /// Defines input and return parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// When attaching handlers to the <c>InvokeBeforeOriginal</c> event, the value of the <c>result</c> property is <c>False</c>.
        /// When attaching handlers to the <c>InvokeAfterOriginal</c> event, the value of the <c>result</c> property represents the actual return value
        /// returned by the original script function.
        /// </summary>
        public class InvokeEventArgs : FunctionEventArgs {
            
            private bool _RbCanCreateTables;
            
            private string _IsUserId;
            
            /// <summary>
            /// args holds inputs only, so args[0] is the user id even though Invoke put it in slot
            /// 1.
            /// </summary>
            internal InvokeEventArgs(Argument[] args, Argument returnValue) : 
                    base(args, returnValue) {
                this._RbCanCreateTables = ((bool)(Convert.ChangeType(returnValue.Value, typeof(bool))));
                // A null user id stays null here, because Convert.ChangeType returns null for a
                // null value when the target is string.
                this._IsUserId = ((string)(Convert.ChangeType(args[0].Value, typeof(string))));
            }
            
            /// <summary>
            /// Gets or sets the return value of the <c>CanUserCreateTables</c> script function.
            /// </summary>
            public virtual bool result {
                get {
                    return this._RbCanCreateTables;
                }
                set {
                    // The override is written to both the field and _returnValue, so the caller of
                    // Invoke receives it.
                    this._RbCanCreateTables = value;
                    this._returnValue.Value = value;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual string inParam1 {
                get {
                    return this._IsUserId;
                }
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }

    
    public class IsArrayFunction : FunctionBase {
        
        private static IsArrayFunction instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>IsArray</c> script function.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original function found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>IsArray</c> script function.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        private IsArrayFunction() {
        }
        
        /// <summary>
        /// Returns the original <c>IsArray</c> script function.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The lookup is made in Functions, because IsArray returns a value as well as an
                // out parameter.
                return root.Dictionary.Functions["IsArray"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>IsArrayFunction</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static IsArrayFunction _Instance {
            get {
                if ((instance == null)) {
                    // The instance is created lazily, and every later access returns the same one.
                    instance = new IsArrayFunction();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                if ((userProperties == null)) {
                    userProperties = new System.Collections.Generic.Dictionary<string, string>();
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the function.
        /// </summary>
        public string Documentation {
            get {
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the original script function parameters.
        /// <c>e.inParam1, e.inParam2, e.inParam3</c> contain the input parameters.
        /// <c>e.outParam4</c> contain the output parameters.
        /// <c>e.result</c> contains the function's return value.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, Argument returnValue, System.Delegate handler) {
            // The event arguments wrap the live argument list, so outParam4 changes made in a
            // handler reach the caller.
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args, returnValue));
        }
        
        /// <summary>
        /// Invokes the original <c>IsArray</c> script function.
        /// </summary>
        public bool Invoke(FieldReadOnly<short> IiProductId, FieldReadOnly<string> IsTableName, FieldReadOnly<string> IsFieldName, ref Field<short> OiArrayDepth) {
            Microsoft.Dexterity.Bridge.Argument[] argumentsArray = new Microsoft.Dexterity.Bridge.Argument[5];
            // Field<bool> is set from false, so handlers of the before event read false as the
            // result.
            Field<bool> retval = false;
            // Slot 0 always carries the return value and the inputs follow it, so this five-slot
            // array holds the return value in 0, the product id in 1, the table name in 2, the
            // field name in 3 and the array depth in 4.
            argumentsArray[0] = (this.PrimitiveToArgument<bool>(retval));
            argumentsArray[1] = (this.PrimitiveToArgument<short>(IiProductId));
            argumentsArray[2] = (this.PrimitiveToArgument<string>(IsTableName));
            argumentsArray[3] = (this.PrimitiveToArgument<string>(IsFieldName));
            argumentsArray[4] = (this.PrimitiveToArgument<short>(OiArrayDepth));
            this.WrappedScript.Invoke(argumentsArray, default(InvokeOptions));
            // The out depth is read back from slot 4 only when the field is not anchored. An
            // anchored field is left as it is after the call.
            if (!OiArrayDepth.IsAnchored) {
                OiArrayDepth.Value = ((short)(argumentsArray[4].Value));
            }
            // The return value is read from slot 0 after the call and only when retval is not
            // anchored. It starts as false, so a before-handler sees false.
            if (!retval.IsAnchored) {
                retval.Value = ((bool)(argumentsArray[0].Value));
            }
            return retval;
        }
        
        /// <summary>
        /// Invokes the original <c>IsArray</c> script function. This function overload does not
        /// recognize field owners and is only provided to support COM interoperability.
        /// </summary>
        public bool Invoke(short IiProductId, string IsTableName, string IsFieldName, out short OiArrayDepth) {
            // Plain values are wrapped in fields so that the field-based overload does all the
            // work. Results are the same, apart from field owners, which are not passed.
            Microsoft.Dexterity.Bridge.FieldReadOnly<short> _IiProductId = IiProductId;
            Microsoft.Dexterity.Bridge.FieldReadOnly<string> _IsTableName = IsTableName;
            Microsoft.Dexterity.Bridge.FieldReadOnly<string> _IsFieldName = IsFieldName;
            // The depth starts at 0 and reaches the caller through the out parameter only after
            // the main overload returns.
            Field<short> _OiArrayDepth = 0;
            bool result = this.Invoke(_IiProductId, _IsTableName, _IsFieldName, ref _OiArrayDepth);
            // An out parameter must be assigned before returning, so the depth is always set, even
            // when the script left it unchanged.
            OiArrayDepth = _OiArrayDepth;
            return result;
        }
        
        /// <summary>
        /// Defines input and return parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// When attaching handlers to the <c>InvokeBeforeOriginal</c> event, the value of the <c>result</c> property is <c>False</c>.
        /// When attaching handlers to the <c>InvokeAfterOriginal</c> event, the value of the <c>result</c> property represents the actual return value
        /// returned by the original script function.<p>The script's <c>out</c> parameters can be set in the <c>InvokeAfterOriginal</c> event handler.</p>
        /// </summary>
        public class InvokeEventArgs : FunctionEventArgs {
            
            private bool _RbIsArray;
            
            private short _IiProductId;
            
            private string _IsTableName;
            
            private string _IsFieldName;
            
            private short _OiArrayDepth;
            
            /// <summary>
            /// The argument list given here holds no return slot, so each index is one lower than
            /// in Invoke: args[0] is the product id (Invoke slot 1) and args[3] is the array depth
            /// (Invoke slot 4).
            /// </summary>
            internal InvokeEventArgs(Argument[] args, Argument returnValue) : 
                    base(args, returnValue) {
                this._RbIsArray = ((bool)(Convert.ChangeType(returnValue.Value, typeof(bool))));
                this._IiProductId = ((short)(Convert.ChangeType(args[0].Value, typeof(short))));
                this._IsTableName = ((string)(Convert.ChangeType(args[1].Value, typeof(string))));
                this._IsFieldName = ((string)(Convert.ChangeType(args[2].Value, typeof(string))));
                // Convert.ChangeType throws when the value is null and the target is short, so a
                // missing array depth fails here, before any handler runs.
                this._OiArrayDepth = ((short)(Convert.ChangeType(args[3].Value, typeof(short))));
            }
            
            /// <summary>
            /// Gets or sets the return value of the <c>IsArray</c> script function.
            /// </summary>
            public virtual bool result {
                get {
                    return this._RbIsArray;
                }
                set {
                    // Both the cached copy and _returnValue are set, so the result getter and the
                    // value returned from the script stay the same. Dropping the second line would
                    // change only what later handlers read.
                    this._RbIsArray = value;
                    this._returnValue.Value = value;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual short inParam1 {
                get {
                    return this._IiProductId;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual string inParam2 {
                get {
                    return this._IsTableName;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual string inParam3 {
                get {
                    return this._IsFieldName;
                }
            }
            
            /// <summary>
            /// Gets or sets a value for an output parameter.
            /// </summary>
            public virtual short outParam4 {
                get {
                    return this._OiArrayDepth;
                }
                set {
                    this._OiArrayDepth = value;
                    // Writing through to _arguments[3] is what returns the new depth to the
                    // caller; without it only this object's copy changes. Index 3 here is slot 4
                    // of the array built in Invoke.
                    this._arguments[3].Value = value;
                }
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }

    
    public class TableExistsFunction : FunctionBase {
        
        private static TableExistsFunction instance;
        
        private System.Collections.Generic.Dictionary<string, string> userProperties;
        
        private string documentation;
        
        /// <summary>
        /// Raised before execution of the original <c>TableExists</c> script function.
        /// </summary>
        /// <remarks>
        /// This is the initial calling point where code can be added to substitute or modify the behavior
        /// of the the original function found in the <c>Dictionary</c>.
        /// </remarks>
        public event InvokeEventHandler InvokeBeforeOriginal {
            add {
                this.AddEventHandler(value, AttachType.Before);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        /// <summary>
        /// Raised after execution of the original <c>TableExists</c> script function.
        /// </summary>
        public event InvokeEventHandler InvokeAfterOriginal {
            add {
                this.AddEventHandler(value, AttachType.After);
            }
            remove {
                this.RemoveEventHandler(value);
            }
        }
        
        private TableExistsFunction() {
        }
        
        /// <summary>
        /// Returns the original <c>TableExists</c> script function.
        /// </summary>
        protected override Script WrappedScript {
            get {
                // The lookup is made in Functions, because TableExists returns a value.
                return root.Dictionary.Functions["TableExists"];
            }
        }
        
        /// <summary>
        /// An accessor for singleton instances of the <c>TableExistsFunction</c> class
        /// that is used to subscribe and unsubscribe to event handlers. This field is intended
        /// for internal use.
        /// </summary>
        /// <remarks>
        /// Use the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events to 
        /// add or remove handlers.
        /// </remarks>
        [System.CLSCompliant(false)]
        public static TableExistsFunction _Instance {
            get {
                if ((instance == null)) {
                    // The instance is created lazily, and every later access returns the same one.
                    instance = new TableExistsFunction();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Gets a modifiable <c>Dictionary</c> of user-defined properties that are accessible at design time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> UserProperties {
            get {
                if ((userProperties == null)) {
                    userProperties = new System.Collections.Generic.Dictionary<string, string>();
                }
                return userProperties;
            }
        }
        
        /// <summary>
        /// Gets a modifiable string containing explanatory information about the function.
        /// </summary>
        public string Documentation {
            get {
                if ((documentation == null)) {
                    documentation = "";
                }
                return documentation;
            }
        }
        
        /// <summary>
        /// Fires the event containing the original script function parameters.
        /// <c>e.inParam1, e.inParam2</c> contain the input parameters.
        /// <c>e.result</c> contains the function's return value.
        /// </summary>
        protected override void FireInvokeEvent(Argument[] args, Argument returnValue, System.Delegate handler) {
            // New event arguments wrap the shared returnValue, so results set by earlier handlers
            // carry through.
            InvokeEventHandler concreteHandler = ((InvokeEventHandler)(handler));
            concreteHandler(this, new InvokeEventArgs(args, returnValue));
        }
        
        /// <summary>
        /// Invokes the original <c>TableExists</c> script function.
        /// </summary>
        public bool Invoke(FieldReadOnly<short> IiProductId, FieldReadOnly<string> IsTableTechnicalName) {
            // The slots are return value, product id and technical table name, in that order. The
            // script reads them by position, so the order has to stay this way.
            Microsoft.Dexterity.Bridge.Argument[] argumentsArray = new Microsoft.Dexterity.Bridge.Argument[3];
            // Field<bool> is set from false, so handlers of the before event read false as the
            // result.
            Field<bool> retval = false;
            argumentsArray[0] = (this.PrimitiveToArgument<bool>(retval));
            argumentsArray[1] = (this.PrimitiveToArgument<short>(IiProductId));
            argumentsArray[2] = (this.PrimitiveToArgument<string>(IsTableTechnicalName));
            this.WrappedScript.Invoke(argumentsArray, default(InvokeOptions));
            // Slot 0 is copied back only for a retval that is not anchored.
            if (!retval.IsAnchored) {
                retval.Value = ((bool)(argumentsArray[0].Value));
            }
            return retval;
        }
        
        /// <summary>
        /// Defines input and return parameters when attaching event handlers to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// When attaching handlers to the <c>InvokeBeforeOriginal</c> event, the value of the <c>result</c> property is <c>False</c>.
        /// When attaching handlers to the <c>InvokeAfterOriginal</c> event, the value of the <c>result</c> property represents the actual return value
        /// returned by the original script function.
        /// </summary>
        public class InvokeEventArgs : FunctionEventArgs {
            
            private bool _RbTableExists;
            
            private short _IiProductId;
            
            private string _IsTableTechnicalName;
            
            /// <summary>
            /// args starts at the product id, because the return value comes separately through
            /// returnValue.
            /// </summary>
            internal InvokeEventArgs(Argument[] args, Argument returnValue) : 
                    base(args, returnValue) {
                this._RbTableExists = ((bool)(Convert.ChangeType(returnValue.Value, typeof(bool))));
                // A null product id throws here, because short is a value type.
                this._IiProductId = ((short)(Convert.ChangeType(args[0].Value, typeof(short))));
                this._IsTableTechnicalName = ((string)(Convert.ChangeType(args[1].Value, typeof(string))));
            }
            
            /// <summary>
            /// Gets or sets the return value of the <c>TableExists</c> script function.
            /// </summary>
            public virtual bool result {
                get {
                    return this._RbTableExists;
                }
                set {
                    // The field and _returnValue are set together, so a handler's override reaches
                    // the caller.
                    this._RbTableExists = value;
                    this._returnValue.Value = value;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual short inParam1 {
                get {
                    return this._IiProductId;
                }
            }
            
            /// <summary>
            /// Gets a value that was supplied as an input parameter.
            /// </summary>
            public virtual string inParam2 {
                get {
                    return this._IsTableTechnicalName;
                }
            }
        }
        
        /// <summary>
        /// Represents a method that will be called when attaching to the <c>InvokeBeforeOriginal</c> and <c>InvokeAfterOriginal</c> events.
        /// </summary>
        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
    }
}
