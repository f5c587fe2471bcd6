/*
 * Converts loosely typed values to a requested type, and compares two values with null and DBNull
 * sorting first. Compare converts the second value to the first value's runtime type through
 * ChangeType, so both operands match before the default comparer runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;


namespace Infragistics.Web.UI.Framework
{
    public class ClientDataBot
    {
        #region Public static methods

        public static T ChangeType<T>(object value)
        {
            return (T)ChangeType(value, typeof(T));
        }

        public static object ChangeType(object value, Type toType)
        {
            if (toType == null)
                throw new ArgumentNullException(SR.GetString("DB_EX_ConvertTypeNull"));
            if (value == null)
                return null;

            Type fromType = value.GetType();
            if (toType.Equals(fromType))
                return value;

            // A Nullable target is reduced to its underlying type, so an int? target converts the
            // string "5" as an int would. A null value has already returned null above.
            if (toType.IsGenericType && toType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                NullableConverter nc = new NullableConverter(toType);
                toType = nc.UnderlyingType;
            }

            // Guid targets accept only strings, because Convert.ChangeType cannot produce a Guid.
            // Any other source type throws InvalidCastException.
            if (toType == typeof(Guid))
            {
                if (fromType != typeof(string))
                    throw new InvalidCastException();
                return new Guid(value.ToString());
            }

            if (toType.IsEnum)
                return Enum.Parse(toType, value.ToString());

            return Convert.ChangeType(value, toType);
        }


        public static int Compare(object value1, object value2)
        {
            // CLR does not know how to sort nulls
            if ((value1 == null || value1 is DBNull) &&
                (value2 == null || value2 is DBNull))
                return 0;

            // When exactly one side is null or DBNull, that side sorts first: Compare(null, 3)
            // gives -1 and Compare(3, DBNull.Value) gives 1.
            if (value1 == null || value1 is DBNull) return -1;
            if (value2 == null || value2 is DBNull) return 1;

            Type type = value1.GetType();

            // CLR does not know how to compare Guids, so cast
            // the second value to Guid for comparison
            if (type == typeof(Guid))
                return ((Guid)value1).CompareTo(ChangeType(value2, type));

              
            return Comparer.Default.Compare(value1, ChangeType(value2, type));
        }
        #endregion
    }
}
