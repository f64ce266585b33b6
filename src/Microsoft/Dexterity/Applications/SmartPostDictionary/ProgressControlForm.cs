/*
 * Specialises the DynamicsDictionary version of the Progress_Control form for this dictionary. It
 * hides each of the base form's collection properties and its window property with members typed
 * as this file's nested subclasses. Because every replacement uses new rather than override, code
 * that holds the object as the base type still reaches the base members, while code that goes
 * through this type gets these. The nested classes declare only constructors, so each behaves
 * exactly as its base class. A single shared object is created on first access to the internal
 * Instance property.
 */
using Microsoft.Dexterity.Bridge;
namespace Microsoft.Dexterity.Applications.SmartPostDictionary {
        [OriginalName("Progress_Control")]
        public class ProgressControlForm : Microsoft.Dexterity.Applications.DynamicsDictionary.ProgressControlForm {
                /// <summary>
                /// Shared object behind Instance; it is null until the first read.
                /// </summary>
                private static ProgressControlForm instance;
                private ProgressWindowWindow _ProgressWindow;

                public new FormProcedures Procedures {
                        get {
                                return this.procedures;
                        } // end method
                }  // end method


                public new FormFunctions Functions {
                        get {
                                return this.functions;
                        } // end method
                }  // end method


                public new FormTables Tables {
                        get {
                                return this.tables;
                        } // end method
                }  // end method


                public new FormCommands Commands {
                        get {
                                return this.commands;
                        } // end method
                }  // end method


                /// <summary>
                /// These field initialisers run when the object is built, so the four collection
                /// getters above never return null.
                /// </summary>
                private FormProcedures procedures = new FormProcedures();
                private FormFunctions functions = new FormFunctions();
                private FormTables tables = new FormTables();
                private FormCommands commands = new FormCommands();

                /// <summary>
                /// Protected, so outside code goes through Instance while subclasses can still
                /// construct; the base class's parameterless constructor runs first.
                /// </summary>
                protected ProgressControlForm() { }

                internal static ProgressControlForm Instance {
                        get {
                                // Created on first access; later reads return the same object.
                                if(instance == null) {
                                        instance = new ProgressControlForm();
                                } // end if
                                return instance;
                        } // end method
                }  // end method

                [OriginalName("Progress_Window")]
                public new ProgressWindowWindow ProgressWindow {
                        get {
                                // The window wrapper is made on first read and reused for the life
                                // of this form object.
                                if(_ProgressWindow == null) {
                                        _ProgressWindow = new ProgressWindowWindow();
                                } // end if
                                return _ProgressWindow;
                        } // end method
                }  // end method

                [OriginalName("Progress_Window")]
                public new class ProgressWindowWindow : Microsoft.Dexterity.Applications.DynamicsDictionary.ProgressControlForm.ProgressWindowWindow {
                        protected internal ProgressWindowWindow() {
                        }
                }

                public new class FormProcedures : Microsoft.Dexterity.Applications.DynamicsDictionary.ProgressControlForm.FormProcedures {
                        protected internal FormProcedures() {
                        }
                }

                public new class FormFunctions : Microsoft.Dexterity.Applications.DynamicsDictionary.ProgressControlForm.FormFunctions {
                        protected internal FormFunctions() {
                        }
                }

                public new class FormTables : Microsoft.Dexterity.Applications.DynamicsDictionary.ProgressControlForm.FormTables {
                        protected internal FormTables() {
                        }
                }

                public new class FormCommands : Microsoft.Dexterity.Applications.DynamicsDictionary.ProgressControlForm.FormCommands {
                        protected internal FormCommands() {
                        }
                }
        } // end class
} // end namespace
