// Stand-in for the GP host's Microsoft.Dexterity.Bridge field types. A dictionary field (a global,
// a table or window field) is a FieldBase that holds the value; the typed field a wrapper casts it
// to is a view of that value, so every lookup of one name sees the same value.
namespace Microsoft.Dexterity.Bridge
{
    public class FieldBase
    {
        internal FieldBase() { }
        internal object Value;
    }

    public class Field<T>
    {
        /// <summary>The value of an empty field: "" for a string, else default(T).</summary>
        internal static readonly T Empty = typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);

        private readonly FieldBase cell;

        internal Field(FieldBase cell) { this.cell = cell ?? new FieldBase(); }

        public T Value
        {
            get { return cell.Value is T ? (T)cell.Value : Empty; }
            set { cell.Value = value; }
        }

        /// <summary>Arguments carry copies of values, so a caller always copies the result back.</summary>
        public bool IsAnchored { get { return false; } }

        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }

        public static implicit operator Field<T>(T value) { return new Field<T>(null) { Value = value }; }
        public static implicit operator T(Field<T> field) { return field == null ? Empty : field.Value; }
    }

    public class FieldReadOnly<T> : Field<T>
    {
        internal FieldReadOnly(FieldBase cell) : base(cell) { }
        public static implicit operator FieldReadOnly<T>(T value) { return new FieldReadOnly<T>(null) { Value = value }; }
        public static explicit operator FieldReadOnly<T>(FieldBase cell) { return new FieldReadOnly<T>(cell); }
    }

    public class FieldReadWrite<T> : FieldReadOnly<T>
    {
        internal FieldReadWrite(FieldBase cell) : base(cell) { }
        public static explicit operator FieldReadWrite<T>(FieldBase cell) { return new FieldReadWrite<T>(cell); }
    }

    public class FieldWithEvents<T> : FieldReadWrite<T>
    {
        internal FieldWithEvents(FieldBase cell) : base(cell) { }
        public static explicit operator FieldWithEvents<T>(FieldBase cell) { return new FieldWithEvents<T>(cell); }
    }

    public class SingleSelectList<T> : FieldWithEvents<T>
    {
        internal SingleSelectList(FieldBase cell) : base(cell) { }
        public static explicit operator SingleSelectList<T>(FieldBase cell) { return new SingleSelectList<T>(cell); }
    }

    public class PushButton
    {
        private PushButton() { }
        public static explicit operator PushButton(FieldBase cell) { return new PushButton(); }
    }

    public class ArrayField
    {
        private ArrayField() { }
        public static explicit operator ArrayField(FieldBase cell) { return new ArrayField(); }
    }

    public class FieldArrayReadWrite<T>
    {
        public FieldArrayReadWrite(ArrayField field) { }
    }
}
