#region Using directives

using System.Collections.Generic;
using System.Collections;

#endregion

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Class to encapsulate properties, read from a dictionary
    /// </summary>
    public static class DictionarySerialization 
    {

        /// <summary>
        /// returns the a typed object from a dictionary by key.
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="name"></param>
        /// <returns></returns>

        public static T GetValue<T>(object dictionary, string name)
        {
            // Any object that is not an IDictionary<string, object>, null included, becomes null
            // and returns default(T).
            return DictionarySerialization.GetValue<T>(dictionary as IDictionary<string, object>, name);
        }

        /// <summary>
        /// returns the a typed object from a dictionary by key.
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="name"></param>
        /// <returns></returns>

        public static T GetValue<T>(IDictionary<string, object> dictionary, string name)
        {
            // A null dictionary or a missing key returns default(T), for example 0 for int.
            if (dictionary == null)
                return default(T);

            if (dictionary.ContainsKey(name))
            {
                // The cast throws InvalidCastException when the stored value is not a T, and a
                // null value returns null only for reference or nullable T.
                return (T)dictionary[name];
            }

            return default(T);
        }
    }

}
