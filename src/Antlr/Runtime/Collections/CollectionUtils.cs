/*
 * Formats lists and dictionaries as readable text, recursing into nested lists and dictionaries so
 * that a list of maps prints in full. ListToString and DictionaryToString call each other for
 * nested elements, and a null argument to either yields the text "null".
 */
using System.Collections;
using System.Text;

namespace Antlr.Runtime.Collections {
public class CollectionUtils {
	/// <summary>
	/// Joins elements with ", " inside brackets, so a list holding 1, null and a list holding 2
	/// prints as "[1, null, [2]]".
	/// </summary>
	public static string ListToString(IList coll) {
		StringBuilder buf = new StringBuilder();
		if ( coll!=null ) {
			buf.Append("[");
			for (int i = 0; i < coll.Count; i++) {
				if ( i>0 ) buf.Append(", ");
				object el = coll[i];
				if ( el==null ) {
					buf.Append("null");
				}
				else if ( el is IDictionary ) {
					buf.Append(DictionaryToString((IDictionary)el));
				}
				else if ( el is IList ) {
					buf.Append(ListToString((IList)el));
				}
				else {
					buf.Append(el.ToString());
				}
			}
			buf.Append("]");
		}
		else {
			// The builder is still empty at this point, so inserting at index 0 has the same
			// result as appending.
			buf.Insert(0, "null");
		}

		return buf.ToString();
	}

	/// <summary>
	/// Formats as "{k=v, ...}" in the dictionary's own enumeration order, nesting lists and
	/// dictionaries recursively; a null value prints as "null", as in ListToString.
	/// </summary>
	public static string DictionaryToString(IDictionary dict) {
		StringBuilder buf = new StringBuilder();
		if ( dict!=null ) {
			buf.Append("{");
			int i = 0;
            foreach (DictionaryEntry entry in dict)
            {
                object entryKey = entry.Key;
                object entryValue = entry.Value;
                // The counter only decides whether a separator goes before the entry; the first
                // entry gets none.
                if (i > 0)
                {
                    buf.Append(", ");
                }
                if (entryValue is IDictionary)
                {
                    buf.AppendFormat("{0}={1}", entryKey.ToString(), DictionaryToString((IDictionary)entryValue));
                }
                else if (entryValue is IList)
                {
                    buf.AppendFormat("{0}={1}", entryKey.ToString(), ListToString((IList)entryValue));
                }
                else
                {
                    buf.AppendFormat("{0}={1}", entryKey.ToString(), entryValue ?? "null");
                }

                i++;
            }
			buf.Append("}");
		}
		else {
			buf.Insert(0, "null");
		}

		return buf.ToString();
	}
}
}
