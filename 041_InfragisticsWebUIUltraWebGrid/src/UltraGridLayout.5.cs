using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Drawing.Design;
using System.Text;
using System.Xml.XPath;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.Util;
using Infragistics.WebUI.Util.Serialization;
using System.Diagnostics.CodeAnalysis;


namespace Infragistics.WebUI.UltraWebGrid
{
	public partial class UltraGridLayout : IStateManager, ISupportPresetSerialization, 
		IXPathDataNavigable, IXPathNavigable, IParticipateInAppStyling, IDisposable
	{
		#region properties

		#region Style properties

		/// <summary>
		/// Returns a reference to the style applied to cells whose formula could not be evaluated.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty),
		Editor("Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_UltraWebGrid_P_FormulaErrorStyleDefault"),
		DefaultValue(null)]
		public GridItemStyle FormulaErrorStyleDefault
		{
			get
			{
				if (null == formulaErrorStyle)
				{
					// Created lazily, following the layout's view-state tracking, and
					// pre-registered once at priority 175 in the formula-error role.
					formulaErrorStyle = new GridItemStyle(this.IsTrackingViewState, this.Grid);
					this.AppStylingParticipant.PreRegisterStyle(formulaErrorStyle, null, GridStyleRole.FormulaError, 175);
				}
				return formulaErrorStyle;
			}
		}

		/// <summary>
		/// Returns a bool constant indicating if there is a FormulaErrorStyleDefault specified.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasFormulaErrorStyleDefault
		{
			get
			{
				// Checks the field without creating the style, unlike FormulaErrorStyleDefault.
				return null != formulaErrorStyle;
			}
		}

		/// <summary>
		/// Returns the resolved style applied to cells whose formula could not be evaluated.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public GridItemStyle FormulaErrorStyleDefaultResolved
		{
			get
			{
				// Reading this creates the default style if it does not exist yet.
				return this.FormulaErrorStyleDefault;
			}
		}

		#endregion Style properties

		#endregion properties

		#region Methods

		#region grouping

		internal IDictionary GroupByColumnRegistry
		{
			get
			{
				if (null == groupByColumns)
				{
					groupByColumns = new SortedList(new GroupByColumnComparer());
					// The field is assigned before pre-population on purpose.
					// RegisterGroupByColumn reads GroupByColumnRegistry again, and while the field
					// is still null that read would rebuild the list and recurse.
					PrePopulateGroupByColumns(Rows);
				}
				
				return groupByColumns;
			}
		}
		
		private void PrePopulateGroupByColumns(RowsCollection rows)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				UltraGridRow r = rows[i];
				GroupByRow gRow = r as GroupByRow;

				if (null != gRow)
				{
					UltraGridColumn gCol = gRow.Column;
					// The Contains check counts a column once during pre-population, no matter how
					// many group-by rows it heads across the row tree.
					if (null != gCol && !groupByColumns.Contains(gCol))
						RegisterGroupByColumn(gCol);
				}

