/*
 * Wraps the dictionary function CheckGPVersion so .NET code can call it and hook into its calls.
 * Invoke builds a one-slot argument array whose only entry carries the function's short result,
 * runs the script found by name in root.Dictionary.Functions, and reads the result back from that
 * slot. Handlers attached through InvokeBeforeOriginal or InvokeAfterOriginal are registered with
 * the base class under the matching attach type. When those handlers are fired, FireInvokeEvent
 * wraps the arguments in an InvokeEventArgs whose result property exposes the short return value.
 * One shared object, created on first read of _Instance, holds these registrations together with
 * its lazily created property bag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Dexterity.Bridge;
namespace Microsoft.Dexterity.Applications.SmartPostDictionary {
        public class CheckGpVersionFunction : FunctionBase {
                /// <summary>
                /// Shared object returned by _Instance; it stays null until the first read.
                /// </summary>
                private static CheckGpVersionFunction instance;
                private Dictionary<string, string> userProperties;
                private string documentation;

                public event InvokeEventHandler InvokeBeforeOriginal {
                        add {
                                // Hands the handler to the base class tagged to run before the
                                // original script; the remove accessor passes only the delegate,
                                // with no attach type.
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
                /// Private, so _Instance is the only way to obtain an object of this class.
                /// </summary>
                private CheckGpVersionFunction() {
                }

                protected override Script WrappedScript {
                        get {
                                // Looked up by name on every read rather than cached.
                                return root.Dictionary.Functions["CheckGPVersion"];
                        } // end method
                }  // end method

                [CLSCompliant(false)]
                public static CheckGpVersionFunction _Instance {
                        get {
                                // Created on first access; every later read returns this same
                                // object.
                                if(instance == null) {
                                        instance = new CheckGpVersionFunction();
                                } // end if
                                return instance;
                        } // end method
                }  // end method

                public Dictionary<string, string> UserProperties {
                        get {
                                // Made empty on first read and kept, so entries added by callers
                                // persist on the shared object.
                                if(userProperties == null) {
                                        userProperties = new Dictionary<string, string>();
                                } // end if
                                return userProperties;
                        } // end method
                }  // end method

                public string Documentation {
                        get {
                                // Replaced by an empty string on first read, so callers never
                                // receive null.
                                if(documentation == null) {
                                        documentation = "";
                                } // end if
                                return documentation;
                        } // end method
                }  // end method

                protected override void FireInvokeEvent(Argument[] args, Argument returnValue, Delegate handler) {
                        // The cast assumes the delegate is an InvokeEventHandler, the only type
                        // the two event accessors accept; each handler call gets a freshly built
                        // InvokeEventArgs.
                        InvokeEventHandler eventHandler = (InvokeEventHandler)handler;
                        eventHandler.Invoke(this, new InvokeEventArgs(args, returnValue));
                }

                public short Invoke() {
                        Argument[] args = new Argument[1];
                        // Result slot: it starts at 0 and is passed as the sole argument, because
                        // the function's value comes back through args[0].
                        Field<short> returnValue = 0;
                        args[0] = base.PrimitiveToArgument<short>(returnValue);
                        WrappedScript.Invoke(args, InvokeOptions.None);
                        // When the field is not anchored, the value the script left in args[0] is
                        // copied into it, so a script result of 2 makes Invoke return 2; an
                        // anchored field is not touched here.
                        if(!returnValue.IsAnchored) {
                                returnValue.Value = (short)args[0].Value;
                        } // end if
                        return returnValue;
                }

                public class InvokeEventArgs : FunctionEventArgs {
                        private short _RiCheckVersion;

                        internal InvokeEventArgs(Argument[] args, Argument returnValue) : base(args, returnValue) {
                                // Convert.ChangeType accepts any convertible value that fits a
                                // short, such as an int 5, but throws OverflowException for one
                                // out of range such as 40000.
                                _RiCheckVersion = (short)Convert.ChangeType(returnValue.Value, typeof(short));
                        }

                        public virtual short result {
                                get {
                                        return _RiCheckVersion;
                                } // end method
                                set {
                                        // Updates the cached copy and the base class's
                                        // _returnValue together, so the getter and the underlying
                                        // return argument stay equal.
                                        _RiCheckVersion = value;
                                        _returnValue.Value = value;
                                } // end method
                        }  // end method
                }

                public delegate void InvokeEventHandler(object sender, InvokeEventArgs e);
        } // end class
} // end namespace
