/*
 * Builds the shared DictionaryRoot once, on first use of root, and validates it against this
 * assembly before any wrapper lookup.
 */
using System.Reflection;

namespace Microsoft.Dexterity.Applications {
    internal static class root {
        
        public static Microsoft.Dexterity.Bridge.DictionaryRoot Dictionary;
        
        static root() {
            Dictionary = new Microsoft.Dexterity.Bridge.DictionaryRoot(3840, false);
            Dictionary.ValidateVersion(Assembly.GetExecutingAssembly());
        }
    }
}
