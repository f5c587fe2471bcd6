/*
 * A grid field whose cell values are not taken from a data-source column. Its data type is kept as
 * a type-name string, and Type is resolved from that name when it can be. Changing DataType passes
 * the change on to the Fields entry with the same Key and to the UnboundFields entry's Type.
 * FormatValue adds fallback formatting when the base class produces no text.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.LayoutControls;
using System.Web;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    public class UnboundField : FormattedGridField
    {
        #region Member Variables
        private const string DATA_TYPE_ID = "UF0";
        #endregion

        #region Constructors

		public UnboundField()
        {
        }

        public UnboundField(bool trackViewState)
            :
            base(trackViewState)
        {
        }

        #endregion
        #region Properties

        [LocalizedCategory("LC_Data"),
        DefaultValue(""),
        LocalizedDescription("LD_BDF_P_DataType"),
        Editor("Infragistics.Web.UI.Design.DataTypeEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataType
        {
            get
            {
                // Empty until set, which leaves Type to the base class.
                return GetValue(DATA_TYPE_ID, string.Empty) as string;
            }
            set
            {
                SetValue(DATA_TYPE_ID, value);
                // With no grid the type name is only stored.
                if (Grid != null)
                {
                    // set a proactive type immediately for our little bit of data acrobatics
                    UnboundField field = null;
                    // The change is mirrored to the Fields entry with the same Key only while this
                    // instance is in Grid.Columns and Grid.Fields is not empty.
                    if (Grid.Columns.Contains(this) && (Grid.Fields.Count > 0))
                    {
                        field = Grid.Fields.FromKey(Key) as UnboundField;
                    }
                    if (field != null)
                    {
                        field.DataType = value;
                    }
                    if (Grid.UnboundFields[Key] != null)
                    {
                        // The unbound data entry gets this field's resolved Type, not the raw
                        // name, so a name that cannot be resolved hands on the base type.
                        Grid.UnboundFields[Key].Type = Type;
                    }
                }
            }
        }

        public override Type Type
        {
            get
            {
                Type type = null;
                if (string.IsNullOrEmpty(DataType) == false)
                {
                    // Type.GetType returns null for a name it cannot find. Without an assembly
                    // name it searches only the calling assembly and mscorlib, and otherwise the
                    // getter falls back to base.Type.
                    type = Type.GetType(DataType);
                    if (type != null)
                    {
                        return type;
                    }
                }
                return base.Type;
            }
            set
            {
                // Stores FullName rather than an assembly-qualified name, so a type that
                // Type.GetType cannot find by that name reads back through base.Type, which this
                // setter also sets.
                DataType = value.FullName;
                base.Type = value;
            }
        }

        #endregion

        public override void CopyPropertiesTo(ControlDataField controlDataField)
        {
            base.CopyPropertiesTo(controlDataField);
            UnboundField field = controlDataField as UnboundField;
            if (field != null)
            {
                field.DataType = DataType;
            }
        }        

        protected override void SaveClientProperties()
        {
            base.SaveClientProperties();
        }

        /// <summary>
        /// Text from the base class is returned unchanged when it is not null. Otherwise text is
        /// built from the format string, from the short date pattern for DateTime, or from
        /// ToString, and then HTML-encoded and given "&lt;br /&gt;" for each newline as the
        /// settings require.
        /// </summary>
        public override string FormatValue(object value)
        {
            string text = base.FormatValue(value);
            if (text == null)
            {
                if (value != null)
                {
                    if (this.DataFormatString.Length > 0)
                    {
                        text = string.Format(this.DataFormatString, value);
                    }
                    else if (value is System.DateTime)
                    {
                        text = ((DateTime)value).ToString("d");
                    }
                    else
                    {
                        text = value.ToString();
                    }
                }
                if (this.HtmlEncode && text != null)
                {
                    text = HttpUtility.HtmlEncode(text);
                }            
                if (EnableMultiline && text != null)
                {
                    text = text.Replace("\n", "<br />");
                }
                // Text that equals the plain ToString of a non-date value becomes null. For
                // example, an int 5 with no format gives "5", which becomes null. With "{0:N2}"
                // the text "5.00" is kept, and the string "a<b" encoded to "a&lt;b" is kept too.
                if (text != null && value != null && Type != typeof(DateTime) && Type != typeof(Nullable<DateTime>) && text.Equals(value.ToString()))
                {
                    // Above check is a hack because the format string from Booleans shouldn't plunk whatever text is in there into this text.
                    // The formatstring is usually the ToolTipXXX value meant for a checkbox or whatever.
                    text = null;
                }
            }

            return text;
        }
    }
}
