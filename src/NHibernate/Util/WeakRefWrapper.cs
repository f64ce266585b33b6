/*
 * Keeps an object behind a weak reference, together with the target's hash code taken at
 * construction, so the wrapper can act as a hashed key even after its target is collected.
 * Equality needs matching stored hashes and equal live targets. Wrap and Unwrap convert between a
 * value and its wrapper.
 */
using System;
using System.Diagnostics;

namespace NHibernate.Util
{
    [Serializable]
    [DebuggerTypeProxy(typeof(NHibernate.DebugHelpers.DictionaryProxy))]
    public class WeakRefWrapper
    {
        private WeakReference reference;
        private int hashCode;

        public WeakRefWrapper(object target)
        {
            reference = new WeakReference(target);
            // The hash is captured now because it cannot be read from a collected target; a null
            // target throws here.
            hashCode = target.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            WeakRefWrapper that = obj as WeakRefWrapper;
            if (that == null)
                return false;

            object target = Target;
            // Once this target is collected, the wrapper equals only itself.
            if (target == null)
                return false;

            return hashCode == that.hashCode && object.Equals(target, that.Target);
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        public object Target
        {
            get { return reference.Target; }
        }

        public bool IsAlive
        {
            get { return reference.IsAlive; }
        }

        public static WeakRefWrapper Wrap(object value)
        {
            return new WeakRefWrapper(value);
        }

        public static object Unwrap(object value)
        {
            // Any non-null value that is not a WeakRefWrapper makes the cast throw
            // InvalidCastException.
            return value == null ? null : ((WeakRefWrapper)value).Target;
        }
    }
}
