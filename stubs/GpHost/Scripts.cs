// Stand-in for the GP host's Microsoft.Dexterity.Bridge scripts: a procedure or function of a
// dictionary, the handlers code attaches to it, and the argument lists the wrappers pass.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Dexterity.Bridge
{
    public class Argument
    {
        public Argument(object value) { Value = value; }
        public object Value { get; set; }
    }

    /// <summary>
    /// A dictionary procedure or function. Invoking it runs the handlers attached before the
    /// original, then Original (set by the stand-in for the GP scripts it plays, or by a host
    /// program or test; otherwise nothing), then the handlers attached after. A function's return
    /// value is argument 0.
    /// </summary>
    public class Script
    {
        private readonly List<Hook> hooks = new List<Hook>();

        internal Script() { }

        public Action<Argument[]> Original { get; set; }

        public void Invoke(Argument[] args) { Invoke(args, InvokeOptions.None); }

        public void Invoke(Argument[] args, InvokeOptions options)
        {
            Hook[] attached;
            lock (hooks) attached = hooks.ToArray();
            foreach (var hook in attached.Where(h => h.Type == AttachType.Before)) hook.Owner.Raise(args, hook.Handler);
            var original = Original;
            if (original != null) original(args);
            foreach (var hook in attached.Where(h => h.Type == AttachType.After)) hook.Owner.Raise(args, hook.Handler);
        }

        internal void Attach(ScriptBase owner, Delegate handler, AttachType type)
        {
            lock (hooks) hooks.Add(new Hook { Owner = owner, Handler = handler, Type = type });
        }

        internal void Detach(ScriptBase owner, Delegate handler)
        {
            lock (hooks) hooks.RemoveAll(h => h.Owner == owner && Equals(h.Handler, handler));
        }

        private class Hook
        {
            public ScriptBase Owner;
            public Delegate Handler;
            public AttachType Type;
        }
    }

    /// <summary>What the generated procedure and function wrappers share.</summary>
    public abstract class ScriptBase
    {
        protected abstract Script WrappedScript { get; }

        protected void AddEventHandler(Delegate handler, AttachType type) { WrappedScript.Attach(this, handler, type); }

        protected void RemoveEventHandler(Delegate handler) { WrappedScript.Detach(this, handler); }

        protected Argument PrimitiveToArgument<T>(Field<T> field) { return new Argument(field == null ? Field<T>.Empty : field.Value); }

        internal virtual void Raise(Argument[] args, Delegate handler) { }
    }

    public abstract class ProcedureBase : ScriptBase
    {
        protected internal abstract void FireInvokeEvent(Argument[] args, Delegate handler);

        internal override void Raise(Argument[] args, Delegate handler) { FireInvokeEvent(args, handler); }
    }

    public abstract class FunctionBase : ScriptBase
    {
        protected internal abstract void FireInvokeEvent(Argument[] args, Argument returnValue, Delegate handler);

        /// <summary>Handlers see the parameters without the return slot, which comes apart.</summary>
        internal override void Raise(Argument[] args, Delegate handler) { FireInvokeEvent(args.Skip(1).ToArray(), args[0], handler); }
    }

    public class ProcedureEventArgs : EventArgs
    {
        protected Argument[] _arguments;

        public ProcedureEventArgs(Argument[] args) { _arguments = args; }
    }

    public class FunctionEventArgs : EventArgs
    {
        protected Argument[] _arguments;
        protected Argument _returnValue;

        public FunctionEventArgs(Argument[] args, Argument returnValue)
        {
            _arguments = args;
            _returnValue = returnValue;
        }
    }
}
