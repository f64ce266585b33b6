/*
 * Proxies the SP_Commands dictionary form and exposes its five commands by their dictionary names.
 * The constructor passes the form, looked up in root.Dictionary.Forms, to FormProxy, and a single
 * shared object is made on first read of Instance. Dispose removes that form from the dictionary's
 * form collection and clears the shared reference, so the next read of Instance constructs a new
 * proxy. The procedure, function and table collections declare nothing but constructors. Only
 * FormCommands carries members, and each of them looks up the form and the command by name on
 * every read.
 */
using System;
using Microsoft.Dexterity.Bridge;
namespace Microsoft.Dexterity.Applications.SmartPostDictionary {
        [OriginalName("SP_Commands")]
        public class SpCommandsForm : FormProxy, IDisposable {
                /// <summary>
                /// Shared proxy handed out by Instance; Dispose resets it to null.
                /// </summary>
                private static SpCommandsForm instance = null;
                /// <summary>
                /// Set once the form has been removed, so repeated Dispose calls on the same object
                /// do nothing.
                /// </summary>
                private bool disposed = false;

                public void Dispose() {
                        // Always passes true, so the removal path runs.
                        this.Dispose(true);
                } // end overloaded

                protected virtual void Dispose(bool managedResources) {
                        // A false argument returns at once, leaving the form registered and the
                        // flag unchanged.
                        if (!managedResources) { return; }
                        if (!this.Disposed_) {
                                // Removal runs before the flag and the shared reference change; if
                                // it throws, the object stays undisposed and still shared, so a
                                // later Dispose tries again.
                                root.Dictionary.Forms.Remove(root.Dictionary.Forms["SP_Commands"]);
                                this.Disposed_ = true;
                                // Clearing the static reference makes Instance build a fresh
                                // object next time instead of returning this disposed one.
                                SpCommandsForm.instance = null;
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
                /// The form is resolved by name once, when the object is built.
                /// </summary>
                protected SpCommandsForm() : base(root.Dictionary.Forms["SP_Commands"]) { }

                internal static SpCommandsForm Instance {
                        get {
                                // Built on first access; it is reused until Dispose clears it.
                                if((SpCommandsForm.instance) == null) {
                                        SpCommandsForm.instance = new SpCommandsForm();
                                } // end if
                                return SpCommandsForm.instance;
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


                /// <summary>
                /// Each collection object is created along with the proxy, so the getters never
                /// return null.
                /// </summary>
                private FormProcedures procedures = new FormProcedures();

                public class FormProcedures {
                        protected internal FormProcedures() {
                        }
                }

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
                        /// <summary>
                        /// Only this collection has members; each one is a Command fetched by its
                        /// dictionary name.
                        /// </summary>
                        protected internal FormCommands() {
                        }

                        [OriginalName("SP_Setup")]
                        public Command SpSetup {
                                get {
                                        // Looked up again on every read and never cached, so the
                                        // result follows whatever SP_Commands form the dictionary
                                        // holds at that moment.
                                        return root.Dictionary.Forms["SP_Commands"].Commands["SP_Setup"];
                                } // end method
                        }  // end method


                        [OriginalName("SP_PostingMaintenance")]
                        public Command SpPostingMaintenance {
                                get {
                                        return root.Dictionary.Forms["SP_Commands"].Commands["SP_PostingMaintenance"];
                                } // end method
                        }  // end method


                        [OriginalName("SP_Main")]
                        public Command SpMain {
                                get {
                                        return root.Dictionary.Forms["SP_Commands"].Commands["SP_Main"];
                                } // end method
                        }  // end method


                        [OriginalName("SP_Preview")]
                        public Command SpPreview {
                                get {
                                        return root.Dictionary.Forms["SP_Commands"].Commands["SP_Preview"];
                                } // end method
                        }  // end method


                        [OriginalName("SP_Registration")]
                        public Command SpRegistration {
                                get {
                                        return root.Dictionary.Forms["SP_Commands"].Commands["SP_Registration"];
                                } // end method
                        }  // end method
                }
        } // end class
} // end namespace
