/*
 * Defines a grid field bound to one data-source column, plus a subclass that adds nothing. The
 * field keeps its column name and declared type name in the base property store and holds a
 * DataField that describes the source column. Changes to the name or the DataField are copied onto
 * the same-keyed field in the grid's other collection (Columns or Fields). Type resolves through
 * base type, DataField and DataType in turn, FormatValue turns values into display text, and view
 * state carries the DataField beside the base state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using Infragistics.Resource;

using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Shared;

namespace Infragistics.Web.UI.GridControls
{
    public class BoundDataField : FormattedGridField
    {
        #region Constants

        private const string DataFieldNameProp = "BDF0";
        private const string DataTypeProp = "BDF3";
       
        #endregion

        #region Construction, Destruction, Initialization

        public BoundDataField()
            : base()
        {
        }


        public BoundDataField(bool trackViewState)
            : base(trackViewState)
        {

        }

        #endregion

        #region Public Properties
        [LocalizedDescription("LD_WDG_BDF_DataFieldName")]
        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        public string DataFieldName
        {
            get
            {
                // An unset or empty stored name falls back to Key, so a field keyed "Price" with
                // no DataFieldName binds to "Price".
                string fieldName = GetValue(BoundDataField.DataFieldNameProp, string.Empty);
                if (fieldName.Length == 0)
                {
                    fieldName = this.Key;
                }
                return fieldName;
            }
            set
            {
                this.SetValue(BoundDataField.DataFieldNameProp, value, string.Empty);
                // When this field sits in Grid.Columns and Grid.Fields has entries, the same-keyed
                // BoundDataField in Fields gets the new name as well.
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0 )
                {
                    BoundDataField clientField = this.Grid.Fields.FromKey(this.Key) as BoundDataField;
                    if (clientField != null)
                    {
                        clientField.DataFieldName = value;
                    }
                }
            }
        }
         
            
        /// <summary>
        /// Backing value for DataSourceField; the mirror steps below assign it directly on the
        /// counterpart, which skips the counterpart's setter and leaves the counterpart's stored
        /// name as it was.
        /// </summary>
        DataField _dataField = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataField DataSourceField
        {
            get
            {

                return _dataField;
            }
            set
            {
                _dataField = value;
                // Assigning null clears the stored name, so DataFieldName falls back to Key; a
                // non-null field stores its Name.
                if (_dataField == null)
                {
                    this.SetValue(BoundDataField.DataFieldNameProp, string.Empty, string.Empty);
                }
                else
                {
                    this.SetValue(BoundDataField.DataFieldNameProp, _dataField.Name, string.Empty);
                }
                // Mirroring runs in either direction: from a Columns member to the same-keyed
                // entry in Fields, or from a Fields member to the same-keyed entry in Columns.
                if (this.Grid != null)
                {
                    if (this.Grid.Columns.Contains(this)
                        && this.Grid.Fields.Count > 0)
                    {

                        BoundDataField clientField = this.Grid.Fields.FromKey(this.Key) as BoundDataField;
                        if (clientField != null)
                        {
                            clientField._dataField = value;
                        }
                    }
                    else if (this.Grid.Fields.Contains(this)
                                && this.Grid.Columns.Count > 0)
                    {
                        BoundDataField actualField = this.Grid.Columns.FromKey(this.Key) as BoundDataField;
                        if (actualField != null)
                        {
                            actualField._dataField = value;
                        }
                    }
                }
            }
        }

        

        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("LD_BDF_P_DataType")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.DataTypeEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public virtual string DataType
        {
            get
            {
                return GetValue(BoundDataField.DataTypeProp, string.Empty);
            }
            set
            {
                this.SetValue(BoundDataField.DataTypeProp, value);
            }
        }

        public override Type Type
        {
            get
            {
                Type dataType = null;
                // A base type of string counts as unrefined, so any other type set through Type
                // wins outright. Example: base type string, no DataSourceField and DataType
                // "System.Int32" give typeof(int); a DataType name that Type.GetType cannot
                // resolve yields null there, and the getter falls back to string.
                if (base.Type != typeof(string))
                {
                    return base.Type;
                }
                else if (this.DataSourceField != null)
                {
                    return this.DataSourceField.Type;
                }
                
                if (!string.IsNullOrEmpty(DataType))
                {
                    if ((dataType = Type.GetType(DataType)) != null)
                    {
                        return dataType;
                    }
                }
                return base.Type;
            }
            set
            {
                base.Type = value;
            }
        }

        /// <summary>
        /// Same order as Type, but an unresolvable DataType yields null instead of string. With no
        /// DataType, it asks the grid's data adapter for its schema and takes the type of the
        /// column found under DataFieldName.
        /// </summary>
        internal Type TypeResolved
        {
            get
            {
                if (base.Type != typeof(string))
                {
                    return base.Type;
                }
                else if (this.DataSourceField != null)
                {
                    return this.DataSourceField.Type;
                }

                if (!string.IsNullOrEmpty(DataType))
                {
                     return Type.GetType(DataType);
                }
                if (this.Grid != null)
                {
                    // InitSchema is called with fresh default select arguments every time the
                    // getter reaches this point, before Schema is read.
                    this.Grid.GetDataView().DataAdapter.InitSchema(new DataSourceSelectArguments());
                    DataFieldCollection schema = this.Grid.GetDataView().DataAdapter.Schema;
                    if (schema != null)
                    {
                        var field = schema.Find(this.DataFieldName, true);
                        if (field != null)
                        {
                            return field.Type;
                        }
                    }
                }
                return base.Type;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool AllowDBNulls
        {
            get
            {
                return this.DataSourceField != null && this.DataSourceField.AllowDBNull;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool IsNullable
        {
            get
            {
                return base.IsNullable || AllowDBNulls;
            }
        }

        #endregion

        #region Public Methods

        public override void CopyPropertiesTo(ControlDataField field)
        {
            // The base copy runs first. The name is read through its getter, so an unset name
            // reaches the target as this field's Key, stored explicitly, and the target's setter
            // may mirror it into the grid.
            base.CopyPropertiesTo(field);
            BoundDataField clientField = field as BoundDataField;
            if (clientField != null)
            {
                clientField.DataFormatString = this.DataFormatString;
                clientField.DataFieldName = this.DataFieldName;
                clientField.DataType = this.DataType;
            }
        }

        protected override void SaveClientProperties()
        {
            base.SaveClientProperties();
            // Sends the effective name, including the Key fallback, to the client under "dfn".
            WriteClientOnlyProperty("dfn", this.DataFieldName);
        }




        public override string FormatValue(object value)
        {
            return FormatValue(value, true);
        }

        internal override string FormatValue(object value, bool htmlEncode)
        {
            // Only a null base result leads to the formatting below; any other base result is
            // returned as is.
            string formattedValue = base.FormatValue(value, htmlEncode);
            if (formattedValue == null)
            {
                if (value != null)
                {
                    // Order of choice: DataFormatString, then the short date pattern for DateTime
                    // values, then ToString. A null value skips all three and stays null.
                    if (this.DataFormatString.Length > 0)
                    {
                        formattedValue = string.Format(this.DataFormatString, value);
                    }
                    else if (value is DateTime)
                    {
                        formattedValue = ((DateTime)value).ToString("d");
                    }
                    else 
                    {
                        formattedValue = value.ToString();
                    }
                }

                // Encoding runs before the newline replacement, so the inserted <br /> tags stay
                // unescaped while markup in the value itself is encoded.
                if (htmlEncode && this.HtmlEncode && formattedValue != null)
                {
                    formattedValue = System.Web.HttpUtility.HtmlEncode(formattedValue);
                }
                if (this.EnableMultiline && formattedValue != null)
                {
                    formattedValue = formattedValue.Replace("\n", "<br />");
                }
                // Text identical to value.ToString() becomes null unless Type is DateTime or
                // DateTime?. Example: int 5 with no format string gives "5", which matches and
                // returns null; with format "{0:D3}" it gives "005", which is kept.
                if (formattedValue != null && value != null && Type != typeof(DateTime) && 
                    Type != typeof(Nullable<DateTime>) && formattedValue.Equals(value.ToString()))
                {
                    formattedValue = null;
                }
            }
            return formattedValue;
        }

        #endregion



        #region State Management

        protected override object SaveViewState()
        {
            // State is a two-slot list: slot 0 holds the base state, and slot 1 holds the
            // DataSourceField state, or null when the grid is absent or has EnableDataViewState
            // off.
            ArrayList savedState = new ArrayList();
            
            savedState.Add(base.SaveViewState());
            
            if (this.Grid != null && this.Grid.EnableDataViewState)
            {
                savedState.Add(this._dataField == null ? null : (this.DataSourceField as IStateManager).SaveViewState());
            }
            else {
                savedState.Add(null);
            }
            
            return savedState;
        }

        protected override void LoadViewState(object state)
        {
            ArrayList savedState = (ArrayList)state;
            
            // Base state loads first. Afterwards the DataSourceField setter overwrites the stored
            // name with the restored field's Name and mirrors the field to its counterpart.
            base.LoadViewState(savedState[0]);
            
            if (savedState[1] != null && this.Grid != null && this.Grid.EnableDataViewState)
            {
                // A new DataField is filled from slot 1; nothing is restored when that slot is
                // null or the grid no longer enables data view state.
                DataField dataField = new DataField();
                (dataField as IStateManager).LoadViewState(savedState[1]);
                this.DataSourceField = dataField;
            }
        }

        #endregion
    }

    /// <summary>
    /// Adds no members; both constructors pass straight to BoundDataField, so it differs only by
    /// type.
    /// </summary>
    public class AutoGeneratedDataField : BoundDataField
    {
        public AutoGeneratedDataField()
            : base()
        {
        }


        public AutoGeneratedDataField(bool trackViewState)
            : base(trackViewState)
        {

        }

    }
}
