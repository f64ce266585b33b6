// Stand-in for the GP host's Microsoft.Dexterity.Bridge API: the dictionary root with its named
// globals, tables, forms, procedures and functions, and the proxies the generated wrappers derive
// from. Written from the callers (the 001 wrapper and the add-in); only what they use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Dexterity.Bridge
{
    /// <summary>The class GP creates when it loads an add-in; GP then calls Initialize.</summary>
    public interface IDexterityAddIn
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class OriginalNameAttribute : Attribute
    {
        public OriginalNameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public enum AttachType { Before, After, BeforeOriginal = Before, AfterOriginal = After }

    public enum InvokeOptions { None }

    public enum TableError { NoErrors, NotFound }

    /// <summary>Objects by name; an object asked for by a new name is created then and kept.</summary>
    public class BaseNamedCollection<T> where T : class
    {
        private readonly Dictionary<string, T> items = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
        private readonly Func<string, T> create;

        internal BaseNamedCollection(Func<string, T> create) { this.create = create; }

        public T this[string name]
        {
            get
            {
                lock (items)
                {
                    T item;
                    if (!items.TryGetValue(name, out item)) items[name] = item = create(name);
                    return item;
                }
            }
        }

        public void Remove(T item)
        {
            lock (items)
            {
                foreach (var name in items.Where(i => i.Value == item).Select(i => i.Key).ToList()) items.Remove(name);
            }
        }

        internal void Set(string name, T item) { lock (items) items[name] = item; }

        internal List<T> Items { get { lock (items) return items.Values.ToList(); } }
    }

    /// <summary>
    /// One dictionary (product 0 is GP's own, see GpSession.Host). Scripts are kept by their path
    /// in the root, so a form removed and looked up again keeps its procedures and their handlers.
    /// </summary>
    public class DictionaryRoot
    {
        private readonly Dictionary<string, Script> scripts = new Dictionary<string, Script>(StringComparer.OrdinalIgnoreCase);

        public DictionaryRoot(int productId, bool ignored)
        {
            ProductId = productId;
            Globals = new BaseNamedCollection<FieldBase>(n => new FieldBase());
            Tables = new BaseNamedCollection<Table>(n => new Table(n));
            Forms = new BaseNamedCollection<DictionaryForm>(n => new DictionaryForm(this, n));
            Procedures = new BaseNamedCollection<Script>(n => Script("procedure " + n));
            Functions = new BaseNamedCollection<Script>(n => Script("function " + n));
            if (productId == 0)
                Microsoft.Dexterity.Applications.DynamicsDictionary.GpScripts.Register(this);
            else
                // The add-in's ChangeCompany switches GP's company: keep the session's globals in step.
                Procedures["ChangeCompany"].Original = a => GpSession.SetCompany(Convert.ToInt16(a[0].Value), (string)a[1].Value, (string)a[2].Value);
        }

        public int ProductId { get; private set; }
        public BaseNamedCollection<FieldBase> Globals { get; private set; }
        public BaseNamedCollection<Table> Tables { get; private set; }
        public BaseNamedCollection<DictionaryForm> Forms { get; private set; }
        public BaseNamedCollection<Script> Procedures { get; private set; }
        public BaseNamedCollection<Script> Functions { get; private set; }

        /// <summary>Any wrapper version is accepted.</summary>
        public void ValidateVersion(Assembly assembly) { }

        internal Script Script(string path)
        {
            lock (scripts)
            {
                Script script;
                if (!scripts.TryGetValue(path, out script)) scripts[path] = script = new Script();
                return script;
            }
        }
    }

    public class DictionaryForm
    {
        internal DictionaryForm(DictionaryRoot root, string name)
        {
            Windows = new BaseNamedCollection<Window>(n => new Window());
            Tables = new BaseNamedCollection<Table>(n => new Table(n));
            Commands = new BaseNamedCollection<Command>(n => new Command());
            Procedures = new BaseNamedCollection<Script>(n => root.Script("form " + name + " procedure " + n));
            Functions = new BaseNamedCollection<Script>(n => root.Script("form " + name + " function " + n));
        }

        public BaseNamedCollection<Window> Windows { get; private set; }
        public BaseNamedCollection<Table> Tables { get; private set; }
        public BaseNamedCollection<Command> Commands { get; private set; }
        public BaseNamedCollection<Script> Procedures { get; private set; }
        public BaseNamedCollection<Script> Functions { get; private set; }
    }

    public class Window
    {
        internal Window() { Fields = new BaseNamedCollection<FieldBase>(n => new FieldBase()); }
        public BaseNamedCollection<FieldBase> Fields { get; private set; }
    }

    public class Command
    {
        internal Command() { }
    }

    public class TableReferenceValue
    {
    }

    /// <summary>
    /// A table buffer: named fields and a key. This one keeps no rows, so its record operations
    /// throw; a table whose rows live in SQL (GpScripts) overrides them.
    /// </summary>
    public class Table
    {
        internal Table(string name)
        {
            Name = name;
            Key = 1;
            Fields = new BaseNamedCollection<FieldBase>(n => new FieldBase());
        }

        public string Name { get; private set; }
        public BaseNamedCollection<FieldBase> Fields { get; private set; }
        public int Key { get; set; }

        /// <summary>The same table with a buffer of its own.</summary>
        public Table Clone()
        {
            var table = (Table)MemberwiseClone();
            table.Fields = new BaseNamedCollection<FieldBase>(n => new FieldBase());
            return table;
        }

        public Table Clone(TableReferenceValue reference) { return Clone(); }

        public virtual TableError Get() { throw NoRows(); }
        public virtual TableError Change() { throw NoRows(); }
        public virtual TableError Save() { throw NoRows(); }
        public virtual void Release() { }
        public virtual void Close() { }

        public virtual void Clear()
        {
            foreach (var field in Fields.Items) field.Value = null;
        }

        private Exception NoRows() { return new NotSupportedException("Table " + Name + " keeps no rows in the GP host stand-in."); }
    }

    public abstract class TableProxy
    {
        protected abstract Table WrappedTable { get; }

        public int Key { get { return WrappedTable.Key; } set { WrappedTable.Key = value; } }
        public TableError Get() { return WrappedTable.Get(); }
        public TableError Change() { return WrappedTable.Change(); }
        public TableError Save() { return WrappedTable.Save(); }
        public void Release() { WrappedTable.Release(); }
        public void Close() { WrappedTable.Close(); }
        public void Clear() { WrappedTable.Clear(); }
    }

    public class FormProxy
    {
        protected FormProxy(DictionaryForm form) { }
    }

    public class WindowProxy
    {
        protected WindowProxy(Window window) { }
    }
}
