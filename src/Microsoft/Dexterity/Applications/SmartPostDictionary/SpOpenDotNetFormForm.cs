/*
 * Proxies the SP_Open_DotNetForm dictionary form, including its window, the window's (L)
 * FormToOpen field and the form's two procedures. The proxy is a shared object made on first read
 * of Instance and dropped by Dispose, which also removes the form from root.Dictionary.Forms. The
 * procedures are reached through Procedures, whose getters return each procedure class's own
 * static instance, so handlers attached to their events live independently of the form proxy.
 * OpenDotNetForm is called with one short input argument and TriggerLocalFormToOpen with none.
 * Neither wrapper reads any value back after the script runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Dexterity.Bridge;
namespace Microsoft.Dexterity.Applications.SmartPostDictionary {
        [OriginalName("SP_Open_DotNetForm")]
        public class SpOpenDotNetFormForm : FormProxy, IDisposable {
                /// <summary>
                /// Shared proxy handed out by Instance; Dispose sets it back to null.
                /// </summary>
                private static SpOpenDotNetFormForm instance = null;
                /// <summary>
                /// Becomes true after the form has been removed, which guards against removing it
                /// twice.
                /// </summary>
                private bool disposed = false;
                /// <summary>
                /// Window wrapper owned by this proxy object; a proxy built after Dispose starts
                /// with none and makes its own.
                /// </summary>
                private SpOpenDotNetFormWindow _SpOpenDotNetForm;

                public void Dispose() {
                        // Passes true so that the removal step below runs.
                        this.Dispose(true);
                } // end overloaded

                protected virtual void Dispose(bool managedResources) {
                        // With false nothing happens: the form stays in the dictionary and the
                        // flag stays false.
                        if (!managedResources) { return; }
                        if (!this.Disposed_) {
                                // If the removal throws, the flag and shared reference below are
                                // left unchanged, so the object remains the shared one and a later
                                // Dispose tries again.
                                root.Dictionary.Forms.Remove(root.Dictionary.Forms["SP_Open_DotNetForm"]);
                                this.Disposed_ = true;
                                // The next read of Instance builds a new proxy rather than
                                // returning this one.
                                SpOpenDotNetFormForm.instance = null;
                        }  // end if
                } // end overloaded

                public FormProcedures Procedures {
                        get {
                                return this.procedures;
                        } // end method
                }  // end method


                public FormFunctions Functions {
                        get {
                                return this.functions;
                        } // end method
                }  // end method


                public FormTables Tables {
                        get {
                                return this.tables;
                        } // end method
                }  // end method


                public FormCommands Commands {
                        get {
                                return this.commands;
                        } // end method
                }  // end method


                /// <summary>
                /// Resolves the form by name once, when the proxy is built, and passes it to
                /// FormProxy.
                /// </summary>
                protected SpOpenDotNetFormForm() : base(root.Dictionary.Forms["SP_Open_DotNetForm"]) { }

                internal static SpOpenDotNetFormForm Instance {
                        get {
                                // Built on first access; until Dispose clears it, every read
                                // returns this same object.
                                if((SpOpenDotNetFormForm.instance) == null) {
                                        SpOpenDotNetFormForm.instance = new SpOpenDotNetFormForm();
                                } // end if
                                return SpOpenDotNetFormForm.instance;
                        } // end method
                }  // end method


                private bool Disposed_ {
                        get {
                                return this.disposed;
                        } // end method
                        set {
                                this.disposed = value;
                        } // end method
                }  // end method

                [OriginalName("SP_Open_DotNetForm")]
                public SpOpenDotNetFormWindow SpOpenDotNetForm {
                        get {
                                // Made on first read and reused for as long as this proxy object
                                // lives.
                                if(_SpOpenDotNetForm == null) {
                                        _SpOpenDotNetForm = new SpOpenDotNetFormWindow();
                                } // end if
                                return _SpOpenDotNetForm;
                        } // end method
                }  // end method

                [OriginalName("SP_Open_DotNetForm")]
                public class SpOpenDotNetFormWindow : WindowProxy {
                        /// <summary>
                        /// Binds to the window of the same name inside the SP_Open_DotNetForm form,
                        /// which is looked up when the wrapper is built.
                        /// </summary>
                        protected internal SpOpenDotNetFormWindow() : base(root.Dictionary.Forms["SP_Open_DotNetForm"].Windows["SP_Open_DotNetForm"]) { }

                        [OriginalName("(L) FormToOpen")]
                        public FieldWithEvents<string> LocalFormToOpen {
                                get {
                                        // Looked up by name on every read; the explicit cast
                                        // raises InvalidCastException if the object found is not a
                                        // FieldWithEvents<string>.
                                        return ((FieldWithEvents<string>)(root.Dictionary.Forms["SP_Open_DotNetForm"].Windows["SP_Open_DotNetForm"].Fields["(L) FormToOpen"]));
                                } // end method
                        }  // end method
                }

                public class OpenDotNetFormProcedure : ProcedureBase {
                        /// <summary>
                        /// Static, so it survives Dispose of the form proxy; a recreated proxy
                        /// still returns this object and any handlers already attached to it.
                        /// </summary>
                        private static OpenDotNetFormProcedure instance;
                        private Dictionary<string, string> userProperties;
                        private string documentation;

                        public event InvokeEventHandler InvokeBeforeOriginal {
                                add {
                                        // Registered with the base class to run before the
                                        // original procedure; removal passes only the delegate,
                                        // with no attach type.
                                        base.AddEventHandler(value, AttachType.BeforeOriginal);
                                } // end method
                                remove {
                                        base.RemoveEventHandler(value);
                                } // end method
                        }  // end method

                        public event InvokeEventHandler InvokeAfterOriginal {
                                add {
                                        // Same registration, tagged to run after the original
                                        // procedure.
                                        base.AddEventHandler(value, AttachType.AfterOriginal);
                                } // end method
                                remove {
                                        base.RemoveEventHandler(value);
                                } // end method
                        }  // end method

                        /// <summary>
                        /// Private, so _Instance is the only source of objects of this class.
                        /// </summary>
                        private OpenDotNetFormProcedure() {
                        }

                        protected override Script WrappedScript {
                                get {
                                        // Resolved through the form's Procedures collection by
                                        // name on each read, not cached.
                                        return root.Dictionary.Forms["SP_Open_DotNetForm"].Procedures["OpenDotNetForm"];
                                } // end method
                        }  // end method

                        [CLSCompliant(false)]
                        public static OpenDotNetFormProcedure _Instance {
                                get {
                                        // Created on first access and shared from then on.
                                        if(instance == null) {
                                                instance = new OpenDotNetFormProcedure();
                                        } // end if
                                        return instance;
                                } // end method
                        }  // end method

                        public Dictionary<string, string> UserProperties {
                                get {
                                        // Made empty on first read and then kept, so entries stay
                                        // attached to the shared procedure object.
                                        if(userProperties == null) {
                                                userProperties = new Dictionary<string, string>();
                                        } // end if
                                        return userProperties;
                                } // end method
                        }  // end method

                        public string Documentation {
                                get {
                                        // Turned into an empty string on first read, so the getter
                                        // never returns null.
                                        if(documentation == null) {
                                                documentation = "";
                                        } // end if
                                        return documentation;
                                } // end method
                        }  // end method

                        protected override void FireInvokeEvent(Argument[] args, Delegate handler) {
                                // Uses the two-argument overload that procedures receive, with no
                                // return value; each handler call gets a new InvokeEventArgs built
                                // over the same argument array.
                                InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
                                eventHandler.Invoke(this, new InvokeEventArgs(args));
                        }

                        /// <summary>
                        /// Input-only call: the value is packed into args[0] and the script runs,
                        /// but nothing is copied back, so the caller's field is not updated here.
                        /// </summary>
                        public void Invoke(FieldReadOnly<short> IiFormToOpen) {
                                Argument[] args = new Argument[1];
                                args[0] = base.PrimitiveToArgument<short>(IiFormToOpen);
                                WrappedScript.Invoke(args, InvokeOptions.None);
                        }

                        public class InvokeEventArgs : ProcedureEventArgs {
                                private short _IiFormToOpen;

                                internal InvokeEventArgs(Argument[] args) : base(args) {
                                        // Reads the form-to-open value from args[0], the position
                                        // Invoke fills; Convert.ChangeType takes any convertible
                                        // value in short range, so an int 3 becomes 3, while one
                                        // above 32767 throws OverflowException.
                                        _IiFormToOpen = (short)Convert.ChangeType(args[0].Value, typeof(short));
                                }

                                /// <summary>
                                /// Getter only, so handlers can read the argument through this
                                /// property but cannot replace it.
                                /// </summary>
                                public virtual short inParam1 {
                                        get {
                                                return _IiFormToOpen;
                                        } // end method
                                }  // end method
                        }

                        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
                }

                public class TriggerLocalFormToOpenProcedure : ProcedureBase {
                        /// <summary>
                        /// Static like the instance above, so it outlives any Dispose of the form
                        /// proxy.
                        /// </summary>
                        private static TriggerLocalFormToOpenProcedure instance;
                        private Dictionary<string, string> userProperties;
                        private string documentation;

                        public event InvokeEventHandler InvokeBeforeOriginal {
                                add {
                                        base.AddEventHandler(value, AttachType.BeforeOriginal);
                                } // end method
                                remove {
                                        base.RemoveEventHandler(value);
                                } // end method
                        }  // end method

                        public event InvokeEventHandler InvokeAfterOriginal {
                                add {
                                        base.AddEventHandler(value, AttachType.AfterOriginal);
                                } // end method
                                remove {
                                        base.RemoveEventHandler(value);
                                } // end method
                        }  // end method

                        /// <summary>
                        /// Private, leaving _Instance as the only way to construct it.
                        /// </summary>
                        private TriggerLocalFormToOpenProcedure() {
                        }

                        protected override Script WrappedScript {
                                get {
                                        // Found by name in the form's Procedures collection every
                                        // time it is read.
                                        return root.Dictionary.Forms["SP_Open_DotNetForm"].Procedures["TriggerLocalFormToOpen"];
                                } // end method
                        }  // end method

                        [CLSCompliant(false)]
                        public static TriggerLocalFormToOpenProcedure _Instance {
                                get {
                                        // Built on first access and returned on every later read.
                                        if(instance == null) {
                                                instance = new TriggerLocalFormToOpenProcedure();
                                        } // end if
                                        return instance;
                                } // end method
                        }  // end method

                        public Dictionary<string, string> UserProperties {
                                get {
                                        if(userProperties == null) {
                                                // Created empty on first read and kept on the shared
                                                // object.
                                                userProperties = new Dictionary<string, string>();
                                        } // end if
                                        return userProperties;
                                } // end method
                        }  // end method

                        public string Documentation {
                                get {
                                        if(documentation == null) {
                                                // Replaced by an empty string on first read, so
                                                // callers never see null.
                                                documentation = "";
                                        } // end if
                                        return documentation;
                                } // end method
                        }  // end method

                        protected override void FireInvokeEvent(Argument[] args, Delegate handler) {
                                // Each handler call receives a new InvokeEventArgs over the
                                // argument array.
                                InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
                                eventHandler.Invoke(this, new InvokeEventArgs(args));
                        }

                        public void Invoke() {
                                // Zero-length array, because the procedure takes no parameters.
                                Argument[] args = new Argument[0];
                                WrappedScript.Invoke(args, InvokeOptions.None);
                        }

                        public class InvokeEventArgs : ProcedureEventArgs {
                                /// <summary>
                                /// Carries no values of its own; anything it exposes comes from the
                                /// base ProcedureEventArgs.
                                /// </summary>
                                internal InvokeEventArgs(Argument[] args) : base(args) {
                                }
                        }

                        public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
                }

                /// <summary>
                /// Built together with the proxy, so Procedures never returns null.
                /// </summary>
                private FormProcedures procedures = new FormProcedures();

                public class FormProcedures {
                        protected internal FormProcedures() {
                        }

                        [OriginalName("OpenDotNetForm")]
                        public OpenDotNetFormProcedure OpenDotNetForm {
                                get {
                                        // Returns the procedure's static instance, so every form
                                        // proxy, including one created after Dispose, shares the
                                        // same procedure object and its handlers.
                                        return OpenDotNetFormProcedure._Instance;
                                } // end method
                        }  // end method


                        [OriginalName("TriggerLocalFormToOpen")]
                        public TriggerLocalFormToOpenProcedure TriggerLocalFormToOpen {
                                get {
                                        // Also the static shared instance, independent of which
                                        // form proxy is asking.
                                        return TriggerLocalFormToOpenProcedure._Instance;
                                } // end method
                        }  // end method
                }

                /// <summary>
                /// Functions, Tables and Commands declare only constructors and expose no members.
                /// </summary>
                private FormFunctions functions = new FormFunctions();

                public class FormFunctions {
                        protected internal FormFunctions() {
                        }
                }

                private FormTables tables = new FormTables();

                public class FormTables {
                        protected internal FormTables() {
                        }
                }

                private FormCommands commands = new FormCommands();

                public class FormCommands {
                        protected internal FormCommands() {
                        }
                }
        } // end class
} // end namespace
