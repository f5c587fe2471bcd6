/*
 * Attribute placed on properties to flag them as widget options, optionally carrying an explicit
 * option name. OptionName is null when the parameterless constructor is used.
 */
using System;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.Framework
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    internal class WidgetOption : Attribute
    {
		public WidgetOption() : base()
		{
		}

        public WidgetOption(string optionName) : base()
        {
            this._optionName = optionName;
        }
        
        private string _optionName;

        public string OptionName
        {
            get
            {
                return this._optionName;
            }
        }
    }
   
}
