/*
 * Holds five strings describing a client script descriptor (hash key, type, id, name and props) in
 * ObjectBase value slots 0 to 4. Each slot returns an empty string when unset. A container grid's
 * ChildDescriptors entries are sent to the client as objects of this type.
 */
using System;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    internal class DescriptorObject : ObjectBase
    {
        public DescriptorObject (string hashKey, string type, string id, string name, string props)
        {
            this.HashKey = hashKey;
            this.Type = type;
            this.Name = name;
            this.Id = id;
            this.Props = props;
        }

        public string HashKey
        {
            get { return this.GetValue(0, string.Empty); }
            set { this.SetValue(0, value); }
        }

        public string Type
        {
            get { return this.GetValue(1, string.Empty); }
            set { this.SetValue(1, value); }
        }

        public string Name
        {
            get { return this.GetValue(2, string.Empty); }
            set { this.SetValue(2, value); }
        }

        public string Id
        {
            get { return this.GetValue(3, string.Empty); }
            set { this.SetValue(3, value); }
        }

        public string Props
        {
            get { return this.GetValue(4, string.Empty); }
            set { this.SetValue(4, value); }
        }

        /// <summary>
        /// Matches the five value slots, 0 to 4, used by the properties above.
        /// </summary>
        protected override int PropCount
        {
            get { return 5; }
        }
    }
}
