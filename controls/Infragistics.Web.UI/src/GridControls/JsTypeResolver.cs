/*
 * Maps CLR types to the client type names "number", "date", "boolean" and "string" for JavaScript
 * serialization, and resolves no type ids back to types.
 */
using System;
using System.Web.Script.Serialization;

namespace Infragistics.Web.UI.GridControls
{
    public class JsTypeResolver : JavaScriptTypeResolver
    {
        public override Type ResolveType(string id)
        {

      // Always null, so no incoming type id is turned into a CLR type.
      return null;
    }

        public override string ResolveTypeId(Type type)
        {
            // Nullable types are checked first because their FullName is a generic type name that
            // matches none of the switch cases below; without these checks int? would map to
            // "string".
            if (type == typeof(Nullable<SByte>)
                || type == typeof(Nullable<Int16>)
                || type == typeof(Nullable<Int32>)
                || type == typeof(Nullable<Int64>)
                || type == typeof(Nullable<Byte>)
                || type == typeof(Nullable<UInt16>)
                || type == typeof(Nullable<UInt32>)
                || type == typeof(Nullable<UInt64>)
                || type == typeof(Nullable<Single>)
                || type == typeof(Nullable<Double>)
                || type == typeof(Nullable<Decimal>)) {
                    return "number";
                }
            if (type == typeof(Nullable<DateTime>))
            {
                return "date";
            }
            if (type == typeof(Nullable<Boolean>))
            {
                return "boolean";
            }

            switch (type.FullName)
            {
                case "System.SByte":
                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                case "System.Byte":
                case "System.UInt16":
                case "System.UInt32":
                case "System.UInt64":
                case "System.Single":
                case "System.Double":
                case "System.Decimal":
                    return "number";
                case "System.Boolean":
                    return "boolean";
                case "System.DateTime":
                    return "date";
                // Any other type, such as char, Guid or an enum, maps to "string".
                default:
                    return "string";
            }
        }
    }
}
