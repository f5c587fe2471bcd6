/*
 * Runtime helper for WebHierarchicalDataGrid that supplies its styling roles, client script
 * descriptor and client properties. It persists state both in view state and in the client state
 * array. View state is a four-slot list: base state, expand button, collapse button and grouping
 * settings. Client objects are written as base objects, grouping settings, a band count and then
 * each band; on postback the band entries are buffered and applied only when
 * LoadClientStateForBands is called. Additional client state entries go first to the grid's
 * ProcessCallBack, then to the grouping settings, whose returned action is sent back as cbAct and
 * cbBnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.GridControls
{
	internal class HierarchicalGridBot : RunBot
	{
		protected internal const string CssStylePrefix = "ighg_";
		protected internal const string CssFileName = "ig_hierarchicalDataGrid.css";

		/// <summary>
		/// Null if the control passed in is not a WebHierarchicalDataGrid; the members below
		/// dereference it without checking.
		/// </summary>
		WebHierarchicalDataGrid _grid;

		/// <summary>
		/// Per-band client state read in LoadClientObjects, held until LoadClientStateForBands
		/// applies it to Grid.Bands by index.
		/// </summary>
		object[] _bandsObjectData;

		/// <summary>
		/// Set by LoadAdditionalClientState from the grouping settings; when non-null,
		/// SaveClientProperties writes its action and band address.
		/// </summary>
		WHDG_CallBackAction _callbackAction;

		public HierarchicalGridBot(IControlMain controlMain)
			: base(controlMain)
		{
			_grid = controlMain as WebHierarchicalDataGrid;
		}

		public WebHierarchicalDataGrid Grid { get { return _grid; } }

		#region Styling

		/// <summary>
		/// Three roles carry an explicit CSS selector built from the prefix and the style-set
		/// placeholder, for example "TBODY&gt;TR&gt;TD.ighg_" + placeholder + "ExpandableArea"; the
		/// other roles pass null.
		/// </summary>
		protected override AppStyleInfo AppStyleInfo()
		{
			return new AppStyleInfo("WebHierarchicalDataGrid", CssFileName, CssStylePrefix,
				new RoleInfo[]
				{
					new RoleInfo("Control", 0, null, 0),
					new RoleInfo("ExpandButton", -1, null, 0),
					new RoleInfo("ExpandableArea", -1, "TBODY>TR>TD." + CssStylePrefix + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder + "ExpandableArea", 1000),
					new RoleInfo("ExpansionColumnHeader", -1, null, 0),
					new RoleInfo("ExpansionColumn", -1, null, 0),
					new RoleInfo("ExpansionColumnFooter", -1, null, 0),
					new RoleInfo("GroupArea", -1, null, 0),
					new RoleInfo("GroupIndentHeaderCell", -1, null, 0),
					new RoleInfo("GroupIndentFooterCell", -1, null, 0),
					new RoleInfo("GroupIndentAddNewRowCell", -1, null, 0),
					new RoleInfo("GroupIndentCell", -1, "TBODY>TR>TD." + CssStylePrefix + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder + "GroupIndentCell", 1200),
					new RoleInfo("GroupedRow", -1, "TBODY>TR." + CssStylePrefix + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder + "GroupedRow>TD", 1100),
					new RoleInfo("GroupedColumn", -1, null, 0),
					new RoleInfo("GroupedColumnRightEdge", -1, null, 0),
					new RoleInfo("GroupedColumnRightEdgeEnd", -1, null, 0),
					new RoleInfo("GroupedBand", -1, null, 0),
					new RoleInfo("GroupedBandRightEdge", -1, null, 0),
					new RoleInfo("ColumnGroupingTopDragIndicator", -1, null, 0),
					new RoleInfo("ColumnGroupingMiddleDragIndicator", -1, null, 0),
					new RoleInfo("ColumnGroupingBottomDragIndicator", -1, null, 0),
					new RoleInfo("GroupedColumnLeftEdge", -1, null, 0),
					});
		}

		protected override StyleBot CreateStyleBot()
		{
			return new HierarchicalGridStyleBot(this.Control, this);
		}

		#endregion Styling

		#region Script Descriptor Related

		protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
		{
			base.PopulateScriptDescriptor(descriptor);


			descriptor.Name = this.Grid.ID;
			descriptor.Type = "Infragistics.Web.UI.WebHierarchicalDataGrid";
		}

		/// <summary>
		/// During a callback, child ContainerGrid controls other than the top-level GridView do not
		/// register scripts; outside callbacks every control goes to the base.
		/// </summary>
		protected override void RegisterIScriptControlScript(System.Web.UI.Control c, ArrayList scripts)
		{
			if (c is ContainerGrid && IsCallback && c != this.Grid.GridView)
				return;

			base.RegisterIScriptControlScript(c, scripts);
		}

        public override void RegisterScriptDescriptors()
        {
            // The top-level GridView's descriptors are registered along with the grid's own.
            base.RegisterScriptDescriptors();
            this.Grid.GridView.RunBot.RegisterScriptDescriptors();
        }

		// CLIENT PROPERTIES

		protected override void SaveClientProperties()
		{
			WriteClientOnlyProperty("gvId", this.Grid.GridView.ClientID);
			WriteClientOnlyProperty("anim", Grid.ExpandCollapseAnimation.SaveToClient());
            WriteClientOnlyProperty("dataMem", Grid.DataMember);
            WriteClientOnlyProperty("key", Grid.Key);
            WriteClientOnlyProperty("idxAdr", ((IBand)this.Grid).BandIndexAddress);
            // cbAct and cbBnd are written only in a request where LoadAdditionalClientState
            // produced a callback action.
            if (_callbackAction !=null)
			{
				WriteClientOnlyProperty("cbAct", _callbackAction.Action);
				WriteClientOnlyProperty("cbBnd", _callbackAction.BandAddress);
			}

			base.SaveClientProperties();
		}

		#endregion Script Descriptor Related

		#region ViewState

		/// <summary>
		/// Slots are read in the order SaveViewState writes them. A null button slot means that
		/// button's state was not saved, and the slot is skipped.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			ArrayList states = (ArrayList)savedState;

			base.LoadViewState(states[0]);
            
            if ( states[ 1 ] != null )
                ( (IStateManager)this.Grid.ExpandButton ).LoadViewState( states[1] );
            if ( states[ 2 ] != null )
                ( (IStateManager)this.Grid.CollapseButton ).LoadViewState( states[2] );
            if ( states[ 3 ] != null )
                ( (IStateManager)this.Grid.GroupingSettings ).LoadViewState( states[3] );
        }

        /// <summary>
        /// Button state is saved only when HasExpandButton or HasCollapseButton is true; grouping
        /// settings always fill slot 3.
        /// </summary>
        protected override object SaveViewState()
		{
			return new ArrayList()
				{
                    base.SaveViewState(),
                    this.Grid.HasExpandButton ? ((IStateManager)this.Grid.ExpandButton).SaveViewState() : null,
                    this.Grid.HasCollapseButton ? ((IStateManager)this.Grid.CollapseButton).SaveViewState() : null,
					((IStateManager)Grid.GroupingSettings).SaveViewState()
				};
		}

		#endregion

		#region Client Side State

		/// <summary>
		/// Gets a value indicating whether the control supports an AJAX indicator.
		/// </summary>
		protected override bool SupportsAjaxIndicator
		{
			get { return true; }
		}

		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			// NB: Be careful not to add client objects where the array item index matters for a loadClientState call.
			//     The client objects have identifiers (in their first array item) and just their inclusion will affect
			//     the indexes of the other state objects

			base.SaveClientObjects(propertyObjectList);

			propertyObjectList.Add(Grid.GroupingSettings);

			// The band count precedes the bands so that LoadClientObjects knows how many band
			// entries follow.
			BandsCountObj bandsCountObj = new BandsCountObj();
			bandsCountObj.Count = Grid.Bands.Count;
			propertyObjectList.Add(bandsCountObj);

			foreach (Band band in Grid.Bands)
				propertyObjectList.Add(band);

		}

		/// <summary>
		/// Reads in the order SaveClientObjects wrote. If the base returns 3, grouping settings sit
		/// at index 3, the band count at 4 and bands start at 5. With two bands in Grid.Bands the
		/// method returns 7.
		/// </summary>
		protected override int LoadClientObjects(object[] objects)
		{
			int cp = base.LoadClientObjects(objects);

			((IClientState)Grid.GroupingSettings).LoadClientState(objects[cp] as Object[]); cp++;

			BandsCountObj bandsCountObj = new BandsCountObj();
			((IClientState)bandsCountObj).LoadClientState(objects[cp] as Object[]); cp++;

			// Band entries are only copied here, not applied. With a posted count of 0 the buffer
			// stays unset and LoadClientStateForBands does nothing.
			if (bandsCountObj.Count > 0)
			{
				_bandsObjectData = new object[bandsCountObj.Count];
				for (int i = 0; i < _bandsObjectData.Length; i++)
					_bandsObjectData[i] = objects[cp+i] as Object[];
			}

			return cp + Grid.Bands.Count;
		}

		protected override bool DeferLoadPostDataProcessing
		{
			get { return true; }
		}

		/// <summary>
		/// Returns early when the grid is hidden or no band state was buffered; otherwise band i
		/// receives the i-th buffered entry.
		/// </summary>
		internal void LoadClientStateForBands()
		{
			if (!Grid.Visible || _bandsObjectData == null || _bandsObjectData.Length == 0)
				return;
			
			for (int i = 0; i < Grid.Bands.Count; i++)
				((IClientState)Grid.Bands[i]).LoadClientState(_bandsObjectData[i] as Object[]);
		}

        /// <summary>
        /// Each entry is a dictionary whose "type" names the callback and whose optional "value"
        /// holds its properties; entries with a type go to Grid.ProcessCallBack. An exception is
        /// swallowed and flagged as IsError only when the grid view has an error template and AJAX
        /// is off. In every other case it is rethrown.
        /// </summary>
        protected override void PreLoadAdditionalClientState(Object state)
        {
            try
            {
                foreach (object entry in state as object[])
                {
                    Dictionary<string, object> value = entry as Dictionary<string, object>;
                    Dictionary<string, object> props = null;
                    if (value.ContainsKey("value"))
                    {
                        props = value["value"] as Dictionary<string, object>;
                    }
                    string type = null;
                    if (value.ContainsKey("type"))
                    {
                        type = value["type"] as string;
                    }
                    if (type != null && value != null)
                    {
                        this.Grid.ProcessCallBack(type, props);
                    }
                }
            }
            catch (Exception)
            {
                if (this.Grid.GridView.HasErrorTemplate && !this.Grid.EnableAjax)
                {
                    this.Grid.GridView.IsError = true;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs the base first, then passes the same entries to the grouping settings. Each entry
        /// with a type overwrites _callbackAction, so the last one processed is what
        /// SaveClientProperties reports. Exceptions follow the same error-template rule as
        /// PreLoadAdditionalClientState.
        /// </summary>
        protected override void LoadAdditionalClientState(Object state)
		{
			base.LoadAdditionalClientState(state);

            try
            {

                foreach (object entry in state as object[])
                {
                    Dictionary<string, object> value = entry as Dictionary<string, object>;
                    Dictionary<string, object> props = null;
                    if (value.ContainsKey("value"))
                    {
                        props = value["value"] as Dictionary<string, object>;
                    }
                    string type = null;
                    if (value.ContainsKey("type"))
                    {
                        type = value["type"] as string;
                    }
                    if (type != null && value != null)
                    {
                        _callbackAction = Grid.GroupingSettings.ProcessCallBack(Grid, type, props);
                    }
                }
            }
            catch (Exception)
            {
                if (this.Grid.GridView.HasErrorTemplate && !this.Grid.EnableAjax)
                {
                    this.Grid.GridView.IsError = true;
                }
                else
                {
                    throw;
                }
            }
		}

		#endregion Client Side State
	
		#region Accessors

		/// <summary>
		/// Mirrors IsCallback for the current request.
		/// </summary>
		internal bool TreatEditorProvidersAsCallBack
		{
			get { return IsCallback; }
		}

		#endregion
    }
}