				if (r.HasChildRows)
					PrePopulateGroupByColumns(r.Rows);
			}
		}
		
		internal UltraGridColumn NextGroupByColumn(UltraGridColumn currentGroupByColumn)
		{
			// Reads the field directly, so the registry must already have been created. A missing
			// key gives IndexOfKey -1, so index becomes 0 and the method returns null. The last
			// key gives index == Count, which also returns null.
			int index = groupByColumns.IndexOfKey(currentGroupByColumn)+1;

			if (index >= 1 && index < (groupByColumns.Count))		// currentGroupByColumn should not be the only collection Item in dictionary
				return (UltraGridColumn)(groupByColumns.GetKeyList()[index]);

			return null;
		}
		
		/// <summary>
		/// Returns the band column that sorts earliest in the registry, or null if none of the
		/// band's columns is registered.
		/// </summary>
		internal UltraGridColumn FirstGroupByColumn(UltraGridBand currentBand)
		{
			UltraGridColumn firstColumn = null;
			int index = Int32.MaxValue;
			
			SortedList sortedList = GroupByColumnRegistry as SortedList;

			foreach (UltraGridColumn c in currentBand.Columns)
			{
				int curIndex = sortedList.IndexOfKey(c);
				if ( -1 != curIndex && curIndex < index)
				{
					index = curIndex;
					firstColumn = c;
				}
			}
			
			return firstColumn;
		}
		
		internal UltraGridColumn LastGroupByColumn(UltraGridBand currentBand)
		{
			UltraGridColumn lastColumn = null;
			int index = Int32.MinValue;
			
			SortedList sortedList = GroupByColumnRegistry as SortedList;

			foreach (UltraGridColumn c in currentBand.Columns)
			{
				int curIndex = sortedList.IndexOfKey(c);
				if ( -1 != curIndex && curIndex > index)
				{
					index = curIndex;
					lastColumn = c;
				}
			}
			
			return lastColumn;
		}
		
		internal UltraGridColumn PrevGroupByColumn(UltraGridColumn currentGroupByColumn)
		{
			// A missing key gives -2 and the first key gives -1, so both return null.
			int index = groupByColumns.IndexOfKey(currentGroupByColumn)-1;
			if (index >= 0)
				return (UltraGridColumn)(groupByColumns.GetKeyList()[index]);
			
			return null;
		}

		internal bool IsGroupKnown(UltraGridColumn groupedColumn)
		{
			return GroupByColumnRegistry.Contains(groupedColumn);
		}

		internal void RegisterGroupByColumn(UltraGridColumn groupedColumn)
		{
			IDictionary d = GroupByColumnRegistry;
			object o = d[groupedColumn];
			// Values are reference counts. The first registration stores 1, and each later one
			// adds 1.
			d[groupedColumn] = ( null == o ) ? 1 : (int)o + 1;
		}

		internal void UnRegisterGroupByColumn(UltraGridColumn ungroupedColumn)
		{
			IDictionary d = GroupByColumnRegistry;
			object o = d[ungroupedColumn];
			
			if (null != o)
			{
				// Decrements the count and removes the column when it reaches zero. A column that
				// was never registered is ignored.
				int i = (int)o - 1;
				if (i > 0)
					d[ungroupedColumn] = i;
				else
					d.Remove(ungroupedColumn);
			}
		}
		#endregion grouping

		#region IXPathDataNavigable Methods

		XPathNavigator IXPathNavigable.CreateNavigator()
		{
			return new XPathDataNavigator(this);
		}
		
		string IXPathDataNavigable.GetAttribute(string name)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return null;

			return (string)this.xpathAttributes[name];
		}

		int IXPathDataNavigable.GetAttributeIndex(string name)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return -1;

			// Index positions follow the Hashtable's enumeration order. That order is consistent
			// across these lookups only while the table is not modified.
			int i=0;
			foreach(string s in this.xpathAttributes.Keys)
			{
				if(s==name)
					return i;
				i++;
			}

			return -1;
		}

		string IXPathDataNavigable.GetAttribute(int index)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return null;

			int i=0;
			foreach(string s in this.xpathAttributes.Keys)
			{
				if(i==index)
					return (string)this.xpathAttributes[s];
				i++;
			}

			return null;
		}

		string IXPathDataNavigable.GetAttributeName(int index)
		{
			if(!((IXPathDataNavigable)this).HasAttributes)
				return null;

			int i=0;
			foreach(string s in this.xpathAttributes.Keys)
			{
				if(i==index)
					return s;
				i++;
			}

			return null;
		}

		bool IXPathDataNavigable.HasAttributes
		{
			get
			{
				// Attributes are generated once, on the first query, and then reused by every
				// lookup in this region.
				if(this.xpathAttributes==null)
					this.GenerateAttributes();

				return this.xpathAttributes.Count>0;
			}
		}

		private void GenerateAttributes()
		{
			RenderDHTMLGrid renderer = (RenderDHTMLGrid)this.Grid.getRenderer(false);

			// Clear the XPathAttributes collection.
			this.xpathAttributes = new Hashtable();

			if(this.UseFixedHeaders)
			{
				this.xpathAttributes["UseFixedHeaders"] = this.UseFixedHeaders.ToString();

				if(this.ScrollLeft > 0)
					this.xpathAttributes["fixedScrollLeft"] = renderer.concat(new string[] { "left:", this.ScrollLeft.ToString(), "px;" });
			}

			if(this.TableLayout != TableLayout.AutoFit)
				this.xpathAttributes["TableLayout"] = ((int)this.TableLayout).ToString();
			
			if(	this.Grid.DocumentType == RenderDtdType.Xhtml10Transitional ||
				this.Grid.DocumentType == RenderDtdType.Xhtml11Strict )
				this.xpathAttributes["IsXhtml"] = "True";

			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this);
				
			foreach(PropertyDescriptor pd in pdc)
			{
				// The Hashtable is already assigned, so HasAttributes does not regenerate it here.
				// Attributes written above (for example TableLayout as an integer) take precedence
				// over the same-named property value.
				if(((IXPathDataNavigable)this).GetAttributeIndex(pd.Name) > -1)
					continue;			// We don't want duplicate attributes.
										// We specifically generate the TableLayout and IsXhtml attributes.

				bool innerProperty = false;

				PersistenceModeAttribute pma = pd.Attributes[typeof(PersistenceModeAttribute)] as PersistenceModeAttribute;
				if(pma != null)
					innerProperty = (pma.Mode == PersistenceMode.InnerProperty);

				// Inner properties such as styles are skipped. Only values that would be
				// serialized and can convert to a string become attributes, and empty strings are
				// dropped.
				if(!innerProperty && pd.ShouldSerializeValue(this) && pd.Converter.CanConvertTo(typeof(string)))
				{
					string strValue = pd.Converter.ConvertToInvariantString(pd.GetValue(this));
					if(!UltraWebGrid.IsNullOrEmpty(strValue))
						this.xpathAttributes[pd.Name] = strValue;
				}
			}
		}
		
		string IXPathDataNavigable.LocalName
		{
			get
			{
				return "UltraGridLayout";
			}
		}
		
		string IXPathDataNavigable.Value
		{
			get{ return null; }
		}

		XPathNodeType IXPathDataNavigable.GetType()
		{
			return XPathNodeType.Element;
		}

		bool IXPathDataNavigable.HasChildren
		{
			get{ return false; }
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling()
		{
			return this;
		}

		IXPathDataNavigable IXPathDataNavigable.GetNextSibling()
		{
			// The layout reports no children, so bands, or rows when there are no bands, are
			// exposed as its next sibling under the grid. Bands are preferred.
			if(this.Bands!=null && this.Bands.Count>0)
				return this.Bands;
			else if(this.Rows!=null && this.Rows.Count>0)
				return this.Rows;

			return null;
		}

		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling()
		{
			return null;
		}
		
		IXPathDataNavigable IXPathDataNavigable.GetParent()
		{
			return (IXPathDataNavigable)this.Grid;
		}

		IXPathDataNavigable IXPathDataNavigable.GetFirstChild()
		{
			return null;
		}

		#endregion IXPathDataNavigable Methods

		#region Style Methods
		
		/// <summary>
		/// Indicates how the cell title should be rendered. Default mode is NotSet which is treated as OnOverflow.
		/// </summary>
		[LocalizedCategory("LC_Appearance"),
			LocalizedDescription("LD_UltraGridLayout_P_CellTitleModeDefault"),DefaultValue(CellTitleMode.NotSet),
		NotifyParentProperty(true)]
		public virtual CellTitleMode CellTitleModeDefault
		{
			get
			{
				object o = this.ViewState["CellTitleModeDefault"];
				return (o == null) ? CellTitleMode.NotSet : (CellTitleMode)o;
			}
			set
			{
				this.ViewState["CellTitleModeDefault"] = value;
			}
		}

		// This property is used when rendering cells to decide if and how 
		// to render their titles.  The CellTitleMode property of any given cell might be
		// NotSet, in which case we want to use the DisplayLayout's CellTitleModeDefault
		// (also possibly NotSet). This resolved property determines what the title mode
		// would be after such resolution.
		internal virtual CellTitleMode CellTitleModeResolved 
		{
			get 
			{
				CellTitleMode cellTitleMode = this.CellTitleModeDefault;
				// NotSet at both cell and layout level resolves to OnOverflow.
				if (cellTitleMode == CellTitleMode.NotSet)
					cellTitleMode = CellTitleMode.OnOverflow;
				return cellTitleMode;
			}
		}

		/// <summary>
		/// Indicates how to render title for the header cells. Default mode is NotSet which is treated  as OnOverflow.
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		NotifyParentProperty(true),
		LocalizedDescription("LD_UltraGridLayout_P_HeaderTitleModeDefault"),DefaultValue(CellTitleMode.NotSet)]
		public virtual CellTitleMode HeaderTitleModeDefault
		{
			get
			{
				object o = this.ViewState["HeaderTitleModeDefault"];
				return (o == null) ? CellTitleMode.NotSet : (CellTitleMode)o;
			}
			set
			{
				this.ViewState["HeaderTitleModeDefault"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the whether the UltraWebGrid should emit optimized CSS class names in its dynamically generated CSS styles.
		/// </summary>
		/// <remarks>
		/// If True then the CSS styles emitted by UltraWebGrid will have short class names. An example of a CSS rule 
		/// generated with this property set to True: .igg1090543345_9 {...}. If False then the class names generated 
		/// will look something like this: .igg1090543345_Band_0_Header_1. Setting this property to false results in 
		/// losing some performance and setting it true to true improves performance and reduces rendering size.
		/// </remarks>
		/// <!-- CD Properties -->
        /// <snippetPath>ClientObjCoding_SampleCodeUltraWebGrid.htm</snippetPath>
        /// <example>
        /// To use the client-side API, first embed the following script block into the HTML source of the UltraWebGrid
        /// aspx page. This includes the client-side event handlers and any other client-side code.
        /// <code lang="JS">&lt;input type="checkbox" id="OptimizeCSSClassNamesOutput" name="OptimizeCSSClassNamesOutput" onclick="SubmitForm()" /&gt;
        /// </code>
        /// </example> 
        /// <example>
        /// Then, write a property procedure in your code-behind class to set the logical value of the <b>OptimizeCSSClassNamesOutput</b> property. This procedure
        /// might be called from the <b>ClientEvents.SubmitForm()</b> client event handler.  
        /// <code lang="C#">private void OptimizeCSSClassNamesAndStyleSheetOutput(bool optimizeCSSClassNamesOutput)
        ///{
        ///    UltraWebGrid1.DisplayLayout.OptimizeCSSClassNamesOutput = optimizeCSSClassNamesOutput;
        ///}
        /// </code>
        /// </example> 
		[LocalizedDescription("LD_UltraGridLayout_P_OptimizeCSSClassNamesOutput"),
		DefaultValue(DefaultableBoolean.Default),
		NotifyParentProperty(true),
		]
		public DefaultableBoolean OptimizeCSSClassNamesOutput
		{
			get
			{
				if (null != this.ViewState["OptimizeCSSClassNamesOutput"])
					return (DefaultableBoolean)this.ViewState["OptimizeCSSClassNamesOutput"];
				return DefaultableBoolean.Default;
			}
			set
			{
				// Default is stored by removing the key, so ViewState carries nothing and the
				// getter falls back to Default.
				if (value == DefaultableBoolean.Default)
					this.ViewState.Remove("OptimizeCSSClassNamesOutput");
				else
					this.ViewState["OptimizeCSSClassNamesOutput"] = value;
			}
		}
		
		/// <summary>
		/// Indicates whether the optimized css class names should be used when rendering the grid.
		/// </summary>
		[LocalizedDescription("LD_UltraGridLayout_P_OptimizeCSSClassNamesOutputResolved"),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),]
		public bool OptimizeCSSClassNamesOutputResolved
		{
			get
			{
				// Optimized class names are never used in design mode or for a drop-down combo.
				// Default falls back to OptSelectRow.
				if ( this.Grid.WebAgent.IsDesignMode || this.Grid.DropDownCombo )
					return false;

				switch (this.OptimizeCSSClassNamesOutput)
				{
					case DefaultableBoolean.True:
						return true;
					case DefaultableBoolean.False:
						return false;
					default:
						return this.OptSelectRow;
				}
			}
		}

		/// <summary>
		/// Gets or sets the whether the UltraWebGrid should emit alternating styling by default (in addition to the explicitly
		/// set <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow.CellClickAction"/> property).
		/// </summary>
		/// <remarks>
		/// If True then by default, every odd row will be styled using the <see cref="UltraGridLayout.RowAlternateStyleDefault"/>. The individual
		/// rows can take precedence by explicitly setting their <see cref="Infragistics.WebUI.UltraWebGrid.UltraGridRow.CellClickAction"/> property.
		/// If False, the grid rows will be displayed as if their CellClickAction is set to CellNavigation, where the normal Style
		/// will be the default for the rendering.
		/// </remarks>
		/// <!-- CD Properties -->
		[
		LocalizedDescription("LD_UltraGridLayout_P_RowAlternateStylingDefault"),
		DefaultValue(DefaultableBoolean.True),
		NotifyParentProperty(true),
		]
		public DefaultableBoolean RowAlternateStylingDefault
		{
			get
			{
				if (null != this.ViewState["RowAlternateStylingDefault"])
					return (DefaultableBoolean)this.ViewState["RowAlternateStylingDefault"];
				return DefaultableBoolean.True;
			}
			set
			{
				// True is the default and is stored by removal, mirroring the getter's fallback.
				if (value == DefaultableBoolean.True)
					this.ViewState.Remove("RowAlternateStylingDefault");
				else
					this.ViewState["RowAlternateStylingDefault"] = value;
			}
		}

		#endregion Style Methods

		#region IParticipateInAppStyling Interface Implementation

		void IParticipateInAppStyling.PreRegisterStyle( GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority, string key )
		{
			// Removes the style being replaced by reference. The loop breaks right after Remove
			// because the foreach cannot continue over a changed list.
			if ( null != oldStyle && null != preregStyles )
			{
				foreach ( object o in preregStyles )
				{
					GridItemStyle s = o as GridItemStyle;
					if ( s == oldStyle )
					{
						preregStyles.Remove( s );
						break;
					}
				}
			}

			// A null style only unregisters oldStyle.
			if ( null == style )
				return;

			style.Role = role;
			style.Priority = priority;
			style.Key = key;
			
			if ( null == preregStyles )
				preregStyles = new ArrayList();
			int i;
			// Walks past every entry whose priority is less than or equal to the new one, so equal
			// priorities keep their registration order. For example, with priorities 100, 175, 175
			// and 300, a new 175 is inserted at index 3, just before 300.
			for ( i = 0; i < preregStyles.Count && ( (GridItemStyle)preregStyles[ i ] ).Priority <= priority; i++ );
			preregStyles.Insert( i, style );
		}

		void IParticipateInAppStyling.PreRegisterStyle( GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority )
		{
			this.AppStylingParticipant.PreRegisterStyle( style, oldStyle, role, priority, null );
		}

		void IParticipateInAppStyling.PreRegisterStyle( GridItemStyle style, GridItemStyle oldStyle )
		{
			if ( null == style )
				return;

			// Keeps the style's current role and uses the default priority.
			this.AppStylingParticipant.PreRegisterStyle( style, oldStyle, style.Role, PRI_Default );
		}

		void IParticipateInAppStyling.InitializeStyles()
		{
			if(this.Grid.Client.IsFirefox || this.Grid.Client.IsNetscape ||this.Grid.Client.IsIEStandards)
			{
				StringBuilder sb = new StringBuilder(256);

				this.RowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.RowStyleDefault.CustomRules, "overflow:hidden;" });

				// When styles are merged, only the row default receives the overflow rule.
				if ( !this.MergeStyles )
				{
					this.FooterStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.FooterStyleDefault.CustomRules, "overflow:hidden;" });
					this.GroupByRowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.GroupByRowStyleDefault.CustomRules, "overflow:hidden;" });
					this.HeaderStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.HeaderStyleDefault.CustomRules, "overflow:hidden;" });
					this.RowAlternateStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.RowAlternateStyleDefault.CustomRules, "overflow:hidden;" });
					this.SelectedGroupByRowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.SelectedGroupByRowStyleDefault.CustomRules, "overflow:hidden;" });
					this.SelectedHeaderStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.SelectedHeaderStyleDefault.CustomRules, "overflow:hidden;" });
					this.SelectedRowStyleDefault.CustomRules =	GridRendererBase.concat(sb, new string[] { this.SelectedRowStyleDefault.CustomRules, "overflow:hidden;" });
				}
			}

			if (!this.Grid.IsDesign && !this.Grid.WebAgent.EnableAppStylingResolved)
			{
				// Add this CustomRule to default column headers, so that header captions don't
				// render in boldface.
				if (!HeaderStyleDefault.Font.Bold && !this.HeaderStyleDefault.IsEmpty(true) && this.HeaderStyleDefault.CustomRules.IndexOf("font-weight") == -1)
					this.HeaderStyleDefault.CustomRules = "font-weight:normal;" + this.HeaderStyleDefault.CustomRules;

				// Strips zero-width border rules added by an earlier pass before the ones below
				// are re-added. Without this, a change to GridLinesDefault would leave stale rules
				// behind.
				this.RowStyleDefault.CustomRules = this.CleanUpCustomRuleBorders(this.RowStyleDefault.CustomRules);

				if (this.GridLinesDefault == UltraGridLines.None)
				{
					if (this.RowStyleDefault.CustomRules.IndexOf("border-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-width:0px;";
				}
				else if (this.GridLinesDefault == UltraGridLines.Horizontal)
				{
					if (this.RowStyleDefault.CustomRules.IndexOf("border-left-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-left-width:0px;";
					if (this.RowStyleDefault.CustomRules.IndexOf("border-right-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-right-width:0px;";
				}
				else if (this.GridLinesDefault == UltraGridLines.Vertical)
				{
					if (this.RowStyleDefault.CustomRules.IndexOf("border-top-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-top-width:0px;";
					if (this.RowStyleDefault.CustomRules.IndexOf("border-bottom-width") == -1)
						this.RowStyleDefault.CustomRules = this.RowStyleDefault.CustomRules + "border-bottom-width:0px;";
				}
			}
			if(this.Grid.Client.IsIE)
			{
				if(grid.Client.IsIE10Plus)
				{
					StringBuilder sb = new StringBuilder(256);
					sb.Append( "\r\n\tTH.igUWG_IE10DisableBtn" );
					sb.Append("{");
					sb.Append("border: 1px solid #e7e7e7 !important; background: #EFEFEF none !important; color: #737173  !important;");
					sb.Append("}");

					// register extra CSS rues through WebAgent
					this.Grid.WebAgent.AddExtraCssBlock( sb.ToString() );

				}

				StringBuilder sbExtra = new StringBuilder(256);
				sbExtra.Append("\r\n\t@media print");
				sbExtra.Append("{");
				string sExtra = "#" + Name + "_main, #" + Name + "_div";
				sbExtra.Append(sExtra);

				sbExtra.Append("{");
				// IE6 and IE7 get only the overflow rule in print media. Other IE versions also
				// release fixed width and height.
				if(grid.Client.IsIE6 || grid.Client.IsIE7)
					sbExtra.Append("overflow: visible !important;");
				else
					sbExtra.Append("width:auto !important; height:auto !important; overflow: visible !important;");

				sbExtra.Append("}");
				sbExtra.Append("}");

				// register extra CSS rues through WebAgent
				this.Grid.WebAgent.AddExtraCssBlock( sbExtra.ToString() );

			}

			// This is registered before the flush below so that it is included in the same pass.
			if ( !HasRowExpAreaStyleModified )
				AppStylingParticipant.PreRegisterStyle( this.RowExpAreaStyleModified, null, GridStyleRole.ExpArea, 300);

			// Styles are registered in ascending priority order. The list is kept in design mode
			// or while exporting, so a later call registers the same styles again.
			if ( null != preregStyles && preregStyles.Count > 0 )
			{
				for ( int i = 0; i < preregStyles.Count; i++ )
					this.Grid.WebAgent.RegisterStyle( preregStyles[ i ] as GridItemStyle );
				if ( !this.AppStylingParticipant.WebAgent.IsDesignMode && !IsDocumentExporting )
				{
					preregStyles.Clear();
					preregStyles = null;
				}
			}

			// Resolve class name prefix for Item style
			string style = string.Empty;
			if (this.Grid.EnableAppStylingResolved)
				style = ".igtbl_" + this.AppStylingParticipant.WebAgent.StyleSetNameResolved + GridStyleRole.Item.ToString();
			else
			if (this.HasRowStyleDefault)
				style = "." + this.Grid.WebAgent.GetClassName(this.RowStyleDefault, false);

			// Accessing this getter always returns false in design mode or for a drop-down combo.
			if ( this.OptimizeCSSClassNamesOutputResolved )
				this.AppStylingParticipant.WebAgent.InitializeStyle( this.StopperStyle, string.Empty, 
					string.Empty, string.Format( "TBODY{0} TR TD.{1}, THEAD{0} TR TH.{1}, TFOOT{0} TR TH.{1}, .{1}", style, "{0}" ), PRI_High );

			// initialize the activation rendering styles
			if ( this.ActivationObject.AllowActivation ) 
			{
				this.AppStylingParticipant.WebAgent.RegisterStyle(this.ActivationObject.RenderStyleTB, GridStyleRole.ActiveBorderTopBottom);
				
				// Initialize the left and right active styles as well.
				this.AppStylingParticipant.WebAgent.RegisterStyle(this.ActivationObject.RenderStyleL, GridStyleRole.ActiveBorderLeft);
				this.AppStylingParticipant.WebAgent.RegisterStyle(this.ActivationObject.RenderStyleR, GridStyleRole.ActiveBorderRight);
			}

			this.AppStylingParticipant.WebAgent.InitializeStyleRole( this.GroupByBox.BoxStyle, 22 );
			
			this.AppStylingParticipant.WebAgent.InitializeStyleRole( this.AddNewBox.BoxStyle, 24 );
			
			// Loop over bands and call InitializeStyles on their AppStylingParticipant
			for ( int i = 0; i < this.Bands.Count; i++ )
				Bands[i].AppStylingParticipant.InitializeStyles();


			// Row styles are flushed after the bands initialize their own styles. This list is
			// kept only in design mode.
			if ( null != preregRowStyles && preregRowStyles.Count > 0 )
			{
				for ( int i = 0; i < preregRowStyles.Count; i++ )
					this.Grid.WebAgent.RegisterStyle( preregRowStyles[ i ] as GridItemStyle );

				if ( !this.AppStylingParticipant.WebAgent.IsDesignMode )
				{
					preregRowStyles.Clear();
					preregRowStyles = null;
				}
			}
		}


		/// <summary>
		/// Removes only the exact zero-width forms this class appends. Any other border
		/// declarations are left untouched.
		/// </summary>
		private string CleanUpCustomRuleBorders(string customRules)
		{
			string newRules = customRules;

			newRules = newRules.Replace("border-width:0px;", string.Empty);
			newRules = newRules.Replace("border-left-width:0px;", string.Empty);
			newRules = newRules.Replace("border-right-width:0px;", string.Empty);
			newRules = newRules.Replace("border-top-width:0px;", string.Empty);
			newRules = newRules.Replace("border-bottom-width:0px;", string.Empty);
			return newRules;
		}

		string IParticipateInAppStyling.GetObjectRoleClassName( GridStyleRole role )
		{
			return AppStylingParticipant.GetObjectRoleClassName( role, true );
		}

		#endregion IParticipateInAppStyling Interface Implementation

		#endregion Methods
	}
}
