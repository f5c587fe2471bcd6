/*
 * Represents one grid cell. It works out the cell's display text and its client-side XML
 * attributes. The text comes from a rendered template, an explicit Text value, or the column's
 * formatting of the value, and is built once and cached as a text node. Building it also stores a
 * serialized copy of the value in the cell's "id" XML attribute. Attribute generation merges the
 * cell and column classes, a width on the first rendered row, checkbox state for checkbox columns,
 * the tooltip and a default row span into that same XML attribute table, and then copies the table
 * into the output attributes.
 */
using System;

using System.Collections;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using DateTime = System.DateTime;

namespace Infragistics.Web.UI.GridControls
{
    public class GridRecordItem: ControlDataItem
	{
		
        #region constructors and construction
        public GridRecordItem(GridRecordItemCollection ownerCollection)
            : base(ownerCollection)
		{
		}

        #endregion

        #region Properties
        #region Private Properties
        /// <summary>
        /// Reached through the owning item collection, so a cell must belong to a
        /// GridRecordItemCollection.
        /// </summary>
        protected WebDataGrid Grid
        {
            get
            {
                return ((GridRecordItemCollection)this.Owner).Grid as WebDataGrid;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the record that contains the item instance.
        /// </summary>
        public GridRecord Row
        {
            get
            {
                return this.Owner.Record as GridRecord;
            }
        }

        /// <summary>
        /// Gets the record that contains the item instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ControlDataRecord Record
        {
            get
            {
                return base.Record;
            }
        }

        /// <summary>
        /// Gets the column that contains the item instance.
        /// </summary>
        public GridField Column
        {
            get
            {
                // The cell's column is the grid field at the same index as the cell within its
                // row.
                return Grid.Fields[Index] as GridField;
            }
        }

        /// <summary>
        /// Lazily created table that both GenerateAttributes and GetTextNode write to. Its entries
        /// are copied into the rendered attributes and kept between calls.
        /// </summary>
        protected internal Hashtable XmlAttributes
        {
            get
            {
                if (this._xmlAttributes == null)
                    this._xmlAttributes = new Hashtable(10);
                return this._xmlAttributes;
            }
        }

        Hashtable/*of string, string*/ _xmlAttributes;
        #endregion

        /// <summary>
        /// Classes are joined in the order cell CssClass, column CssClass, then column
        /// HiddenCssClass, separated by spaces, and the result is added to any class already in
        /// XmlAttributes.
        /// </summary>
        protected override void GenerateAttributes(System.Collections.Hashtable /*of string (case insens), string */ attributes)
        {
            base.GenerateAttributes(attributes);


            StringBuilder classes = new StringBuilder();
            StringBuilder style = new StringBuilder();
            bool columnUsesTemplate = false;
            if (!String.IsNullOrEmpty(this.CssClass))
            {
                classes.Append(this.CssClass);
            }


            if (this.Column != null)
            {

                if (!String.IsNullOrEmpty(this.Column.CssClass))
                {
                    if (classes.Length > 0)
                        classes.Append(" ");

                    classes.Append(this.Column.CssClass);
                }

                if (!String.IsNullOrEmpty(this.Column.HiddenCssClass))
                {
                    if (classes.Length > 0)
                        classes.Append(" ");

                    classes.Append(this.Column.HiddenCssClass);
                }


                if (!this.Column.Width.IsEmpty || !this.Grid.DefaultColumnWidth.IsEmpty)
                {
                    // Only the cell on the row with render index 0 carries the width. The column's
                    // own width is used, and the grid's default column width only when the column
                    // has none.
                    if (this.Row != null && this.Row.RenderIndex == 0)
                    {
                        style.Append("width:");
                        style.Append(this.Column.Width.IsEmpty ? this.Grid.DefaultColumnWidth.ToString() : this.Column.Width.ToString());
                        style.Append(";");
                    }
                }

                // For checkbox columns, the state is calculated from the cell value and drives the
                // image URL, the alt text, the state id and a serialized value.
                if (this.Column is ICheckBoxField)
                {
                    ICheckBoxField icbCol = (ICheckBoxField)this.Column;

                    // render state and image and alt attributes
                    CheckBoxState state = icbCol.CalculateState(this.Value);
                    XmlAttributes["checkUrl"] = icbCol.CalculateImageUrl(state);
                    // The alt text's placeholder is filled with the text node's value, or "null".
                    // Building the text node may write "id", but it is set again just below, so
                    // the checkbox form of "id" wins.
                    XmlAttributes["checkAlt"] = string.Format(icbCol.CalculateImageAlt(state), (this.Value != null ? this.GetTextNode().Xml.Value : "null"));
                    XmlAttributes["checkText"] = icbCol.CellText;
                    XmlAttributes["checkId"] = Grid.RunBot.GetXAttributeValue("chkState", ((int)state).ToString());
                    XmlAttributes["id"] = Grid.RunBot.GetXAttributeValue("val",
                        (this.Value != null ? BaseGrid.JavaScriptSerializer.Serialize(this.Value) : "null"));
                }
            }


            if (classes.Length > 0)
            {
                string existing = this.XmlAttributes["class"] as string;

                if (!String.IsNullOrEmpty(existing))
                    existing += (" " + classes.ToString());
                else
                    existing = classes.ToString();

                this.XmlAttributes["class"] = existing;
            }


            if (style.Length > 0)
            {
                string existing = this.XmlAttributes["style"] as string;

                // A separator is only added when the existing style lacks one; for example,
                // "color:red" plus "width:100px;" gives "color:red;width:100px;".
                if (!String.IsNullOrEmpty(existing))
                    existing += (existing.EndsWith(";") ? String.Empty : ";") + style.ToString();
                else
                    existing = style.ToString();

                this.XmlAttributes["style"] = existing;
            }

            if (!string.IsNullOrEmpty(this.Tooltip))
            {
                this.XmlAttributes["title"] = this.Tooltip;
            }

            // Every cell gets a row span, "1" unless one was already set.
            if (this.XmlAttributes["rowSpan"] == null)
                this.XmlAttributes["rowSpan"] = "1";

            if (this._xmlAttributes != null)
            {
                foreach (object key in this.XmlAttributes.Keys)
                {
                    attributes[key] = this.XmlAttributes[key];
                }
            }
        }

        TemplateControlRender _tmlRender;
        /// <summary>
        /// The cell's own renderer, used only when the owner is not a GridRecordItemCollection;
        /// otherwise the collection's shared renderer is used.
        /// </summary>
        private TemplateControlRender TemplateRender
        {
            get
            {
                if (_tmlRender == null)
                    _tmlRender = new TemplateControlRender();
                return _tmlRender;
            }
        }

        XPathNavigableText _textNode;

        static string _textProp = "GRI1";
        static string _tooltipProp = "GRI2";
        static string _cssClassProp = "GRI0";

        /// <summary>
        /// The text is built once and cached in _textNode. Later calls return the cached node, even
        /// if Text or Value have changed since.
        /// </summary>
        protected override Framework.IXPathDataNavigableObject GetTextNode()
        {
            if (_textNode == null)
            {
                GridField field = Column;
                object val = Value;
                
                string text = ViewState[_textProp] as String;

                // A template takes priority over stored Text. Its container is rendered to a
                // string, preferring the owning collection's shared renderer.
                if (HasTemplate)
                {
                    TemplateControlRender r;
                    if (this.Owner != null && (this.Owner is GridRecordItemCollection))
                        r = ((GridRecordItemCollection)Owner).TemplateRender;
                    else
                        r = TemplateRender;
                    text = r.RenderControlToString(TemplateContainer);
                }
                else if (text == null)
                {
                    
                    text = field.FormatValue(val);
                }

                // This branch runs when there is text, or when the column type is DateTime even
                // without text. Otherwise the value itself supplies the text below.
                if (text != null || field.Type.FullName == "System.DateTime")
                {
                    if (val != null)
                    {
                        // A DBNull value serializes as an empty string. A DateTime becomes
                        // year~month~day~hour~minute~second~millisecond, a form that can be parsed
                        // in any culture, as the comment below says.
                        if (val is DBNull)
                            val = String.Empty;
                        else if (val is DateTime)
                        {
                            // get a more controlled roundtrip value that can be parsed
                            // in any culture
                            DateTime dtValue = (DateTime)val;
                            val = string.Format("{0}~{1}~{2}~{3}~{4}~{5}~{6}", dtValue.Year, dtValue.Month, dtValue.Day, dtValue.Hour, dtValue.Minute, dtValue.Second, dtValue.Millisecond);
                        }

                        string fieldValue = BaseGrid.JavaScriptSerializer.Serialize(val);

                        // colon is special char in xpath query and template pass to client with ":" as default xml delimiter.
                        fieldValue = fieldValue.Replace(":", "%3A");

                        // Cells with a template id or template get an extra "tmpl" pair of "1" in
                        // their id attribute.
                        if (!String.IsNullOrEmpty(this.TemplateId) || Template != null)
                            XmlAttributes["id"] = Grid.RunBot.GetXAttributeValue("val", fieldValue, "tmpl", "1");
                        else
                            XmlAttributes["id"] = Grid.RunBot.GetXAttributeValue("val", fieldValue);

                        // With no text yet, a DateTime cell shows the short date format "d" of the
                        // original value. Any other value shows the string form of the converted
                        // value, so DBNull shows as empty.
                        if (text == null)
                        {
                            if( Value is DateTime )
                                text = ((DateTime)Value).ToString("d");
                            else
                                text = val.ToString();
                        }
                    }
                    // Empty text is replaced by an empty HTML comment for Internet Explorer user
                    // agents and left empty for others.
                    if (string.IsNullOrEmpty(text))
                    {
                        text = Grid.RunBot.UserAgent.IsIE ? "<!---->" : string.Empty;
                    }

                }
                else if (val is bool)
                {
                    // Booleans are shown as lower-case "true" or "false".
                    text = val.ToString().ToLower();
                }
                else
                {
                    // Null, DBNull and empty strings all produce the same empty placeholder as
                    // above.
                    if (val != null && val != DBNull.Value && !((val is string) && ((string)val == string.Empty)))
                    {
                        text = val.ToString();
                    }
                    else
                    {
                        text = Grid.RunBot.UserAgent.IsIE ? "<!---->" : string.Empty;
                    }
                }

                _textNode = new XPathNavigableText(((IXPathDataNavigableObject)this).Xml, text);
            }
            return _textNode;
        }

        #region Public Properties


        
        /// <summary>
        /// The plain text value of the cell.
        /// </summary>
        [DefaultValue("")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Text
        {
            
            // A stored Text value wins. Otherwise the value's string form is returned, or an empty
            // string when the value is null.
            get
            {
                string value = ViewState[_textProp] as string;
                
                if (value != null)
                {
                    return value;
                    
                }
                else
                {
                    if (Value == null)
                    { return String.Empty; }
                    else {
                        return Value.ToString();
                    }
                }
            }
            set
            {
                ViewState[_textProp] = value;
                this.NotifyPropertyChange();
            }
        }

        /// <summary>
        /// The tooltip to provide to the user
        /// </summary>
        [DefaultValue("")]
        public virtual string Tooltip
        {
            // Tooltip and CssClass read from view state and give an empty string when unset;
            // setting either one stores the value and raises a property-change notification.
            get
            {
                string value = ViewState[_tooltipProp] as string;
                
                if (value != null)
                    return value;
                else
                    return String.Empty;
            }
            set
            {
                ViewState[_tooltipProp] = value;
                this.NotifyPropertyChange();
            }
        }

        /// <summary>
        /// Gets or sets the Cascading Style Sheets (CSS) class attribute of the cell.
        /// </summary>
        [DefaultValue("")]
        public string CssClass
        {
            get
            {
                string value = ViewState[_cssClassProp] as string;
                if (value == null)
                    return String.Empty;

                return value;
            }
            set
            {
                ViewState[_cssClassProp] = value;
                this.NotifyPropertyChange();
            }
        }

        #endregion
        #endregion
	}
}
