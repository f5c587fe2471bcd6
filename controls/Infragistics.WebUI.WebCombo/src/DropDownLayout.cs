using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared;
using ComponentType = System.ComponentModel.TypeDescriptor;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// Layout settings of the dropdown list area.
	/// </summary>
	public class DropDownLayout
	{
		/// <summary>
		/// Holds the shared render settings; nearly every property below reads and writes through
		/// its grid's DisplayLayout, so this class keeps no state of its own.
		/// </summary>
		private RenderProps rp;
		/// <summary>
		/// Internal so that instances are only made by code holding the combo's RenderProps, which
		/// keeps every layout object bound to a live settings store.
		/// </summary>
		internal DropDownLayout (RenderProps rp)
		{
			this.rp = rp;
		}


		#region Dropdown area properties
		/// <summary>
		/// Gets or sets the 'width' of the WebCombo dropdown list area (visible part of the control).
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the DropDownWidth property to control the pixel 'width' of the WebCombo dropdown list area (visible part of the control).</para>
		/// <para class="note"><b>Note:</b> If not set, the default is 325 pixels.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DropDownLayout_P_DropDownWidth"),
		NotifyParentProperty(true),
		DefaultValue(typeof(Unit), "325px")
		]
		public Unit DropdownWidth
		{
			// Width and height are kept on RenderProps itself rather than on the grid layout, so
			// they describe the dropdown frame and not the grid table inside it.
			get{ return rp.DropdownWidth; }
			set{ rp.DropdownWidth = value; }
		}

		/// <summary>
		/// Gets or sets the 'height' of the WebCombo dropdown list area (visible part of the control).
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the DropDownHeight property to control the pixel 'height' of the WebCombo DropDown list area (visible part of the control). Setting the 'height' sets a fixed height for the dropdown list.</para>
		/// <para class="note"><b>Note:</b> If the DropDownHeight is exceeded (for example, by adding rows at runtime), a vertical scroll bar will appear.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_DropDownLayout_P_DropDownHeight"),
		NotifyParentProperty(true),
		DefaultValue(typeof(Unit), "130px")
        ]
		public Unit DropdownHeight
		{
			// A value here fixes the list's height; rows beyond it scroll rather than growing the
			// dropdown.
			get{ return rp.DropdownHeight; }
			set{ rp.DropdownHeight = value; }
		}
		#endregion

		#region UltraGrid Look&Feel
		/// <summary>
		/// Returns or sets whether a column width can be changed at client or not.
		/// Visible only in designer.
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the AllowColSizing property to control how a WebCombo dropdown list columns' 'width' can be changed at runtime. When AllowColSizing is set to Free, users can click a column 'border' and drag to increase or decrease the column 'width.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is Fixed.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription ("LD_DropDownLayout_P_AllowColSizing"),
		NotifyParentProperty (true),
		DefaultValue(AllowSizing.Fixed)
		]
		public AllowSizing AllowColSizing
		{
			// Writes go straight to the grid's column sizing default, so a later change on the
			// grid layout also shows up here.
			get{ return rp.grid.DisplayLayout.AllowColSizingDefault; }
			set{ rp.grid.DisplayLayout.AllowColSizingDefault = value; }
		}

		/// <summary>
		/// Returns or sets ability to resize rows on the client side
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the AllowRowSizing property to control how a WebCombo dropdown list rows'  'height' can be changed at runtime. When AllowRowSizing is set to Free, users can click a row 'border' and drag to increase or decrease the row 'height.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is Fixed.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription ("LD_DropDownLayout_P_AllowRowSizing"),
		NotifyParentProperty (true),
		DefaultValue(AllowSizing.Fixed)
		]
		public AllowSizing AllowRowSizing
		{
			// Reads and writes the same grid field as RowSizing below; setting either property
			// changes both.
			get{ return rp.grid.DisplayLayout.RowSizingDefault; }
			set{ rp.grid.DisplayLayout.RowSizingDefault = value; }
		}

		/// <summary>
		/// Returns or sets Ability of the user to sort columns on the client side 
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the AllowSorting property to enable sorting of the WebCombo dropdown list 'rows' (records) based on records in a specified column.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is Yes.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription ("LD_DropDownLayout_P_AllowSorting"),
		NotifyParentProperty (true),
		DefaultValue(AllowSorting.Yes)
		]
		public AllowSorting AllowSorting
		{
			// Maps to the grid's sorting default; sorting done by header clicks also depends on
			// HeaderClickAction.
			get{ return rp.grid.DisplayLayout.AllowSortingDefault; }
			set{ rp.grid.DisplayLayout.AllowSortingDefault = value; }
		}

		/// <summary>
		/// Returns or sets whether the grid display layout will be auto-generated using XML field names as column headers or using pre-defined columns.
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription ("LD_DropDownLayout_P_AutoGenerateColumns"),
		NotifyParentProperty (true),
		DefaultValue(true)
		]
		public bool AutoGenerateColumns
		{
			// When false, columns must be defined before data arrives or the list has none to
			// show.
			get{ return rp.grid.DisplayLayout.AutoGenerateColumns; }
			set{ rp.grid.DisplayLayout.AutoGenerateColumns = value; }
		}

		/// <summary>
		/// Returns or sets the action occured when clicking on column headers on the client side
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the HeaderClickAction property to control the sorting action taken when the user clicks the column header in the dropdown list.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is Select.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription ("LD_DropDownLayout_P_HeaderClickAction"),
		NotifyParentProperty (true),
		DefaultValue(HeaderClickAction.Select)
		]
		public HeaderClickAction HeaderClickAction
		{
			// This is the grid-wide default; a column with its own header click setting is not
			// changed by it.
			get{ return rp.grid.DisplayLayout.HeaderClickActionDefault; }
			set{ rp.grid.DisplayLayout.HeaderClickActionDefault = value; }
		}

		/// <summary>
		/// Returns or sets the border-collapse style attribute of the table
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the BorderCollapse property to control the border style used at client in the dropdow list.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is Collapse.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_BorderCollapse"),
		NotifyParentProperty (true),
		DefaultValue(BorderCollapse.Collapse)
		]
		public BorderCollapse BorderCollapse
		{
			get{ return rp.grid.DisplayLayout.BorderCollapseDefault; }
			set{ rp.grid.DisplayLayout.BorderCollapseDefault = value; }
		}

		/// <summary>
		/// Returns or sets the cell padding of the grid cells
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the CellPadding property to control the space between the border of an item (cell) in the data dropdown and the content of that item in the data dropdown.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is 0. (No space between the border and content of the item.)</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_CellPadding"),
		NotifyParentProperty (true),
		DefaultValue(0)
		]
		public int CellPadding
		{
			// Padding and spacing are plain pixel counts passed to the grid; 0 leaves no gap.
			get{ return rp.grid.DisplayLayout.CellPaddingDefault; }
			set{ rp.grid.DisplayLayout.CellPaddingDefault = value; }
		}

		/// <summary>
		/// Returns or sets the cell spacing of the grid cells
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the CellSpacing property to control the space between items (cells) in the dropdown list.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is 0. (No space between the cells in the data dropdown.)</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_CellSpacing"),
		NotifyParentProperty (true),
		DefaultValue(0)
		]
		public int CellSpacing
		{
			get{ return rp.grid.DisplayLayout.CellSpacingDefault; }
			set{ rp.grid.DisplayLayout.CellSpacingDefault = value; }
		}

		/// <summary>
		/// Returns or sets whether column footers should be shown or hidden. Valid values are Yes, No, RowsCollection, and CellsCollection.
		///
		/// Yes: Column footers are shown for the grid and all of its bands.
		///
		/// No: Column footers are hidden throught the grid.
		///
		/// RowsCollection: Column footers are shown only for rows collections (i.e. rows collection as a whole). When set to this value, individual rows CAN NOT
		/// be summarized. This value allows better optimization to UltraWebGrid.
		///
		/// CellsCollection: Column footers are shown for all rows collections and the individual rows in them. Setting the value to
		/// this value reduces client to server roundtrips when the users change the active row because all footer calculated values
		/// are already loaded on the client.
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_ColFootersVisible"),
		NotifyParentProperty (true),
		DefaultValue(typeof (ShowMarginInfo), "No")
		]
		public ShowMarginInfo ColFootersVisible
		{
			// The default is No; the RowsCollection and CellsCollection values change when footer
			// totals are worked out, as the summary above describes.
			get{ return rp.grid.DisplayLayout.ColFootersVisibleDefault; }
			set{ rp.grid.DisplayLayout.ColFootersVisibleDefault = value; }
		}

		/// <summary>
		/// Sets or returns a value that determines whether to display the column heading area. Valid members of ShowMarginInfo are Yes and 
		/// No. Column headings are part of data area.
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_ColHeadersVisible"),
		NotifyParentProperty (true),
		DefaultValue(typeof (ShowMarginInfo), "Yes")
		]
		public ShowMarginInfo ColHeadersVisible
		{
			get{ return rp.grid.DisplayLayout.ColHeadersVisibleDefault; }
			set{ rp.grid.DisplayLayout.ColHeadersVisibleDefault = value; }
		}

		/// <summary>
		/// Returns or sets the default width for a grid column
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the ColWidthDefault property to control the width of the WebCombo dropdown list columns.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is 100 pixels.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_ColWidthDefault"),
		NotifyParentProperty (true),
		DefaultValue(typeof (Unit), "100px")
		]
		public Unit ColWidthDefault
		{
			// Columns with no width of their own use this value, 100 pixels unless set.
			get{ return rp.grid.DisplayLayout.ColWidthDefault; }
			set{ rp.grid.DisplayLayout.ColWidthDefault = value; }
		}

		/// <summary>
		/// Returns or sets a general look of grid footer area
		/// </summary>
		[
		LocalizedCategory("LC_Styles"),
		LocalizedDescription ("LD_DropDownLayout_P_FooterStyle"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(System.Drawing.Design.UITypeEditor))
		]
		public GridItemStyle FooterStyle
		{
			// Getter only: callers change the returned style object in place, and the designer
			// saves it as inner content.
			get{ return rp.grid.DisplayLayout.FooterStyleDefault; }
		}

		/// <summary>
		/// Returns or sets a main grid style
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the FrameStyle property to control the style of the WebCombo dropdown list (visible part of the control). </para>
		/// </remarks>
		[
		LocalizedCategory("LC_Styles"),
		LocalizedDescription ("LD_DropDownLayout_P_FrameStyle"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(System.Drawing.Design.UITypeEditor))
		]
		public GridItemStyle FrameStyle
		{
			// The frame style is the grid's own FrameStyle, not one of the *Default styles, so it
			// applies to the outer grid frame.
			get{ return rp.grid.DisplayLayout.FrameStyle; }
		}

		/// <summary>
		/// Returns or sets a grid lines style attribute
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the GridLines property to control the borders used between columns and rows in the WebCombo dropdown list.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is Both.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_GridLines"),
		NotifyParentProperty (true),
		DefaultValue(typeof (UltraGridLines), "Both")
		]
		public UltraGridLines GridLines
		{
			get{ return rp.grid.DisplayLayout.GridLinesDefault; }
			set{ rp.grid.DisplayLayout.GridLinesDefault = value; }
		}

		/// <summary>
		/// Returns or sets row headers area look
		/// </summary>
		[
		LocalizedCategory("LC_Styles"),
		LocalizedDescription ("LD_DropDownLayout_P_HeaderStyle"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(System.Drawing.Design.UITypeEditor))
		]
		public GridItemStyle HeaderStyle
		{
			get{ return rp.grid.DisplayLayout.HeaderStyleDefault; }
		}

		/// <summary>
		/// Returns or sets image URLS
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_ImageUrls"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Browsable(false)
		]
		public ImageUrls ImageUrls
		{
			// Hidden from the property grid; Images below is the browsable way to set client
			// images.
			get{ return rp.grid.DisplayLayout.ImageUrls; }
			set{ rp.grid.DisplayLayout.ImageUrls = value; }
		}

		/// <summary>
		/// Returns or sets the images used at client for different user actions. Use ImageUrlsEx to resolve the urls of the resource manifest files. Otherwise use the ImageUrls.
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_ImageUrls"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Infragistics.WebUI.UltraWebGrid.ImageUrlsEx Images
		{
			// Replacing this object swaps the whole image set on the grid layout, not single URLs.
			get{ return rp.grid.DisplayLayout.Images; }
			set{ rp.grid.DisplayLayout.Images = value; }
		}

		/// <summary>
		/// Returns or sets the location of extra JavaScript that implements some specific functionality for the grid on client. The assembly where the grid settings resides must be an executable.
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the JavaScriptFileName property to supply the name of a JavaScript file that adds additional client-side capabilites to the WebCombo dropdown list control.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription ("LD_UltraGridLayout_P_JavaScriptFileName"),
		NotifyParentProperty (true),
		DefaultValue(null),
		Editor ("System.Web.UI.Design.UrlEditor, System.Design",typeof(System.Drawing.Design.UITypeEditor))
		]
		public string JavaScriptFileName
		{
			// The file name is passed to the grid unchanged; null is the default and adds no extra
			// script.
			get{ return rp.grid.DisplayLayout.JavaScriptFileName; }
			set{ rp.grid.DisplayLayout.JavaScriptFileName = value; }
		}

		/// <summary>
		/// Returns or sets the Pager
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_Pager"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Infragistics.WebUI.UltraWebGrid.Pager Pager
		{
			// Returns the grid's pager; the combo Pager subclass below ties its paging rules to
			// this combo.
			get{ return rp.grid.DisplayLayout.Pager; }
		}

		/// <summary>
		/// Returns or sets the maximum number of rows to be loaded from the XML document. If the number of rows is more than the number, specified in the setter, a link for loading rows on demand will be rendered. By default the property is set to 2147483637    ; but if the XmlLoadOnDemandType is set to none, the number of the loaded rows is 50.
		/// </summary>
		[
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription ("LD_DropDownLayout_P_RowsRange"),
		NotifyParentProperty (true),
		DefaultValue(50)
		]
		public int RowsRange
		{
			get
			{
				// The grid applies this row limit when loading from XML; with XmlLoadOnDemandType
				// left Synchronous the summary gives 50 rows.
				return rp.grid.DisplayLayout.RowsRange;
			}
			set
			{
				rp.grid.DisplayLayout.RowsRange = value;
			}
		}


		/// <summary>
		/// Returns or sets a general style of the rows
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the RowAlternateStyle to control the style of the every other row of the WebCombo dropdown list.</para>
		/// <para class="note"><b>Note:</b> In order for the RowAlternates style to work your have to set the RowAlternateStyling property to True else RowAlternateStyle will not be used.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Styles"),
		LocalizedDescription ("LD_DropDownLayout_P_RowAlternateStyle"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(System.Drawing.Design.UITypeEditor))
		]
		public GridItemStyle RowAlternateStyle
		{
			// Used only when RowAlternateStyling is not False.
			get{ return rp.grid.DisplayLayout.RowAlternateStyleDefault; }
		}

		/// <summary>
		/// Returns or sets whether the alternate styles are applied to grid rows or not
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the RowAlternateStyling property to determine if the RowAlternates style is applied to rows.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is True.</para>
		/// </remarks>
		[
		LocalizedDescription ("LD_DropDownLayout_P_RowAlternateStyling"),
		NotifyParentProperty (true),
		DefaultValue(DefaultableBoolean.True)
		]
		public DefaultableBoolean RowAlternateStyling
		{
			get
			{
				// DefaultableBoolean allows NotSet as well as True and False; the default here is
				// True.
				return rp.grid.DisplayLayout.RowAlternateStylingDefault;
			}
			set
			{
				rp.grid.DisplayLayout.RowAlternateStylingDefault = value;
			}
		}

		/// <summary>
		/// Returns or sets the default height for a grid rows
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the RowHeightDefault property to specify the height of individual rows in the WebCombo dropdown list.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is based on the largest data item within each row.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_RowHeightDefault"),
		NotifyParentProperty (true),
		DefaultValue(typeof (Unit), "")
		]
		public Unit RowHeightDefault
		{
			// An empty Unit is the default and lets each row size to its tallest cell.
			get{ return rp.grid.DisplayLayout.RowHeightDefault; }
			set{ rp.grid.DisplayLayout.RowHeightDefault = value; }
		}

		/// <summary>
		/// Returns or sets if row selectors are visible or not
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the RowSelectors property to control whether a left margin is displayed within the WebCombo dropdown list.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is Yes.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_RowSelectors"),
		NotifyParentProperty (true),
		DefaultValue(RowSelectors.Yes)
		]
		public RowSelectors RowSelectors
		{
			// Selectors add a left margin column; RowSelectorStyle sets how it looks.
			get{ return rp.grid.DisplayLayout.RowSelectorsDefault; }
			set{ rp.grid.DisplayLayout.RowSelectorsDefault = value; }
		}

		/// <summary>
		/// Returns or sets a general look of grid row selector area
		/// </summary>
		[
		LocalizedCategory("LC_Styles"),
		LocalizedDescription ("LD_DropDownLayout_P_RowSelectorStyle"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(System.Drawing.Design.UITypeEditor))
		]
		public GridItemStyle RowSelectorStyle
		{
			get{ return rp.grid.DisplayLayout.RowSelectorStyleDefault; }
		}

		/// <summary>
		/// Returns or sets ability to resize headers/cells collections  on the client side
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the RowSizing property to enable or disable resizing of the WebCombo dropdown list rows/columns.</para>
		/// <para class="note"><b>Note:</b> If not set, the default value is Fixed.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_RowSizing"),
		NotifyParentProperty (true),
		DefaultValue(Infragistics.WebUI.UltraWebGrid.AllowSizing.Fixed)
		]
		public Infragistics.WebUI.UltraWebGrid.AllowSizing RowSizing
		{
			// Same grid field as AllowRowSizing; the two names are kept in sync by sharing
			// storage.
			get{ return rp.grid.DisplayLayout.RowSizingDefault; }
			set{ rp.grid.DisplayLayout.RowSizingDefault = value; }
		}

		/// <summary>
		/// Returns or sets a general look of the rows
		/// </summary>
		[
		LocalizedCategory("LC_Styles"),
		LocalizedDescription ("LD_DropDownLayout_P_RowStyle"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(System.Drawing.Design.UITypeEditor))
		]
		public GridItemStyle RowStyle
		{
			get{ return rp.grid.DisplayLayout.RowStyleDefault; }
		}

		/// <summary>
		/// Returns or sets a look of the currently selected rows
		/// </summary>
		[
		LocalizedCategory("LC_Styles"),
		LocalizedDescription ("LD_DropDownLayout_P_SelectedRowStyle"),
		NotifyParentProperty (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",typeof(System.Drawing.Design.UITypeEditor))
		]
		public GridItemStyle SelectedRowStyle
		{
			get{ return rp.grid.DisplayLayout.SelectedRowStyleDefault; }
		}

		/// <summary>
		/// Returns or sets whether to call the grid into compliance with the Section 508 of the Rahabilitation Act
		/// </summary>
        [LocalizedCategory ("LC_Behavior")]
        [DefaultValue (false)]
        [NotifyParentProperty (true)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]		
        [LocalizedDescription("LD_DropDownLayout_P_Section508Compliant")]
		[PersistenceMode(PersistenceMode.Attribute)]
		public bool Section508Compliant 
        {
            get
            {
                // Passed through to the grid, which sets how the list markup is rendered.
                return rp.grid.DisplayLayout.Section508Compliant;
            }
            set
            {    
                rp.grid.DisplayLayout.Section508Compliant = value;
            }
        }

		/// <summary>
		/// Returns or sets whether the headers are repeated when scrolling through large grids.
		/// </summary>
		/// <remarks>
		/// <para class="body">Use the StationaryMargins property to specify whether the headers in the WebCombo dropdown list remain in view as the user scrolls though the list.</para>
		/// <para class="note"><b>Note:</b> If not set, the default is No.</para>
		/// </remarks>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_StationaryMargins"),
		NotifyParentProperty (true),
		DefaultValue(StationaryMargins.No)
		]
		public StationaryMargins StationaryMargins
		{
			// With Yes the headers stay in view while the list scrolls.
			get{ return rp.grid.DisplayLayout.StationaryMargins; }
			set{ rp.grid.DisplayLayout.StationaryMargins = value; }
		}

		/// <summary>
		/// Returns or sets the internal table layout of the grid (a grid within grid). By default it is Auto.
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription ("LD_DropDownLayout_P_TableLayout"),
		NotifyParentProperty (true),
		DefaultValue(typeof (TableLayout), "Auto")
		]
		public TableLayout TableLayout
		{
			get{ return rp.grid.DisplayLayout.TableLayout; }
			set{ rp.grid.DisplayLayout.TableLayout = value; }
		}
		#endregion

		#region overriden methods
		/// <summary>
		/// Returns empty string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Returns an empty string so the designer shows no text beside this expandable
			// property.
			return "";
		}

		/// <summary>
		/// Returns or sets the version of RenderProps used to serialize settings
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public string Version
		{
			// Version is kept on RenderProps so saved settings can be matched to the format that
			// wrote them; hidden from the designer and editors.
			get{ return rp.Version; }
			set{ rp.Version = value; }
		}
		#endregion


        /// <summary>
        /// Gets or sets a value identifing the name of the XmlNode in the XML, which will be treat as the data items to be renderd  in the current connection.
        /// </summary>
        [
        DefaultValue(null),
        NotifyParentProperty (true),
        LocalizedDescription("LD_DropDownLayout_P_BaseTableName")
        ]
        public string BaseTableName
        {
            get
            {
                // Names the XML node whose children become rows; null leaves the choice to the
                // render props.
                return rp.BaseTableName;
            }
            set
            {
                rp.BaseTableName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the sorting is case sensitive. Default - NotSet
        /// </summary>
        /// <remarks>
        /// <para class="body">Use the SortCaseSensitiveDefault property to specify whether the sorting is case sensitive.  If set to True, the WebCombo dropdown list will be sorted in a case sensitive fashion.</para>
        /// <para class="note"><b>Note:</b> If not set, the default is NotSet.</para>
        /// </remarks>
        [
        LocalizedDescription ("LD_DropDownLayout_P_SortCaseSensitiveDefault"),
        DefaultValue(DefaultableBoolean.NotSet),
        NotifyParentProperty (true)
        ]
        public DefaultableBoolean SortCaseSensitiveDefault
        {
            get
            {
                // NotSet leaves the case choice to the grid's own default.
                return rp.grid.DisplayLayout.SortCaseSensitiveDefault;
            }
            set
            {
                rp.grid.DisplayLayout.SortCaseSensitiveDefault = value;
            }
        }



        /// <summary>
        /// Gets or sets whether the asynchronous data retrieval mode is used when enabling load on demand functionality. Valid values are Synchronous (load all rows synchronously) and Accumulative (load all rows asynchronously). Default is set to Synchronous.
        /// </summary>
        [
        DefaultValue(ComboLoadOnDemandType.Synchronous),
        NotifyParentProperty (true),
        LocalizedDescription ("LD_DropDownLayout_P_XmlLoadOnDemandType")
        ]
        public ComboLoadOnDemandType XmlLoadOnDemandType
        {
            get
            {
                // Only the None grid mode maps to Synchronous; any other grid mode, even one not
                // set through this property, reads back as Accumulative.
                if (rp.grid.DisplayLayout.XmlLoadOnDemandType == Infragistics.WebUI.UltraWebGrid.XmlLoadOnDemandType.None)
                    return ComboLoadOnDemandType.Synchronous;
                return ComboLoadOnDemandType.Accumulative;
            }
            set
            {
                // Just two of the grid modes are reachable from here: Accumulative becomes
                // XmlAccumulative and any other value becomes None.
                if (value == ComboLoadOnDemandType.Accumulative)
                {
                    rp.grid.DisplayLayout.XmlLoadOnDemandType = Infragistics.WebUI.UltraWebGrid.XmlLoadOnDemandType.XmlAccumulative;
                }
                else
                {
                    rp.grid.DisplayLayout.XmlLoadOnDemandType = Infragistics.WebUI.UltraWebGrid.XmlLoadOnDemandType.None;
                }
            }
        }


	}
}
