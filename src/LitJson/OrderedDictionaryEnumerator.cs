#region Header
/**
 * OrderedDictionaryEnumerator.cs
 *   IDictionaryEnumerator for OrderedDictionary
 **/
#endregion


using System.Collections;
using System.Collections.Generic;



namespace LitJson
{
    /// <summary>
    /// Adapts a generic enumerator of string-keyed JsonData pairs to the non-generic
    /// IDictionaryEnumerator, so every member reads through to the wrapped enumerator's current
    /// pair.
    /// </summary>
    internal class OrderedDictionaryEnumerator : IEnumerator, IDictionaryEnumerator
    {
        IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;

        /// <summary>
        /// Returns the same value as Entry, boxed as an object, for callers that use the
        /// non-generic IEnumerator.
        /// </summary>
        public object Current {
            get { return Entry; }
        }

        public DictionaryEntry Entry
        {
            get
            {
                // Reads the current pair once and copies its key and value into a new
                // DictionaryEntry on each access.
                KeyValuePair<string, JsonData> curr = list_enumerator.Current;
                return new DictionaryEntry (curr.Key, curr.Value);
            }
        }

        public object Key {
            get { return list_enumerator.Current.Key; }
        }

        public object Value {
            get { return list_enumerator.Current.Value; }
        }


        public OrderedDictionaryEnumerator (IEnumerator<KeyValuePair<string,JsonData>> enumerator)
        {
            list_enumerator = enumerator;
        }

        public bool MoveNext ()
        {
            return list_enumerator.MoveNext ();
        }

        /// <summary>
        /// Passed straight through, so it works only if the wrapped enumerator supports Reset.
        /// </summary>
        public void Reset ()
        {
            list_enumerator.Reset ();
        }
    }
}
