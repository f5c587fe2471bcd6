/*
 * Defines the grid's cell-editing behavior, which builds its per-column editing settings, restores
 * them from client-posted data, adds its client script and supplies its client-events object.
 * CreateColumnSettings produces the EditingColumnSettings collection that the ColumnSettings
 * property casts back. LoadClientCollections then writes client values into that same collection,
 * matching each entry by column key. CreateClientEvents makes the object that
 * CellEditingClientEvents later casts back in the same way.
 */
using System;
using System.Web ;
using System.Collections.Generic;
using System.Web.UI;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Web.UI.WebControls;


using Infragistics.Web.UI.Framework;

using Infragistics.Web.UI.ListControls;

namespace Infragistics.Web.UI.GridControls
{
    [ParentObjectType(typeof(EditingCore))]
    [LocalizedDescription("BHVRD_CellEditing")]
    [LocalizedDisplayName("BHVR_CellEditing")]
    public class CellEditing : EditableBehaviorBase
    {
        internal const string BehaviorName = "CellEditing";
		
		#region Infrastructure

        #region Overrides

        protected override void OnLoad()
        {
            base.OnLoad();
        }

        protected override void OnUnload()
        {
            
            base.OnUnload();
        }

        public override string Name
        {
            get { return BehaviorName; }
        }

        protected override int PropCount
        {
            get
            {
                return 1;
            }	
        }

        #region ColumnSettings override boxing
        public override ColumnSettingCollection CreateColumnSettings()
        {
            EditingColumnSettings settings = new EditingColumnSettings(this.Grid);
            // A collection created after view-state tracking has begun starts tracking as well, so
            // changes made to it from here on are recorded in view state.
            if(this.IsTrackingViewState)
            {
                ((IStateManager)settings).TrackViewState();
            }
            return settings;
        }
		protected bool ShouldSerializeColumnSettings()
		{
            // Returns true unconditionally, so the designer persists ColumnSettings whatever its
            // contents.
            return true;
		}
        #endregion //ColumnSettings override boxing

        #endregion // Overrides

        #endregion // Infrastructure

        #region Public Properties

        #region EditorSettings
        /// <summary>
        /// Collection of <see cref="EditorSetting"/> objects used to define editors for each column in the grid.
        /// </summary>
        /// <remarks>
        /// This property can only be set programatically and cannot be generated as a design time smart tag.
        /// </remarks>
        [LocalizedDescription("LD_P_ColumnEditors")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("Infragistics.Web.UI.Design.ColumnSettingCollectionTypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public EditingColumnSettings ColumnSettings
        {
            get
            {
                // Yields null when the underlying collection is not an EditingColumnSettings.
                // CreateColumnSettings supplies that type.
                return (this as IColumnSettings).ColumnSettings as EditingColumnSettings;
            }
        }

        #region LoadClientCollections override
        protected override void LoadClientCollections(object[] data)
        {

            // The first element carries the client editor data as a dictionary keyed by column
            // key, and each value is an object array of that setting's properties.
            Dictionary<string, object> editors = data[0] as Dictionary<string, object>;
			EditingColumnSetting es;
            foreach (KeyValuePair<string, object> pair in editors)
            {
                es = this.ColumnSettings[pair.Key];
                // Keys with no matching column setting are skipped, so client data for an unknown
                // column is dropped without error.
                if (es != null)
                {
                    object[] settingData = pair.Value as object[];
                    ((IClientState)es).LoadClientProperties(settingData);
                }
            }
           
        }

        #endregion //LoadClientCollections override
        #endregion

        #region RegisterScripts override
        protected override void RegisterScripts( List<ScriptReference> scriptReferences )
        {
            // The cell-editing script is appended after the base behavior's references, so it
            // follows them in the list.
            base.RegisterScripts( scriptReferences );

            scriptReferences.Add( 
				ControlRunBot.ResolveScriptReference(
					"Infragistics.Web.UI.GridControls.WebDataGrid.js",
					"Infragistics.Web.UI.GridControls.WebDataGrid.js_obf",
					"igWebDataGridCellEditing.js"
				) 
			);
        }
        #endregion //RegisterScripts override
        #endregion //Public Properties

		#region ClientEvents

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_P_ClientEvents")]
        public CellEditingClientEvents CellEditingClientEvents
        {
            get
            {
                // Yields null unless ClientEvents holds a CellEditingClientEvents, which
                // CreateClientEvents below provides.
                return this.ClientEvents as CellEditingClientEvents;
            }
        }
        protected override ClientEventsBase CreateClientEvents()
        {
            // Passing true makes the new events object start tracking view state as soon as it is
            // created.
            return new CellEditingClientEvents(this.Grid, true);
        }
		#endregion //ClientEvents
	}

	/// <summary>
	/// Adds no members of its own. It gives cell editing a distinct client-events type on top of
	/// EditableClientEvents.
	/// </summary>
	public class CellEditingClientEvents : EditableClientEvents
	{
        public CellEditingClientEvents(WebDataGrid owner, bool trackViewState): base(owner, trackViewState)
		{
		}
	}
}
