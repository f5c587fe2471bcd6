/*
 * Holds, for one grid, the handler names (plain strings) to call in the browser on events such as
 * cell edits, row changes, filtering, mouse and key input, and clipboard work. Each event is a
 * string property that reads and writes one ViewState entry under a fixed key, and each getter
 * turns a missing entry into an empty string. Every property carries the same six attributes: a
 * localized description key, a default of empty, the shared editor type, parent notification, a
 * design-view flag and the comma-separated argument names the handler receives. CopyFrom pulls
 * every handler from another instance through the setters, and ToString returns an empty string.
 */
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Design;

	/// <summary>
	/// Themeable(false) keeps themes and skins from setting these handler names, so they can only
	/// come from the page markup or from code.
	/// </summary>
	[ System.Web.UI.Themeable( false ) ]
	public class ClientSideEvents : WebComponentBase
	{
		#region Constructor

		/// <summary>
		/// Every value lives in ViewState, so a new instance starts with every property returning
		/// an empty string and needs no setup here.
		/// </summary>
		public ClientSideEvents()
		{
			
		}

		#endregion //Constructor

		#region Properties

		#region AfterXmlHttpResponseProcessed 
		
		/// <summary>
		/// Assembly-qualified type name for the design-time editor used by every event property in
		/// this class. The editor type is resolved by this string, so it must match the design
		/// assembly's name, version and public key token exactly, or the property grid falls back
		/// to a plain text box.
		/// </summary>
		const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// The description is looked up under a key spelled HttpXml, while the property and its
		/// view-state key spell XmlHttp. Each string is matched as written, so changing one of them
		/// does not change the others.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterHttpXmlResponseProcessed")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName" )]
		[SwitchToDesignView( true )]
		public string AfterXmlHttpResponseProcessed
		{
			get
			{
				// ViewState holds null until a value has been assigned, so the getter maps "never
				// set" to string.Empty. That matches the DefaultValue("") attribute, which lets
				// the designer leave the property out of the markup.
				object oVar = ViewState["AfterXmlHttpResponseProcessed"];
				// Only a null entry falls through to the empty-string return. A stored empty
				// string is returned as it is, and callers cannot tell it apart from an unset
				// value.
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				// Assigning null stores null in ViewState, and the getter then reads back
				// string.Empty, so null and "" both mean that no handler is wired.
				ViewState["AfterXmlHttpResponseProcessed"] = value;			
			}
		}
		#endregion //AfterXmlHttpResponseProcessed
        


		#region BeforeXmlHttpRequest
		/// <summary>
		/// The argument list is written "gridName,type" with no space after the comma, unlike most
		/// entries in this class. The attribute receives the string exactly as given, spacing
		/// included.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeXmlHttpRequest")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName,type" )]
		[SwitchToDesignView( true )]
		public string BeforeXmlHttpRequest
		{
			get
			{
				// Here the key equals the property name. Setting this property to "onReq" and then
				// reading it returns "onReq" from the same entry.
				object oVar = ViewState["BeforeXmlHttpRequest"];
				// The cast to string would throw InvalidCastException only if other code put a
				// non-string under this key. The setter below stores only strings or null.
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeXmlHttpRequest"] = value;			
			}
		}
		#endregion //BeforeXmlHttpRequest
        


		#region BeforeFilterDroppedDown 
		/// <summary>
		/// The handler gets two arguments, the grid name and oFilterDropDown, the same list that
		/// AfterFilterDroppedDown declares, so one script signature fits both events.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterDroppedDown")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, oFilterDropDown" )]
		[SwitchToDesignView( true ) ]
		public string BeforeFilterDroppedDown
		{
			get
			{
				// The key is the property name itself, so code that reads ViewState directly can
				// use "BeforeFilterDroppedDown" unchanged.
				object oVar = ViewState["BeforeFilterDroppedDown"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				// A write replaces whatever name was stored before. Only one handler name is kept
				// per event, so assigning a second name drops the first.
				ViewState["BeforeFilterDroppedDown"] = value;			
			}
		}
		#endregion //BeforeFilterDroppedDown 



		#region AfterFilterDroppedDown
		
		/// <summary>
		/// The attributes match BeforeFilterDroppedDown except for the description key, so the two
		/// properties differ at design time only in their description text.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterFilterDroppedDown")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, oFilterDropDown" )]
		[SwitchToDesignView( true )]
		public string AfterFilterDroppedDown
		{
			// Same pattern as the getters above: an absent key yields string.Empty, and anything
			// else is cast to string and returned.
			get
			{
				object oVar = ViewState["AfterFilterDroppedDown"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
					
				
			}
			set
			{
				// The key matches the property name, so this setter and the getter above always
				// touch the same entry.
				ViewState["AfterFilterDroppedDown"] = value;			
			}
		}
		#endregion //AfterFilterDroppedDown




		#region BeforeFilterPopulated
		
		/// <summary>
		/// Five arguments are declared here, more than any other property in this class. The
		/// spacing after the commas is mixed, and the string is passed to the attribute unchanged.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterPopulated")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName,oColumnFilter,oColumn, workingFilterList, lastKnownFilterList" )]
		[SwitchToDesignView( true )]
		public string BeforeFilterPopulated
		{
			get
			{
				// Reading never creates the entry. The key stays absent until the setter runs, so
				// repeated reads of an unset property keep returning string.Empty.
				object oVar = ViewState["BeforeFilterPopulated"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeFilterPopulated"] = value;			
			}
		}
		#endregion //BeforeFilterPopulated



		#region AfterFilterPopulated
		
		/// <summary>
		/// Three arguments are declared. The list name here is workingList, while
		/// BeforeFilterPopulated names its list workingFilterList; each attribute string is used as
		/// written.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterFilterPopulated")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, oColumn, workingList" )]
		[SwitchToDesignView( true ) ]
		public string AfterFilterPopulated
		{
			get
			{
				// The key is the property name, so for example assigning "afterPop" stores it
				// under "AfterFilterPopulated" and this getter returns "afterPop".
				object oVar = ViewState["AfterFilterPopulated"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterFilterPopulated"] = value;			
			}
		}
		#endregion //AfterFilterPopulated



		#region BeforeFilterClosed
		
		/// <summary>
		/// BeforeFilterClosed and AfterFilterClosed declare the same two arguments, gridName and
		/// oColumn, so one handler signature serves both sides of the close.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeFilterClosed")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, oColumn" )]
		[SwitchToDesignView( true ) ]
		public string BeforeFilterClosed
		{
			get
			{
				// When the key is absent this getter returns string.Empty, which equals the
				// DefaultValue above, so the designer treats an unset property as holding its
				// default.
				object oVar = ViewState["BeforeFilterClosed"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeFilterClosed"] = value;			
			}
		}
		#endregion //BeforeFilterClosed



		#region AfterFilterClosed
		
		/// <summary>
		/// The attributes are the same as BeforeFilterClosed apart from the description key.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterFilterClosed")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, oColumn" )]
		[SwitchToDesignView( true ) ]
		public string AfterFilterClosed
		{
			get
			{
				// The key is the property name, with no suffix to strip, unlike the properties
				// that end in Handler further down.
				object oVar = ViewState["AfterFilterClosed"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterFilterClosed"] = value;			
			}
		}
		#endregion //AfterFilterClosed




		#region AfterRowFilterApplied
		
		/// <summary>
		/// The after and before row-filter events both declare gridName and oColumn as their
		/// arguments.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowFilterApplied")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, oColumn" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowFilterApplied
		{
			get
			{
				// An unset key gives string.Empty. Setting null through the setter gives the same
				// result, because null is stored and then read back as absent.
				object oVar = ViewState["AfterRowFilterApplied"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowFilterApplied"] = value;			
			}
		}
		#endregion //AfterRowFilterApplied




		#region BeforeRowFilterApplied
		
		/// <summary>
		/// This property has the same attribute set as AfterRowFilterApplied except for its
		/// description key.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowFilterApplied")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, oColumn" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowFilterApplied
		{
			get
			{
				// Because the key is the property name, code that reaches ViewState directly with
				// "BeforeRowFilterApplied" sees the same value as this getter.
				object oVar = ViewState["BeforeRowFilterApplied"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowFilterApplied"] = value;			
			}
		}
		#endregion //BeforeRowFilterApplied


		#region AfterRowUpdateHandler
        
		/// <summary>
		/// The description key keeps the Handler suffix while the view-state key drops it. The two
		/// names are independent strings, and only the view-state key decides where the value is
		/// stored.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowUpdateHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowUpdateHandler
		{
			get
			{
				// The view-state key drops the "Handler" suffix, so "AfterRowUpdate" is the stored
				// name. Other code that reaches ViewState directly must use this key, not the
				// property name.
				object oVar = ViewState["AfterRowUpdate"];
				// Same null-to-empty mapping as the other getters, applied to the shortened key.
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				// The setter writes the shortened key "AfterRowUpdate", the same one the getter
				// reads, so the pair stays in step.
				ViewState["AfterRowUpdate"] = value;			
			}
		}
		#endregion //AfterRowUpdateHandler
        


		#region BeforeRowUpdateHandler
		/// <summary>
		/// The handler receives gridName and rowId, the same arguments as AfterRowUpdateHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowUpdateHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowUpdateHandler
		{
			get
			{
				// Stored under "BeforeRowUpdate", not the property name. Renaming the key would
				// make values saved under the old key unreadable after a postback.
				object oVar = ViewState["BeforeRowUpdate"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				// Writes the shortened key that the getter above reads. Assigning "checkRow"
				// stores "checkRow" under "BeforeRowUpdate", and the next read returns it.
				ViewState["BeforeRowUpdate"] = value;			
			}
		}
		#endregion //BeforeRowUpdateHandler
        
    
		#region XmlHTTPResponseHandler

		/// <summary>
		/// Three arguments are declared: gridName, rowId and gridResponse. The blank line before
		/// the property declaration does not detach the attributes; they still apply to the
		/// property.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_XmlHTTPResponse")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId, gridResponse" )]
		[SwitchToDesignView( true ) ]

		public string XmlHTTPResponseHandler
		{
			get
			{
				// Stored under "XmlHTTPResponse", while the description resource is named
				// "LD_ClientSideEvents_P_XmlHTTPResponse". The key and the property name differ,
				// so keep the key as it is.
				object oVar = ViewState["XmlHTTPResponse"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["XmlHTTPResponse"] = value;			
			}
		}

		#endregion //XmlHTTPResponseHandler
        
    
		#region AfterCellUpdateHandler
        
		/// <summary>
		/// The view-state key is the property name without its Handler suffix. This is also the
		/// first property that CopyFrom reads from the source.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterCellUpdateHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string AfterCellUpdateHandler
		{
			get
			{
				// For example, after AfterCellUpdateHandler = "cellDone" this reads "cellDone"
				// back from the "AfterCellUpdate" entry.
				object oVar = ViewState["AfterCellUpdate"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterCellUpdate"] = value;			
			}
            
		}
		#endregion //AfterCellUpdateHandler
        


		#region AfterColumnMoveHandler
		/// <summary>
		/// The description key here has no Handler suffix, so it matches the view-state key
		/// "AfterColumnMove" rather than the property name.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterColumnMove")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId" )]
		[SwitchToDesignView( true ) ]
		public string AfterColumnMoveHandler
		{
			get
			{
				// The key drops the Handler suffix of the property name, as it does for the other
				// Handler properties.
				object oVar = ViewState["AfterColumnMove"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterColumnMove"] = value;			
			}
		}
		#endregion //AfterColumnMoveHandler
        



		#region  AfterColumnSizeChangeHandler
		/// <summary>
		/// Three arguments, gridName, columnId and width, the same list that
		/// BeforeColumnSizeChangeHandler declares.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterColumnSizeChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId, width" )]
		[SwitchToDesignView( true ) ]
		public string AfterColumnSizeChangeHandler
		{
			get
			{
				object oVar = ViewState["AfterColumnSizeChange"];
				if(oVar != null)
					return (string)oVar;
					// This return is indented one level deeper than the others, but it is not part
					// of the if above. It runs whenever oVar is null, just as in the other
					// getters.
					return string.Empty;
			}
			set
			{
				ViewState["AfterColumnSizeChange"] = value;			
			}
		}
		#endregion //AfterColumnSizeChange
		        

		#region  AfterEnterEditModeHandler
		/// <summary>
		/// Entering and exiting edit mode both pass gridName and cellId. BeforeExitEditModeHandler
		/// alone adds newValue.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterEnterEditModeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string AfterEnterEditModeHandler
		{
			get
			{
				// The key is "AfterEnterEditMode". Code that reads ViewState directly must use
				// this shortened form, not the property name.
				object oVar = ViewState["AfterEnterEditMode"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterEnterEditMode"] = value;			
			}
		}
		#endregion //AfterEnterEdit
		       
		#region  AfterExitEditModeHandler 
		/// <summary>
		/// The attributes are the same as AfterEnterEditModeHandler apart from the description key.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterExitEditModeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string AfterExitEditModeHandler
		{
			get
			{
				// Same mapping as the other getters: an absent "AfterExitEditMode" entry reads as
				// string.Empty.
				object oVar = ViewState["AfterExitEditMode"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterExitEditMode"] = value;			
			}
		}
		#endregion //AfterExitEdit
		

		#region AfterRowActivateHandler
		/// <summary>
		/// The handler gets gridName and rowId. BeforeRowActivateHandler declares the same pair.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowActivateHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowActivateHandler
		{
			get
			{
				// The key is the property name less "Handler", so the stored name is
				// "AfterRowActivate".
				object oVar = ViewState["AfterRowActivate"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowActivate"] = value;			
			}
		}
		#endregion //AfterRowActivate
		        


		#region  AfterRowCollapsedHandler
		/// <summary>
		/// The row collapse and expand events, before and after, all declare just gridName and
		/// rowId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowCollapsedHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowCollapsedHandler
		{
			get
			{
				// For example, AfterRowCollapsedHandler = "collapsed" stores "collapsed" under
				// "AfterRowCollapsed", and this getter returns it.
				object oVar = ViewState["AfterRowCollapsed"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowCollapsed"] = value;			
			}
		}
		#endregion //AfterRowCollapsed
		                

		#region  AfterRowDeletedHandler
		/// <summary>
		/// The handler receives gridName and rowId. The view-state key below is "AfterRowDeleted".
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowDeletedHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowDeletedHandler
		{
			get
			{
				// A missing entry reads as string.Empty. That equals the DefaultValue above, so
				// the designer leaves an unset property out of the markup.
				object oVar = ViewState["AfterRowDeleted"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowDeleted"] = value;			
			}
		}
		#endregion //AfterRowDeleted
		           


		#region  AfterRowTemplateCloseHandler
		/// <summary>
		/// The description key has no Handler suffix. Three arguments are declared, the last being
		/// bSaveChanges, as in BeforeRowTemplateCloseHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateClose")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId, bSaveChanges" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowTemplateCloseHandler
		{
			get
			{
				// The key "AfterRowTemplateClose" drops the Handler suffix of the property name.
				object oVar = ViewState["AfterRowTemplateClose"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowTemplateClose"] = value;			
			}
		}
		#endregion //AfterRowTemplateClose
		                

		#region  AfterRowTemplateOpenHandler
		/// <summary>
		/// The description key omits Handler. Only two arguments are declared here, while
		/// BeforeRowTemplateOpenHandler adds templateId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowTemplateOpen")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowTemplateOpenHandler
		{
			get
			{
				// Same null-to-empty mapping, using the key "AfterRowTemplateOpen".
				object oVar = ViewState["AfterRowTemplateOpen"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowTemplateOpen"] = value;			
			}
		}
		#endregion //AfterRowTemplateOpen


		#region  AfterRowExpandedHandler
		/// <summary>
		/// Same two arguments as AfterRowCollapsedHandler, gridName and rowId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowExpandedHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowExpandedHandler
		{
			get
			{
				// The key is "AfterRowExpanded". A stored null and a missing key both read back as
				// string.Empty.
				object oVar = ViewState["AfterRowExpanded"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowExpanded"] = value;			
			}
		}
		#endregion //AfterRowExpanded
		        


		#region AfterRowInsertHandler
		/// <summary>
		/// Three arguments: gridName, rowId and index. BeforeRowInsertHandler adds parentRowId, for
		/// four in all.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowInsertHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId, index" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowInsertHandler
		{
			get
			{
				// For example, AfterRowInsertHandler = "rowAdded" stores the string under
				// "AfterRowInsert". Assigning null afterwards makes the property read "" again.
				object oVar = ViewState["AfterRowInsert"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowInsert"] = value;			
			}
		}
		#endregion //AfterRowInsert
		        

		#region AfterRowSizeChangeHandler 
		/// <summary>
		/// Three arguments, ending with height. BeforeRowSizeChangeHandler declares only gridName
		/// and rowId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterRowSizeChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId, height" )]
		[SwitchToDesignView( true ) ]
		public string AfterRowSizeChangeHandler
		{
			get
			{
				// The key drops the Handler suffix: "AfterRowSizeChange".
				object oVar = ViewState["AfterRowSizeChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterRowSizeChange"] = value;			
			}
		}
		#endregion //AfterRowSizeChange
		        


		#region AfterSelectChangeHandler
		/// <summary>
		/// This handler and BeforeSelectChangeHandler take a generic id rather than a rowId or
		/// cellId, so the same script signature fits both.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterSelectChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, id" )]
		[SwitchToDesignView( true ) ]
		public string AfterSelectChangeHandler
		{
			get
			{
				// The key is "AfterSelectChange". The getter reads it and never writes it.
				object oVar = ViewState["AfterSelectChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterSelectChange"] = value;			
			}
		}
		#endregion //AfterSelectChange
		        

		#region AfterSortColumnHandler
		/// <summary>
		/// The handler receives gridName and columnId. Its view-state key, "AfterSortColumn", is
		/// spelled differently from the one BeforeSortColumnHandler uses.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_AfterSortColumnHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId" )]
		[SwitchToDesignView( true ) ]
		public string AfterSortColumnHandler
		{
			get
			{
				// Returns string.Empty until the setter has stored a non-null name under
				// "AfterSortColumn".
				object oVar = ViewState["AfterSortColumn"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["AfterSortColumn"] = value;			
			}
		}
		#endregion //AfterSortColumn
		        


		#region BeforeCellChangeHandler
		/// <summary>
		/// BeforeCellChangeHandler and CellChangeHandler both declare gridName and cellId, but they
		/// keep separate entries, "BeforeCellChange" and "CellChange".
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeCellChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeCellChangeHandler
		{
			get
			{
				// The key is the property name less Handler. An unset entry reads as string.Empty.
				object oVar = ViewState["BeforeCellChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeCellChange"] = value;			
			}
            
		}
		#endregion //BeforeCellChangeHandler
        

		#region BeforeCellUpdateHandler
        
		/// <summary>
		/// Three arguments: gridName, cellId and value. Here value is a name in the argument
		/// string, not the C# setter keyword.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeCellUpdateHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId, value" )]
		[SwitchToDesignView( true ) ]
		public string BeforeCellUpdateHandler
		{
			get
			{
				// For example, BeforeCellUpdateHandler = "validate" stores the string under
				// "BeforeCellUpdate", and this getter then returns "validate".
				object oVar = ViewState["BeforeCellUpdate"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeCellUpdate"] = value;			
			}
		}
		#endregion //BeforeCellUpdateHandler
        


		#region BeforeColumnMoveHandler
		/// <summary>
		/// The description key omits Handler, matching the view-state key "BeforeColumnMove" rather
		/// than the property name.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnMove")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeColumnMoveHandler
		{
			get
			{
				// Same pattern: a missing "BeforeColumnMove" entry gives string.Empty.
				object oVar = ViewState["BeforeColumnMove"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeColumnMove"] = value;			
			}
		}
		#endregion //BeforeColumnMoveHandler
		        

		#region  BeforeColumnSizeChangeHandler
		/// <summary>
		/// Declares the same gridName, columnId and width list as AfterColumnSizeChangeHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeColumnSizeChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId, width" )]
		[SwitchToDesignView( true ) ]
		public string BeforeColumnSizeChangeHandler
		{
			get
			{
				// The key "BeforeColumnSizeChange" is written the same way by the setter below, so
				// reads and writes match.
				object oVar = ViewState["BeforeColumnSizeChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeColumnSizeChange"] = value;			
			}
		}
		#endregion //BeforeColumnSizeChange
		        


		#region BeforeEnterEditModeHandler
		/// <summary>
		/// Only gridName and cellId are declared, the same as AfterEnterEditModeHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeEnterEditModeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeEnterEditModeHandler
		{
			get
			{
				// The key is "BeforeEnterEditMode". An unset entry reads as string.Empty.
				object oVar = ViewState["BeforeEnterEditMode"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeEnterEditMode"] = value;			
			}
		}
		#endregion //BeforeEnterEditMode
		        

		#region BeforeExitEditModeHandler 		
		/// <summary>
		/// Of the four edit-mode events, only this one adds a third argument, newValue.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeExitEditModeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId, newValue" )]
		[SwitchToDesignView( true ) ]
		public string BeforeExitEditModeHandler
		{
			get
			{
				// The key drops the suffix: "BeforeExitEditMode".
				object oVar = ViewState["BeforeExitEditMode"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeExitEditMode"] = value;			
			}
		}
		#endregion //BeforeExitEditMode
		 

		#region BeforeRowActivateHandler
		/// <summary>
		/// Declares gridName and rowId, like AfterRowActivateHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowActivateHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowActivateHandler
		{
			get
			{
				// The key is "BeforeRowActivate". A null stored by the setter reads back as
				// string.Empty.
				object oVar = ViewState["BeforeRowActivate"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowActivate"] = value;			
			}
		}
		#endregion //BeforeRowActivate
		        

		#region  BeforeRowDeactivateHandler
		/// <summary>
		/// There is no after-counterpart for row deactivation among these properties, so this
		/// property is the only one that writes the "BeforeRowDeactivate" key.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowDeactivateHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowDeactivateHandler
		{
			get
			{
				// Same null-to-empty mapping, using the key "BeforeRowDeactivate".
				object oVar = ViewState["BeforeRowDeactivate"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowDeactivate"] = value;			
			}
		}
		#endregion //BeforeRowDeactivateHandler
		

		#region BeforeRowCollapsedHandler
		/// <summary>
		/// Declares gridName and rowId, like the other row collapse and expand events.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowCollapsedHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowCollapsedHandler
		{
			get
			{
				// The key is "BeforeRowCollapsed". Reading does not create it.
				object oVar = ViewState["BeforeRowCollapsed"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowCollapsed"] = value;			
			}
		}
		#endregion //BeforeRowCollapsed
		       

		#region BeforeRowDeletedHandler
		/// <summary>
		/// Declares gridName and rowId, the same arguments as AfterRowDeletedHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowDeletedHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowDeletedHandler
		{
			get
			{
				// For example, BeforeRowDeletedHandler = "confirmDelete" stores that string under
				// "BeforeRowDeleted", and this getter returns it.
				object oVar = ViewState["BeforeRowDeleted"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowDeleted"] = value;			
			}
		}
		#endregion //BeforeRowDeleted
		        

		#region BeforeRowTemplateCloseHandler
		/// <summary>
		/// The description key has no Handler suffix. The arguments end with bSaveChanges, as in
		/// AfterRowTemplateCloseHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateClose")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId, bSaveChanges" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowTemplateCloseHandler
		{
			get
			{
				// The key is "BeforeRowTemplateClose", the property name less Handler.
				object oVar = ViewState["BeforeRowTemplateClose"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowTemplateClose"] = value;			
			}
		}
		#endregion //BeforeRowTemplateClose
		        

		#region BeforeRowTemplateOpenHandler
		/// <summary>
		/// Three arguments. templateId appears only here, not in AfterRowTemplateOpenHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowTemplateOpen")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId, templateId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowTemplateOpenHandler
		{
			get
			{
				// A missing "BeforeRowTemplateOpen" entry reads as string.Empty.
				object oVar = ViewState["BeforeRowTemplateOpen"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowTemplateOpen"] = value;			
			}
		}
		#endregion //BeforeRowTemplateOpen
		        

		#region BeforeRowExpandedHandler
		/// <summary>
		/// Declares gridName and rowId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowExpandedHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowExpandedHandler
		{
			get
			{
				// The key is "BeforeRowExpanded". Only this property's setter writes it.
				object oVar = ViewState["BeforeRowExpanded"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowExpanded"] = value;			
			}
		}
		#endregion //BeforeRowExpanded
		        


		#region  BeforeRowInsertHandler
		/// <summary>
		/// Four arguments, with parentRowId coming before rowId and index.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowInsertHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, parentRowId, rowId, index" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowInsertHandler
		{
			get
			{
				// For example, after BeforeRowInsertHandler = "beforeAdd" this returns "beforeAdd"
				// from the "BeforeRowInsert" entry.
				object oVar = ViewState["BeforeRowInsert"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowInsert"] = value;			
			}
		}
		#endregion //BeforeRowInsert
		       


		#region  BeforeRowSizeChangeHandler
		/// <summary>
		/// Declares gridName and rowId only, with no height argument, unlike
		/// AfterRowSizeChangeHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeRowSizeChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeRowSizeChangeHandler
		{
			get
			{
				// The key is "BeforeRowSizeChange". An unset entry reads as string.Empty.
				object oVar = ViewState["BeforeRowSizeChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeRowSizeChange"] = value;			
			}
		}
		#endregion //BeforeRowSizeChange
		

		#region  BeforeSelectChangeHandler
		/// <summary>
		/// Declares gridName and a generic id, like AfterSelectChangeHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, id" )]
		[SwitchToDesignView( true ) ]
		public string BeforeSelectChangeHandler
		{
			get
			{
				// The key is "BeforeSelectChange". A stored null and a missing key read the same.
				object oVar = ViewState["BeforeSelectChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["BeforeSelectChange"] = value;			
			}
		}
		#endregion //BeforeSelectChange
		          

		#region  BeforeSortColumnHandler
		/// <summary>
		/// Declares gridName and columnId, the same arguments as AfterSortColumnHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_BeforeSortColumnHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId" )]
		[SwitchToDesignView( true ) ]
		public string BeforeSortColumnHandler
		{
			get
			{
				// The view-state key here is "eforeSortColumn", not the property name, so anything
				// reading or writing this value by key must use that exact string or it will see
				// nothing.
				object oVar = ViewState["eforeSortColumn"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				// The setter writes the same key string the getter reads, so a value set through
				// this property is always read back through it.
				ViewState["eforeSortColumn"] = value;			
			}
		}
		#endregion //BeforeSortColumnHandler

		#region  ClickCellButtonHandler 
		/// <summary>
		/// Declares gridName and cellId. The view-state key drops the Handler suffix, giving
		/// "ClickCellButton".
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ClickCellButtonHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string ClickCellButtonHandler
		{
			get
			{
				// For example, ClickCellButtonHandler = "onButton" stores "onButton" under
				// "ClickCellButton", and this getter returns it.
				object oVar = ViewState["ClickCellButton"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["ClickCellButton"] = value;			
			}
		}
		#endregion //ClickCellButton
		        

		#region CellChangeHandler
		/// <summary>
		/// Shares the gridName and cellId list with BeforeCellChangeHandler, but stores its value
		/// under its own key, "CellChange".
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_CellChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string CellChangeHandler
		{
			get
			{
				// An absent "CellChange" entry gives string.Empty.
				object oVar = ViewState["CellChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["CellChange"] = value;			
			}
		}
		#endregion //CellChange
		

		#region CellClickHandler
		/// <summary>
		/// Three arguments; the last one, button, also appears in the header-click, mouse-down,
		/// mouse-up and row-selector-click lists.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_CellClickHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId, button" )]
		[SwitchToDesignView( true ) ]
		public string CellClickHandler
		{
			get
			{
				// The key is "CellClick", the property name less Handler.
				object oVar = ViewState["CellClick"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["CellClick"] = value;			
			}
		}
		#endregion //CellClick
		        


		#region ColumnDragHandler
		/// <summary>
		/// Three arguments, ending with insertBeforeColumnId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ColumnDragHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId, insertBeforeColumnId" )]
		[SwitchToDesignView( true ) ]
		public string ColumnDragHandler
		{
			get
			{
				// The key is "ColumnDrag". Reading never writes to ViewState.
				object oVar = ViewState["ColumnDrag"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["ColumnDrag"] = value;			
			}
		}
		#endregion //ColumnDrag
		        

		#region ColumnHeaderClickHandler
		/// <summary>
		/// Declares gridName, columnId and button.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ColumnHeaderClickHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, columnId, button" )]
		[SwitchToDesignView( true ) ]
		public string ColumnHeaderClickHandler
		{
			get
			{
				// The key is "ColumnHeaderClick". An unset entry reads as string.Empty.
				object oVar = ViewState["ColumnHeaderClick"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["ColumnHeaderClick"] = value;			
			}
		}
		#endregion //ColumnHeaderClick
		        

		#region DblClickHandler
		/// <summary>
		/// Declares only gridName and cellId, with no button argument, unlike CellClickHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_DblClickHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId" )]
		[SwitchToDesignView( true ) ]
		public string DblClickHandler
		{
			get
			{
				// The key is "DblClick". A stored null reads back as string.Empty.
				object oVar = ViewState["DblClick"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["DblClick"] = value;			
			}
		}
		#endregion //DblClick
		        

		#region EditKeyDownHandler
		/// <summary>
		/// The four key events, EditKeyDown, EditKeyUp, KeyDown and KeyUp, all declare gridName,
		/// cellId and key, but each keeps its own view-state entry.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_EditKeyDownHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId, key" )]
		[SwitchToDesignView( true ) ]
		public string EditKeyDownHandler
		{
			get
			{
				// The key is "EditKeyDown", which is separate from the "KeyDown" entry that
				// KeyDownHandler uses.
				object oVar = ViewState["EditKeyDown"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["EditKeyDown"] = value;			
			}
		}
		#endregion //EditKeyDown
		        
		#region EditKeyUpHandler
		/// <summary>
		/// Same three arguments as EditKeyDownHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_EditKeyUpHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId, key" )]
		[SwitchToDesignView( true ) ]
		public string EditKeyUpHandler
		{
			get
			{
				// The key is "EditKeyUp". Same null-to-empty mapping as the other getters.
				object oVar = ViewState["EditKeyUp"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["EditKeyUp"] = value;			
			}
		}
		#endregion //EditKeyUp
		      

		#region GridCornerImageClickHandler
		/// <summary>
		/// Declares only gridName, like InitializeLayoutHandler and AfterXmlHttpResponseProcessed.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_GridCornerImageClickHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName" )]
		[SwitchToDesignView( true ) ]
		public string GridCornerImageClickHandler
		{
			get
			{
				// The key is "GridCornerImageClick". CopyFrom copies this property just before the
				// group that starts with CellChangeHandler.
				object oVar = ViewState["GridCornerImageClick"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["GridCornerImageClick"] = value;			
			}
		}
		#endregion //GridCornerImageClick
		        
		#region InitializeLayoutHandler
		/// <summary>
		/// Declares gridName as its only argument.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_InitializeLayoutHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName" )]
		[SwitchToDesignView( true ) ]
		public string InitializeLayoutHandler
		{
			get
			{
				// The key is "InitializeLayout". An unset entry reads as string.Empty.
				object oVar = ViewState["InitializeLayout"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["InitializeLayout"] = value;			
			}
		}

		#endregion //InitializeLayout

		#region InitializeRowHandler
		/// <summary>
		/// Declares gridName and rowId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_InitializeRowHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId" )]
		[SwitchToDesignView( true ) ]
		public string InitializeRowHandler
		{
			get
			{
				// For example, InitializeRowHandler = "initRow" stores the string under
				// "InitializeRow", and this getter returns "initRow".
				object oVar = ViewState["InitializeRow"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["InitializeRow"] = value;			
			}
		}
		#endregion //InitializeRow
		        

		#region KeyDownHandler
		/// <summary>
		/// Same argument list as EditKeyDownHandler, with its own key, "KeyDown".
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_KeyDownHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId, key" )]
		[SwitchToDesignView( true ) ]
		public string KeyDownHandler
		{
			get
			{
				// Only this property's setter writes the key "KeyDown".
				object oVar = ViewState["KeyDown"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["KeyDown"] = value;			
			}
		}
		#endregion //KeyDown
		        

		#region KeyUpHandler
		/// <summary>
		/// Declares gridName, cellId and key.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_KeyUpHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, cellId, key" )]
		[SwitchToDesignView( true ) ]
		public string KeyUpHandler
		{
			get
			{
				// The key is "KeyUp". An unset entry reads as string.Empty.
				object oVar = ViewState["KeyUp"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["KeyUp"] = value;			
			}
		}
		#endregion //KeyUp
		        
		#region MouseDownHandler
		/// <summary>
		/// Declares gridName, id and button. Over and out use objectType in place of button.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseDownHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, id, button" )]
		[SwitchToDesignView( true ) ]
		public string MouseDownHandler
		{
			get
			{
				// The key is "MouseDown". A stored null reads back as string.Empty.
				object oVar = ViewState["MouseDown"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["MouseDown"] = value;			
			}
		}
		#endregion //MouseDown
		        

		#region MouseOverHandler
		/// <summary>
		/// Declares gridName, id and objectType, the same list as MouseOutHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseOverHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, id, objectType" )]
		[SwitchToDesignView( true ) ]
		public string MouseOverHandler
		{
			get
			{
				// The key is "MouseOver", the property name less Handler.
				object oVar = ViewState["MouseOver"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["MouseOver"] = value;			
			}
		}
		#endregion //MouseOver
		        

		#region MouseOutHandler
		/// <summary>
		/// Same argument list as MouseOverHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseOutHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, id, objectType" )]
		[SwitchToDesignView( true ) ]
		public string MouseOutHandler
		{
			get
			{
				// The key is "MouseOut". Reading does not create the entry.
				object oVar = ViewState["MouseOut"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["MouseOut"] = value;			
			}
		}
		#endregion //MouseOut
		        

		#region MouseUpHandler
		/// <summary>
		/// Declares gridName, id and button, the same list as MouseDownHandler.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_MouseUpHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, id, button" )]
		[SwitchToDesignView( true ) ]
		public string MouseUpHandler
		{
			get
			{
				// The key is "MouseUp". An unset entry reads as string.Empty.
				object oVar = ViewState["MouseUp"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["MouseUp"] = value;			
			}
		}
		#endregion //MouseUp
		        


		#region RowSelectorClickHandler
		/// <summary>
		/// Declares gridName, rowId and button.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_RowSelectorClickHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, rowId, button" )]
		[SwitchToDesignView( true ) ]
		public string RowSelectorClickHandler
		{
			get
			{
				// For example, RowSelectorClickHandler = "selRow" stores "selRow" under
				// "RowSelectorClick", and this getter returns it.
				object oVar = ViewState["RowSelectorClick"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["RowSelectorClick"] = value;			
			}
		}
		#endregion //RowSelectorClick
		        

		#region TemplateUpdateCellsHandler
		/// <summary>
		/// Three arguments, gridName, controlId and cellId. TemplateUpdateControlsHandler adds
		/// value as a fourth.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateCellsHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, controlId, cellId" )]
		[SwitchToDesignView( true ) ]
		public string TemplateUpdateCellsHandler
		{
			get
			{
				// The key is "TemplateUpdateCells". A missing entry reads as string.Empty.
				object oVar = ViewState["TemplateUpdateCells"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["TemplateUpdateCells"] = value;			
			}
		}
		#endregion //TemplateUpdateCells
		        

		#region TemplateUpdateControlsHandler
		/// <summary>
		/// Four arguments; the last one, value, is a name in the argument string and not the C#
		/// keyword.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_TemplateUpdateControlsHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, controlId, cellId, value" )]
		[SwitchToDesignView( true ) ]
		public string TemplateUpdateControlsHandler
		{
			get
			{
				// The key is "TemplateUpdateControls", the property name less Handler.
				object oVar = ViewState["TemplateUpdateControls"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["TemplateUpdateControls"] = value;			
			}
		}
		#endregion //TemplateUpdateControls
		        

		#region ValueListSelChangeHandler
		/// <summary>
		/// Declares gridName, selectId and cellId.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_ValueListSelChangeHandler")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, selectId, cellId" )]
		[SwitchToDesignView( true ) ]
		public string ValueListSelChangeHandler
		{
			get
			{
				// The key is "ValueListSelChange". A stored null reads back as string.Empty.
				object oVar = ViewState["ValueListSelChange"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["ValueListSelChange"] = value;			
			}
		}
		#endregion //ValueListSelChange
		        


		#region XmlVirtualScrollHandler
		/// <summary>
		/// The description key has no Handler suffix. Two arguments are declared, gridName and
		/// topRowNo.
		/// </summary>
		[ LocalizedDescription("LD_ClientSideEvents_P_XmlVirtualScroll")]
		[NotifyParentProperty( true )]
		[DefaultValue("")]
		[Editor( ClientSideEventEditor, typeof( System.Drawing.Design.UITypeEditor ) )]
		[ClientSideEventArgumentsAttribute( "gridName, topRowNo" )]
		[SwitchToDesignView( true ) ]
		public string XmlVirtualScrollHandler
		{
			get
			{
				// The key is "XmlVirtualScroll". An unset entry reads as string.Empty.
				object oVar = ViewState["XmlVirtualScroll"];
				if(oVar != null)
					return (string)oVar;
				return string.Empty;
			}
			set
			{
				ViewState["XmlVirtualScroll"] = value;			
			}
		}
		#endregion //XmlVirtualScrollHandler
		        

		#region BeforeClipboardOperation

		/// <summary>
		/// Client side callback/event handler property of the grid that is invoked before a client 
		/// side clipboard operation (copy, cut, and paste) is performed.
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_BeforeClipboardOperation")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments("gridName, operationType, options")]
		[SwitchToDesignView(true)]
		public string BeforeClipboardOperation
		{
			// The attribute above is written ClientSideEventArguments without its Attribute
			// suffix. C# resolves both spellings to the same attribute class that the other
			// properties use.
			get
			{
				// Unlike most getters in this class, this one names its local "value", which
				// shadows nothing here. The behaviour is still that an unset key reads back as
				// string.Empty.
				object value = ViewState["BeforeClipboardOperation"];
				if (value != null)
					return (string)value;

				return string.Empty;
			}
			set
			{
				// In a setter, "value" is the incoming string. Only this property writes the
				// "BeforeClipboardOperation" key.
				ViewState["BeforeClipboardOperation"] = value;
			}
		}
		#endregion //BeforeClipboardOperation

		#region AfterClipboardOperation

		/// <summary>
		/// Client side callback/event handler property of the grid that is invoked after a client side 
		/// clipboard operation (copy, cut, and paste) is performed.
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_AfterClipboardOperation")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments("gridName, operationType, data")]
		[SwitchToDesignView(true)]
		public string AfterClipboardOperation
		{
			// The arguments are gridName, operationType and data, where BeforeClipboardOperation
			// passes options instead of data.
			get
			{
				// Same shape as the BeforeClipboardOperation getter: the local holds the raw
				// entry, and null becomes string.Empty.
				object value = ViewState["AfterClipboardOperation"];
				if (value != null)
					return (string)value;

				return string.Empty;
			}
			set
			{
				ViewState["AfterClipboardOperation"] = value;
			}
		}
		#endregion //AfterClipboardOperation

		#region ClipboardError

		/// <summary>
		/// Client side callback/event handler property of the grid that is invoked when an error occurs during a client side 
		/// clipboard operation (copy, cut, and paste).
		/// </summary>
		[LocalizedDescription("LD_ClientSideEvents_P_ClipboardError")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments("gridName, errorNumber, message, oError")]
		[SwitchToDesignView(true)]
		public string ClipboardError
		{
			// Four arguments. This property and BeforeRowInsertHandler are the only ones besides
			// BeforeFilterPopulated with more than three.
			get
			{
				// The key is "ClipboardError". An unset entry reads as string.Empty.
				object value = ViewState["ClipboardError"];
				if (value != null)
					return (string)value;

				return string.Empty;
			}
			set
			{
				ViewState["ClipboardError"] = value;
			}
		}
		#endregion //ClipboardError


		#endregion //Properties

		#region Methods
		/// <summary>
		/// Returns an empty string rather than the type name, so a designer or property grid that
		/// shows this expandable object's text gets a blank cell instead of a class name.
		/// </summary>
		public override string ToString()
		{
			// The result is the same whichever handlers are set, so ToString cannot be used to
			// tell two instances apart.
			return "";
		}

		/// <summary>
		/// CopyFrom Method
		/// </summary>
		/// <param name="passin">The object whose client side event handlers are copied.</param>
		/// <returns>ClientSideEvents object that has the properties copied to it</returns>
		public ClientSideEvents CopyFrom( ClientSideEvents passin ) 
		{
			// If the incoming object is the same as this one, nothing left to do.
			//
			if ( passin == this )
				return this;
            
                
			// copy event handlers...
			//
			AfterCellUpdateHandler = passin.AfterCellUpdateHandler; 
			// CopyFrom copies only the properties assigned below.
			AfterXmlHttpResponseProcessed = passin.AfterXmlHttpResponseProcessed;
			// A null passin passes the identity check above and then throws NullReferenceException
			// at the first read, AfterCellUpdateHandler, before anything in this instance has
			// changed. Each assignment writes a different key, so the order of these lines does
			// not affect the result.
			BeforeXmlHttpRequest = passin.BeforeXmlHttpRequest;
			BeforeFilterDroppedDown = passin.BeforeFilterDroppedDown;
			AfterFilterDroppedDown = passin.AfterFilterDroppedDown;
			BeforeFilterPopulated = passin.BeforeFilterPopulated;
			AfterFilterPopulated = passin.AfterFilterPopulated;
			BeforeFilterClosed = passin.BeforeFilterClosed;
			AfterFilterClosed = passin.AfterFilterClosed;
			AfterRowFilterApplied = passin.AfterRowFilterApplied;
			BeforeRowFilterApplied = passin.BeforeRowFilterApplied;
			AfterRowUpdateHandler = passin.AfterRowUpdateHandler;
			BeforeRowUpdateHandler = passin.BeforeRowUpdateHandler;
			AfterSortColumnHandler = passin.AfterSortColumnHandler;
			BeforeSortColumnHandler = passin.BeforeSortColumnHandler;
			// Each line reads the source through its getter and writes through this instance's
			// setter. If a read throws, for example an InvalidCastException from a non-string
			// entry in the source, the lines already run have taken effect and the rest have not.
			XmlVirtualScrollHandler = passin.XmlVirtualScrollHandler;
			// The three clipboard properties have no Handler suffix, but they are copied the same
			// way as the rest.
			BeforeClipboardOperation = passin.BeforeClipboardOperation;
			AfterClipboardOperation = passin.AfterClipboardOperation;
			ClipboardError = passin.ClipboardError;
			AfterColumnMoveHandler = passin.AfterColumnMoveHandler; 
			AfterColumnSizeChangeHandler = passin.AfterColumnSizeChangeHandler; 
			AfterEnterEditModeHandler = passin.AfterEnterEditModeHandler; 
			AfterExitEditModeHandler = passin.AfterExitEditModeHandler; 
			AfterRowActivateHandler = passin.AfterRowActivateHandler; 
			AfterRowCollapsedHandler = passin.AfterRowCollapsedHandler; 
			AfterRowDeletedHandler = passin.AfterRowDeletedHandler; 
			AfterRowTemplateCloseHandler = passin.AfterRowTemplateCloseHandler; 
			AfterRowTemplateOpenHandler = passin.AfterRowTemplateOpenHandler; 
			AfterRowExpandedHandler = passin.AfterRowExpandedHandler; 
			AfterRowInsertHandler = passin.AfterRowInsertHandler; 
			AfterRowSizeChangeHandler = passin.AfterRowSizeChangeHandler; 
			AfterSelectChangeHandler = passin.AfterSelectChangeHandler; 
			BeforeCellChangeHandler = passin.BeforeCellChangeHandler; 
			BeforeCellUpdateHandler = passin.BeforeCellUpdateHandler; 
			BeforeColumnMoveHandler = passin.BeforeColumnMoveHandler; 
			BeforeColumnSizeChangeHandler = passin.BeforeColumnSizeChangeHandler; 
			BeforeEnterEditModeHandler = passin.BeforeEnterEditModeHandler; 
			BeforeExitEditModeHandler = passin.BeforeExitEditModeHandler; 
			BeforeRowActivateHandler = passin.BeforeRowActivateHandler; 
			BeforeRowDeactivateHandler = passin.BeforeRowDeactivateHandler; 
			BeforeRowCollapsedHandler = passin.BeforeRowCollapsedHandler; 
			BeforeRowDeletedHandler = passin.BeforeRowDeletedHandler; 
			BeforeRowTemplateCloseHandler = passin.BeforeRowTemplateCloseHandler; 
			BeforeRowTemplateOpenHandler = passin.BeforeRowTemplateOpenHandler; 
			BeforeRowExpandedHandler = passin.BeforeRowExpandedHandler; 
			BeforeRowInsertHandler = passin.BeforeRowInsertHandler; 
			BeforeRowSizeChangeHandler = passin.BeforeRowSizeChangeHandler; 
			BeforeSelectChangeHandler = passin.BeforeSelectChangeHandler; 
			DblClickHandler = passin.DblClickHandler; 
			EditKeyDownHandler = passin.EditKeyDownHandler; 
			EditKeyUpHandler = passin.EditKeyUpHandler; 
			// Every property declared in this class has exactly one assignment in this method. A
			// new property must get its own line here to be copied.
			GridCornerImageClickHandler = passin.GridCornerImageClickHandler;
            // This group is out of alphabetical order compared with the lines above it. When you
            // add a property, check that it is listed here, since a missing line means the handler
            // silently does not copy.
            CellChangeHandler = passin.CellChangeHandler;
            CellClickHandler = passin.CellClickHandler;
            ClickCellButtonHandler = passin.ClickCellButtonHandler;
            ColumnDragHandler = passin.ColumnDragHandler;
            ColumnHeaderClickHandler = passin.ColumnHeaderClickHandler;
            InitializeLayoutHandler = passin.InitializeLayoutHandler; 
			InitializeRowHandler = passin.InitializeRowHandler; 
			KeyDownHandler = passin.KeyDownHandler; 
            // The mixed indentation in this group has no effect on behavior. Each line is an
            // ordinary assignment like the ones above it.
            KeyUpHandler = passin.KeyUpHandler;
			MouseDownHandler = passin.MouseDownHandler; 
			MouseOverHandler = passin.MouseOverHandler; 
			MouseOutHandler = passin.MouseOutHandler; 
			MouseUpHandler = passin.MouseUpHandler; 
			RowSelectorClickHandler = passin.RowSelectorClickHandler; 
			TemplateUpdateCellsHandler = passin.TemplateUpdateCellsHandler; 
			TemplateUpdateControlsHandler = passin.TemplateUpdateControlsHandler; 
			// After the last assignment the method returns this same instance, not a new one, so a
			// call such as a.CopyFrom(b) changes a and also returns a, which allows the call to be
			// chained.
			ValueListSelChangeHandler = passin.ValueListSelChangeHandler;
			// Each assignment goes through the property setter, so every copied value is written
			// into this instance's own ViewState, even when the source value is empty.
			XmlHTTPResponseHandler = passin.XmlHTTPResponseHandler;
        
            // set to newly configured ClientSideEvent class (this)
			//
			return this;


		}
		#endregion //Methods

	}
}
