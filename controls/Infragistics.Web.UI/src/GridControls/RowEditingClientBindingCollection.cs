using System;
using System.Collections;
using Infragistics.Web.UI.Framework;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// A collection of RowEditingClientBinding objects.
    /// </summary>
    public class RowEditingClientBindingCollection : ObjectCollection
    {
        //array of names of supported control types along with theirs specific properties given as JavaScript code pieces
        static string[][] _supportedControls = new string[][]
			{
				//System.Web.UI controls
				new string[] {"System.Web.UI.WebControls.TextBox", "$get({ClientID}).value",			"$get({ClientID}).value={value} == null ? '' : {value}"},
				new string[] {"System.Web.UI.WebControls.CheckBox", "$get({ClientID}).checked",			"$get({ClientID}).checked={value}"},
				new string[] {"System.Web.UI.WebControls.Calendar", "$get({ClientID}).value",			"$get({ClientID}).value={value}"},
				new string[] {"System.Web.UI.WebControls.DropDownList", "$get({ClientID}).value",		"$get({ClientID}).value={value}"},
				new string[] {"System.Web.UI.WebControls.ListBox", "$get({ClientID}).value",			"$get({ClientID}).value={value}"},
				new string[] {"System.Web.UI.WebControls.RadioButtonList", 
								"(function(){\r\n\tvar r_b_elems=document.getElementsByName({UniqueID});\r\n" +
								"\tfor(var i=0;i<r_b_elems.length;i++)\r\n\t\tif(r_b_elems[i].checked)\r\n\t\t\treturn r_b_elems[i].value;\r\n\treturn null;\r\n})()",
								"{\r\n\tvar $rbl$=document.getElementsByName({UniqueID});\r\n" +
								"\tfor(var $i$=0;$i$<$rbl$.length;$i$++)\r\n\t\tif($rbl$[$i$].checked=($rbl$[$i$].value=={value} ? true : false))\r\n\t\t\tbreak;\r\n}"},
				new string[] {"Infragistics.WebUI.WebSchedule.WebDateChooser", "igdrp_getComboById({ClientID}).getValue()", "igdrp_getComboById({ClientID}).setValue({value})"},
				new string[] {"Infragistics.WebUI.WebCombo.WebCombo", "igcmbo_getComboById({ClientID}).getValue()", "igcmbo_getComboById({ClientID}).setValue({value})"},
				new string[] {"Infragistics.WebUI.WebDataInput.WebTextEdit",
								"igedit_getById({ClientID}).getValue()",	"igedit_getById({ClientID}).setValue({value})"},
				new string[] {"Infragistics.WebUI.WebDataInput.WebNumericEdit",
								"igedit_getById({ClientID}).getValue()",	"igedit_getById({ClientID}).setValue({value})"},
				new string[] {"Infragistics.WebUI.WebDataInput.WebCurrencyEdit",
								"igedit_getById({ClientID}).getValue()",	"igedit_getById({ClientID}).setValue({value})"},
				new string[] {"Infragistics.WebUI.WebDataInput.WebDateTimeEdit",
								"igedit_getById({ClientID}).getValue()",	"igedit_getById({ClientID}).setValue({value})"},
				new string[] {"Infragistics.WebUI.WebDataInput.WebMaskEdit",
								"igedit_getById({ClientID}).getValue()",	"igedit_getById({ClientID}).setValue({value})"},
				new string[] {"Infragistics.WebUI.WebDataInput.WebPercentEdit",
								"igedit_getById({ClientID}).getValue()",	"igedit_getById({ClientID}).setValue({value})"},
                //Infragistics.Web.UI.EditorControls controls
                new string[] {"Infragistics.Web.UI.EditorControls.WebTextEditor",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebMaskEditor",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebNumericEditor",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebPercentEditor",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebCurrencyEditor",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebDateTimeEditor",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebDatePicker",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebMonthCalendar",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"},
                new string[] {"Infragistics.Web.UI.EditorControls.WebRating",
                                "$find({ClientID}).get_value()",            "$find({ClientID}).set_value({value})"}
			};

        /// <summary>
        /// Type full names for which the getter and setter always return an empty string, even when
        /// a name also appears in the supported table. Matching is on the exact full name, so
        /// subclasses of these types are not excluded by this list.
        /// </summary>
        private static string[] _excludedControls = new string[]{
                "System.Web.UI.WebControls.Button",
				"System.Web.UI.WebControls.Label",
				"System.Web.UI.WebControls.BaseDataList",
				"System.Web.UI.WebControls.Table",
				"System.Web.UI.WebControls.TableCell",
				"System.Web.UI.WebControls.TableRow",
				"System.Web.UI.WebControls.Image",
                "System.Web.UI.WebControls.LinkButton",
				"System.Web.UI.WebControls.DataListItem",
				"System.Web.UI.WebControls.FileUpload",
				"System.Web.UI.WebControls.HyperLink",
				"System.Web.UI.WebControls.LoginName",
				"System.Web.UI.WebControls.Panel",
				"System.Web.UI.WebControls.SiteMapNodeItem",
				"System.Web.UI.WebControls.ValidationSummary"
		};

        //contain names of controls and corresponding indexes in _supportedControls array
        static Hashtable _supportedControlMap;
        /// <summary>
        /// Maps an excluded type name to its position in _excludedControls; only the presence of a
        /// key is read, never the stored index.
        /// </summary>
        static Hashtable _excludedControlMap;
        RowEditingTemplate _editRow;

        /// <summary>
        /// Constructor used mainly for the run-time 
        /// </summary>
        public RowEditingClientBindingCollection()
        {
            // The maps are static and shared by every instance, so the first constructor call
            // fills them for the whole application domain.
            InitStaticFields();
        }

        /// <summary>
        /// Constructor used mainly for the design-time
        /// </summary>
        /// <param name="editRow">the object with which the collection is created</param>
        public RowEditingClientBindingCollection(RowEditingTemplate editRow)
        {
            _editRow = editRow;
            InitStaticFields();
        }

        /// <summary>
        /// Gets the object with which the collection is created.
        /// </summary>
        public RowEditingTemplate RowEditing
        {
            get
            {
                return _editRow;
            }
        }

        /// <summary>
        /// Builds each lookup map once, when it is still null. Two threads can both see null and
        /// build a map; each map is built from the same static arrays, so either result holds the
        /// same entries. If a type name occurs twice in _supportedControls, the later row wins.
        /// </summary>
        private void InitStaticFields()
        {
            if (_supportedControlMap == null)
            {
                _supportedControlMap = new Hashtable(10);
                for (int i = 0; i < _supportedControls.Length; i++)
                {
                    // The value stored is the row index into _supportedControls, so the getter is
                    // column 1 of that row and the setter is column 2.
                    _supportedControlMap[_supportedControls[i][0]] = i;
                }
            }

            if (_excludedControlMap == null)
            {
                _excludedControlMap = new Hashtable(10);
                for (int i = 0; i < _excludedControls.Length; i++)
                {
                    _excludedControlMap[_excludedControls[i]] = i;
                }
            }
        }

        /// <summary>
        /// Returns a JavaScript code that retrieves a value from a bound control with certain named type.
        /// </summary>
        /// <param name="controlType">a type of a bound control for which is required a JavaScript code for value getting</param>
        /// <returns>JavaScript code or empty string</returns>
        public static string JavaScriptGetter(Type controlType)
        {
            // A null type yields an empty string instead of throwing, the same result as an
            // unknown type.
            if (controlType == null)
            {
                return String.Empty;
            }

            return JavaScriptGetter(controlType.FullName);
        }

        /// <summary>
        /// Returns a JavaScript code that retrieves a value from a bound control with certain named type.
        /// </summary>
        /// <param name="controlTypeName">a named type of a bound control for which is required a JavaScript code for value getting</param>
        /// <returns>JavaScript code or empty string</returns>
        public static string JavaScriptGetter(string controlTypeName)
        {
            // The exclusion check runs first, so a name listed in both arrays still yields no
            // script. The lookup reads a static map that a constructor fills; before any instance
            // is created the map is null and this call throws.
            if (_excludedControlMap[controlTypeName] != null)
            {// in excluded control list
                return String.Empty;
            }

            if (_supportedControlMap[controlTypeName] != null)
            {
                // Returns the template unchanged, with {ClientID}, {UniqueID} or {value} left in
                // place for the caller to substitute. For example, a TextBox gives
                // "$get({ClientID}).value".
                return _supportedControls[(int)_supportedControlMap[controlTypeName]][1];
            }

            // Any type not listed, including subclasses of listed types, has no default script.
            return String.Empty;
        }

        /// <summary>
        /// Returns a JavaScript code that sets a value to a bound control with certain named type.
        /// </summary>
        /// <param name="controlType">a type of a bound control for which is required a JavaScript code for value setting</param>
        /// <returns>JavaScript code or empty string</returns>
        public static string JavaScriptSetter(Type controlType)
        {
            if (controlType == null)
            {
                return String.Empty;
            }

            return JavaScriptSetter(controlType.FullName);
        }

        /// <summary>
        /// Returns a JavaScript code that sets a value to a bound control with certain named type.
        /// </summary>
        /// <param name="controlTypeName">a named type of a bound control for which is required a JavaScript code for value setting</param>
        /// <returns>JavaScript code or empty string</returns>
        public static string JavaScriptSetter(string controlTypeName)
        {
            // Mirrors JavaScriptGetter: exclusion wins over support, and an unknown name gives an
            // empty string.
            if (_excludedControlMap[controlTypeName] != null)
            {// in excluded control list
                return String.Empty;
            }

            if (_supportedControlMap[controlTypeName] != null)
            {
                // Column 2 is the setter template. The RadioButtonList row is a block statement
                // rather than an expression, so the text is usable only where a statement is
                // allowed.
                return _supportedControls[(int)_supportedControlMap[controlTypeName]][2];
            }

            return String.Empty;
        }

        public void SyncWithControls(ControlCollection controls)
        {
        }

        /// <summary>
        /// Flattens the control tree depth first into list, parents before children. Excluded types
        /// are left out, but their children are still visited, so a Panel's TextBox is still added.
        /// </summary>
        void StraightenControlCollection(ControlCollection controls, List<WebControl> list)
        {
            foreach (Control c in controls)
            {
                if (c is WebControl && _excludedControlMap[c.GetType().FullName] == null)
                {
                    list.Add(c as WebControl);
                }

                StraightenControlCollection(c.Controls, list);
            }
        }

        /// <summary>
        /// Matches on the server ID, not ClientID, and returns the first binding with that
        /// ControlID, or -1. A control with a null ID matches only a binding whose ControlID is
        /// null, and the property getter reads as empty by default.
        /// </summary>
        protected internal int GetControlPosition(WebControl control)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ControlID == control.ID)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Creates a new ICollectionObject object by type name.
        /// </summary>
        /// <param name="objectType">a type name to create</param>
        /// <returns>a new ICollectionObject object by type name</returns>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // The string must match what RowEditingClientBinding.GetObjectType returns, or rebuilt
            // items come back as null.
            if (objectType == "RowEditingClientBinding")
            {
                return new RowEditingClientBinding();
            }

            return null;
        }

        /// <summary>
        /// Adds RowEditingClientBinding object to the collection
        /// </summary>
        /// <param name="item">the object to add</param>
        /// <returns>index of added object</returns>
        public virtual int Add(RowEditingClientBinding item)
        {
            // The item is added first, then starts tracking view state if the collection already
            // does. This way changes made after the add are persisted, and OnAddedToCollection
            // runs last so the item can reach its parent.
            int ei = base.InternalAdd(item);
            if (((IStateManager)this).IsTrackingViewState)
            {
                ((IStateManager)item).TrackViewState();
            }

            ((ICollectionObject)item).OnAddedToCollection(this);
            return ei;
        }

        /// <summary>
        /// Returns the RowEditingClientBinding object if the specified index
        /// </summary>
        public RowEditingClientBinding this[int index]
        {
            get { return (RowEditingClientBinding)List[index]; }
            // The indexer setter replaces the entry directly: it does not start view state
            // tracking or call OnAddedToCollection, unlike Add.
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the RowEditingClientBinding object if the specified column name.
        /// Column name is case sensitive.
        /// </summary>
        public RowEditingClientBinding this[string columnKey]
        {
            get
            {
                // Linear scan with an ordinal, case-sensitive comparison; the first match wins
                // when keys repeat, and null is returned when none matches.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].ColumnKey == columnKey)
                    {
                        return this[i];
                    }
                }

                return null;
            }
        }
    }
}
