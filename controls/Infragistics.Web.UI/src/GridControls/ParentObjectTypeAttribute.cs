/*
 * Attribute that records one Type given at construction and exposes it read-only.
 */
using System;

namespace Infragistics.Web.UI.GridControls
{
    public class ParentObjectTypeAttribute : Attribute
    {
        private Type _type;
        public ParentObjectTypeAttribute(Type parentType) { _type = parentType; }

        public Type Type { get { return _type; } }
    }

}
