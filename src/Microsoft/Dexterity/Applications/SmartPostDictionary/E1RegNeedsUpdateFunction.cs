/*
 * Wraps the dictionary function E1REGNeedsUpdate so .NET code can call it and observe or alter its
 * calls. Invoke sends a single argument slot holding a bool, runs the script found in
 * root.Dictionary.Functions, and reads the slot back as the function's answer. Before and after
 * handlers are handed to the base class with the matching attach type. When they fire,
 * FireInvokeEvent gives each one an InvokeEventArgs whose result property reads and writes that
 * bool. All callers share one object, made lazily by _Instance, along with its lazily created
 * property bag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Dexterity.Bridge;
namespace Microsoft.Dexterity.Applications.SmartPostDictionary {
        public class E1RegNeedsUpdateFunction : FunctionBase {
                /// <summary>
                /// Null until _Instance is first read; from then on it holds the one shared object.
                /// </summary>
                private static E1RegNeedsUpdateFunction instance;
                private Dictionary<string, string> userProperties;
                private string documentation;

                public event InvokeEventHandler InvokeBeforeOriginal {
                        add {
                                // Registered with the base class to run before the original
                                // script; removal sends only the delegate, not the attach type.
                                base.AddEventHandler(value, AttachType.BeforeOriginal);
                        } // end method
                        remove {
                                base.RemoveEventHandler(value);
                        } // end method
                }  // end method

                public event InvokeEventHandler InvokeAfterOriginal {
                        add {
                                // Same registration, but tagged to run after the original script.
                                base.AddEventHandler(value, AttachType.AfterOriginal);
                        } // end method
                        remove {
                                base.RemoveEventHandler(value);
                        } // end method
                }  // end method

                /// <summary>
                /// Private, so only _Instance constructs objects of this class.
                /// </summary>
                private E1RegNeedsUpdateFunction() {
                }

                protected override Script WrappedScript {
                        get {
                                // Resolved by name each time it is read.
                                return root.Dictionary.Functions["E1REGNeedsUpdate"];
                        } // end method
                }  // end method

                [CLSCompliant(false)]
                public static E1RegNeedsUpdateFunction _Instance {
                        get {
                                // Built on first access and reused for every later read.
                                if(instance == null) {
                                        instance = new E1RegNeedsUpdateFunction();
                                } // end if
                                return instance;
                        } // end method
                }  // end method

                public Dictionary<string, string> UserProperties {
                        get {
                                // Made empty on first read and then reused, so entries added by
                                // callers persist on the shared object.
                                if(userProperties == null) {
                                        userProperties = new Dictionary<string, string>();
                                } // end if
                                return userProperties;
                        } // end method
                }  // end method

                public string Documentation {
                        get {
                                // Never returns null: an unset value becomes an empty string on
                                // first read.
                                if(documentation == null) {
                                        documentation = "";
                                } // end if
                                return documentation;
                        } // end method
                }  // end method

                protected override void FireInvokeEvent(Argument[] args, Argument returnValue, Delegate handler) {
                        InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
                        // Assumes the delegate is this class's InvokeEventHandler, the only type
                        // the event accessors accept; each call gets its own InvokeEventArgs.
                        eventHandler.Invoke(this, new InvokeEventArgs(args, returnValue));
                }

                public bool Invoke() {
                        Argument[] args = new Argument[1];
                        // Starts as false and is passed as args[0], the slot through which the
                        // function's bool result comes back.
                        Field<bool> returnValue = (Field<bool>)false;
                        args[0] = base.PrimitiveToArgument<bool>(returnValue);
                        WrappedScript.Invoke(args, InvokeOptions.None);
                        // An unanchored field takes the script's value from args[0], so if the
                        // script leaves true in the slot, Invoke returns true; an anchored field
                        // is left alone here.
                        if(!returnValue.IsAnchored) {
                                returnValue.Value = (bool)args[0].Value;
                        } // end if
                        return (bool)returnValue;
                }

                public class InvokeEventArgs : FunctionEventArgs {
                        private bool _RbNeedsUpdate;

                        internal InvokeEventArgs(Argument[] args, Argument returnValue) : base(args, returnValue) {
                                // Convert.ChangeType follows Convert.ToBoolean rules, so a numeric
                                // 0 gives false and any other number, such as 5, gives true; the
                                // text "True" or "False" is parsed.
                                _RbNeedsUpdate = (bool)Convert.ChangeType(returnValue.Value, typeof(bool));
                        }

                        public virtual bool result {
                                get {
                                        return _RbNeedsUpdate;
                                } // end method
                                set {
                                        // Keeps the cached value and the base class's _returnValue
                                        // in step, so a handler's assignment is visible through
                                        // both.
                                        _RbNeedsUpdate = value;
                                        _returnValue.Value = value;
                                } // end method
                        }  // end method
                }

                public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
        } // end class
} // end namespace
