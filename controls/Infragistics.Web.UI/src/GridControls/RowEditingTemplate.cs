using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Filtering;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A behavior for defining HTML templates for in-row editing
	/// </summary>
	[LocalizedDisplayName("BHVR_RowEditingTemplate")]
	[LocalizedDescription("BHVRD_RowEditingTemplate")]
	[GridBehaviorDesigner("Infragistics.Web.UI.Design.RowEditingTemplateDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[ParentObjectType(typeof(EditingCore))]
	public class RowEditingTemplate : GridBehavior, ITemplateBehavior, IClearBehaviorColumnInfo, IInheritableBehavior, IHierarchicalBehavior
	{
		/// <summary>
		/// These are keys into this behavior's state bag and must stay unique among its
		/// GetValue/SetValue keys.
		/// </summary>
		private const string OKButtonID = "ERP0"; 
		private const string CancelButtonID = "ERP1"; 
		private const string ENABLE_INHERITANCE = "ERP2";

		/// <summary>
		/// The row editing behavior name
		/// </summary>
		internal const string BehaviorName = "RowEditingTemplate";
		private RowEditModeActions _editModeActions;
		private RowEditingClientBindingCollection _clientBindings;
		private GridBehaviorEvents.AfterGridRenderHandler _afterGridRender;
       
		ITemplate _editRowTemplate;
		TemplateContainer _editRowTemplateContainer;

		/// <summary>
		/// These are the names GetTemplateNames offers for templates that can hold HTML: the fixed
		/// name "Template" and a localized display name.
		/// </summary>
		private string[] _templateNames = new string [] { "Template", SR.GetString("LD_RowEditingTemplate_TN_RowEditTemplate") };

		/// <summary>
		/// Creates a new row editing template behavior
		/// </summary>
		public RowEditingTemplate()
		{
		}

		/// <summary>
		/// Use to specify the cell interaction that will cause a cell to enter edit mode.
		/// 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
	    NotifyParentProperty(true),
	    PersistenceMode(PersistenceMode.InnerProperty),
	    TypeConverter(typeof(ExpandableObjectConverter)),
	    LocalizedDescription("LD_P_EditModeActions"),
		]		
		public virtual RowEditModeActions EditModeActions
		{
			get
			{
				if (_editModeActions == null)		
				{
					_editModeActions = new RowEditModeActions();
				}				
				return _editModeActions;
			}
		}

		/// <summary>
		/// Gets the collection of bindings between column keys and the IDs of controls inside the editing row template.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor("Infragistics.Web.UI.Design.ClientBindingsUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		MergableProperty(false),
		DefaultValue(null),
		LocalizedDescription("LD_P_ERT_CLIENTBINDINGS"),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true)
		]
		public virtual RowEditingClientBindingCollection ClientBindings
		{
			get
			{
				if (this._clientBindings == null)
				{
					this._clientBindings = this.CreateClientBindings();
				}
				return this._clientBindings;
			}
		}

        ///	<summary>
        ///	Gets or sets the ID of the OK button that is used to commit the changes made to the current row. The button should be inside the template container.
        ///	</summary>
        ///	<remarks>
        ///	<p class="body">The ID of the button is relative to the template container.<br></br></p>
		///	</remarks>
		///	<seealso cref="RowEditingTemplate.CancelButton"></seealso>
		[LocalizedDescription("LD_P_ERT_OKButton"),
		NotifyParentProperty(true),
		DefaultValue(""),
		Editor(@"Infragistics.Web.UI.Design.TemplateButtonIDsUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public virtual string OKButton
		{
			get { return GetValue(OKButtonID, string.Empty); }
			set { SetValue(OKButtonID, value); }
		}


		///	<summary>
		///	Gets or sets the ID of the cancel button that is used to cancel the changes made to the current row.
		///	</summary>
		///	<remarks>
		///	<p class="body">The button should be inside the template container. The ID of the button is relative to the container.<br></br>
		///	</p>
		///	</remarks>
		[LocalizedDescription("LD_P_ERT_CancelButton"),
		NotifyParentProperty(true),
		DefaultValue(""),
		Editor(@"Infragistics.Web.UI.Design.TemplateButtonIDsUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        public virtual string CancelButton
		{
			get { return GetValue(CancelButtonID, string.Empty); }
			set { SetValue(CancelButtonID, value); }
		}

		/// <summary>
		/// DropDownZIndex is kept in a plain field rather than through GetValue/SetValue. It is
		/// sent to the client as "ddzi" only while a template container exists.
		/// </summary>
		private int dropDownZIndex = 10000;
		/// <summary>
		/// The z-index used for the floating template div that is used when in edit mode
		/// </summary>
		[LocalizedDescription("LD_P_ERT_DropDownZIndex")]
		[DefaultValue(10000)]
		[NotifyParentProperty(true)]
		public virtual int DropDownZIndex
		{
			get { return this.dropDownZIndex; }
			set { this.dropDownZIndex = value; }
		}



		/// <summary>
		/// Use this property to write dynamic client side script and execute it when the associated logical event is triggered. 
		/// </summary>
		/// <remarks>
		/// A collection that represents scripts that should be executed on client side in response to any of the 
		/// key interactions where the row enters or exits edit mode. The following logical events are supported. <p></p>
		/// 
		/// onGotFocus - fired on the client when the cell associated with the editing row template containing the control with the specified ID gets focus.<p></p>
		/// onLostFocus - fired on the client when the cell associated with the editing row template containing the control with the specified ID loses focus.<p></p>
		/// onValueChanging - fired on the client when a row item value is about to change and returns bool. Return false to cancel the change.<p></p>
		/// onValueChanged - fired on the client when a value has been changed. Return true to dismiss the cell's edit mode.<p></p>
		/// onValueSet - fired on the client when a value is set from code through the setter method to set a value NOT through UI interaction..<p></p>
		/// onChange - fired on the client when a the value of an input control inside the editing row template is changed and the control is losing the focus (for drop downs and calendars, when the value is set by the user).<p></p>
		/// onValidateRow - fired on the client when a row value is validated and returns bool. Return false when the value of a row update is not valid.<p></p> 
		/// onRowUpdated - fired after a row has been updated.<p></p> 
		/// onKeyDown - fired on the client when a row and/or its controls has focus and the user presses a key.<p></p> 
		/// </remarks>
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		LocalizedCategory("LC_Behavior"),
		LocalizedDescription("LD_P_ClientEvents"),
		NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public RowEditingClientEvents RowEditingClientEvents
		{
			get
			{
				// This cast returns null if ClientEvents was created as another type.
				// CreateClientEvents below always creates this type.
				return this.ClientEvents as RowEditingClientEvents;
			}
		}

		/// <summary>
		/// Creates the client side event support object
		/// </summary>
		/// <returns>a client side event support object</returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new RowEditingClientEvents(this.Grid, this, this.IsTrackingViewState);
		}
        /// <summary>
        /// Creates the client bindings collection
        /// </summary>
        /// <returns>a client bindings collection</returns>
        protected virtual RowEditingClientBindingCollection CreateClientBindings()
        {
            return new RowEditingClientBindingCollection(this);
        }
      

		/// <summary>
		/// The number of properties this behavior needs to save
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// This count covers only the properties this class adds through the base
				// persistence scheme.
				return 1;
			}
		}
		/// <summary>
		/// The name of the behavior
		/// </summary>
		public override string Name
		{
			get
			{
				return BehaviorName;
			}
		}

		
		/// <summary>
		/// Called when this behavior should initialize itself
		/// </summary>
		protected override void OnLoad()
		{
			// The old handler is detached before a new one is attached, so loading twice never
			// subscribes twice and never renders the template div twice.
			if (this._afterGridRender != null)
				this.Grid.BehaviorEvents.AfterGridRender -= _afterGridRender;

			this._afterGridRender = new GridBehaviorEvents.AfterGridRenderHandler(this.BehaviorEvents_AfterGridRender);
			this.Grid.BehaviorEvents.AfterGridRender += _afterGridRender;
		}

		
		/// <summary>
		/// Called when the control is unloading
		/// </summary>
		protected override void OnUnload()
		{
			// The handler field is nulled so a later OnLoad does not try to remove a handler it
			// already removed.
			if (this._afterGridRender != null)
			{
				this.Grid.BehaviorEvents.AfterGridRender -= _afterGridRender;
				this._afterGridRender = null;
			}
			// Unload also drops the template container, so no controls survive into a later load.
			this.OnPartialClear();
		}

		/// <summary>
		/// Called when the behavior has been closed
		/// </summary>
		protected override void OnPartialClear()
		{
			base.OnPartialClear();
			// The container is removed from the grid's controls and the field is nulled, so
			// HasRowEditingTemplate turns false and the next InstantiateTemplates builds a new
			// one.
			if (this.HasRowEditingTemplate)
			{
				TemplateContainer.Controls.Clear();
                Grid.TemplateContainerControl.Controls.Remove(TemplateContainer);
				this._editRowTemplateContainer = null;		
			}
		}
		
		/// <summary>
		/// Registers the scripts of this behavior
		/// </summary>
		/// <param name="scriptReferences"></param>
		protected override void RegisterScripts(List<ScriptReference> scriptReferences)
		{
			base.RegisterScripts(scriptReferences);
            scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igAnimation.js"));
            scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf", "igDropDown.js"));
            scriptReferences.Add(ControlRunBot.ResolveScriptReference("Infragistics.Web.UI.GridControls.WebDataGrid.js", "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf", "igWebDataGridRowEditingTemplate.js"));
            
		}

		/// <summary>
		/// Saves client side objects
		/// </summary>
		/// <param name="propertyObjectList"></param>
		protected override void SaveClientObjects(ArrayList propertyObjectList)
		{
			// EditModeActions must be added before the base objects, because LoadClientObjects
			// reads it back from slot 0 before calling the base.
			propertyObjectList.Add(this.EditModeActions);

			base.SaveClientObjects(propertyObjectList);
		}

		/// <summary>
		/// Saves client side collections
		/// </summary>
		/// <param name="collectionList"></param>
		protected override void SaveClientCollections(ArrayList collectionList)
		{
			base.SaveClientCollections(collectionList);

			ArrayList list = new ArrayList();
			foreach (RowEditingClientBinding item in ClientBindings)
			{
				list.Add(item);
			}
			collectionList.Add(list);
		}
		/// <summary>
		/// Loads client side collections
		/// </summary>
		/// <param name="collections"></param>
		protected override void LoadClientCollections(Object[] collections)
		{
			// The dictionary is keyed by column key. Entries whose key has no matching binding are
			// skipped, so stale client state for a removed column is dropped quietly.
			Dictionary<string, Object> columns = collections[0] as Dictionary<string, Object>;
			foreach (KeyValuePair<string, Object> pair in columns)
			{
				RowEditingClientBinding binding = this.ClientBindings[pair.Key];
				if (binding != null)
					((IClientState)binding).LoadClientProperties(pair.Value as object[]);
			}
		}
        
		/// <summary>
		/// Loads client side objects
		/// </summary>
		/// <param name="objects"></param>
		/// <returns></returns>
		protected override int LoadClientObjects(Object[] objects)
		{
			((IClientState)this.EditModeActions).LoadClientState(objects[0] as object[]);
			// The return value comes from the base alone, even though slot 0 holds
			// EditModeActions.
			return base.LoadClientObjects(objects);
		}
		

		/// <summary>
		/// Loads the transaction list
		/// </summary>
		protected override void LoadClientObjectsTransactionList()
		{
			((IClientState)this.EditModeActions).LoadTransationList(false);
		}

		/// <summary>
		/// Called when the behavior is saving its client properties
		/// </summary>
		protected override void SaveClientProperties()
		{
			if (this.HasRowEditingTemplate)
			{
				// These short names are client-only properties read by the row editing script.
				// They are written only when a container exists.
				this.WriteClientOnlyProperty("tid", TemplateContainer.ClientID);
				this.WriteClientOnlyProperty("ddzi", this.DropDownZIndex);

				Control control;
				// Each button ID is written only when it is set and resolves to a WebControl. An
				// ID that names a plain Control or matches nothing is left out, and the button is
				// not sent to the client.
				if (!string.IsNullOrEmpty(OKButton))
				{
					control = FindControlInTemplate(OKButton);
					if (control is WebControl)
					{
						this.WriteClientOnlyProperty("okbtn", ((WebControl)control).ClientID);
					}
				}
				if (!string.IsNullOrEmpty(CancelButton))
				{
					control = FindControlInTemplate(CancelButton);
					if (control is WebControl)
					{
						this.WriteClientOnlyProperty("cbtn", ((WebControl)control).ClientID);
					}
				}

				// Sends the image URL the grid's checkbox renderer uses for the unchecked state.
				this.WriteClientOnlyProperty("off", new Infragistics.Web.UI.Framework.GridCheckBox(this.Grid.RunBot).GetRenderImageUrl(CheckBoxState.Unchecked));
			}
			base.SaveClientProperties();
		}

		/// <summary>
		/// Copies the state from the passed in object
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="deep"></param>
		public override void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj, deep);
			RowEditingTemplate target = (RowEditingTemplate)obj;

			// EditModeActions is copied only if the source already created it, which avoids
			// creating an empty instance on the source just to copy defaults.
			if (this._editModeActions != null)
			{
				this.EditModeActions.CopyTo(target.EditModeActions);
			}

			// A deep copy shares the same ITemplate instance with the target but clones each
			// binding. Cloned bindings are appended to whatever the target already holds.
			if (deep)
            {
                target.Template = this.Template;
				foreach (RowEditingClientBinding item in this.ClientBindings)
				{
					RowEditingClientBinding binding = item.Clone() as RowEditingClientBinding;
					target.ClientBindings.Add(binding);
				}
            }
		}
        #region BehaviorEvents_AfterGridRender
        /// <summary>
        /// The template is written once, after the grid markup, as a hidden absolutely positioned
        /// div. Client script shows it and places it over the edited row.
        /// </summary>
        private void BehaviorEvents_AfterGridRender(object sender, RenderEventArgs e)
        {
			if (this.HasRowEditingTemplate)
			{
                // This id matches the "tid" value written in SaveClientProperties, which is how
                // the client script locates the div.
                e.Writer.AddAttribute(HtmlTextWriterAttribute.Id, TemplateContainer.ClientID);
				e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
				e.Writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				e.Writer.RenderBeginTag(HtmlTextWriterTag.Div);
                TemplateContainer.RenderControl(e.Writer);
				e.Writer.RenderEndTag();
			}
        }
        #endregion //BehaviorEvents_AfterGridRender

		#region ItemBase members

		/// <summary>
		/// Sets or gets the editing row template
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		public ITemplate Template
		{
			get
			{
				return this._editRowTemplate;
			}
			set
			{
				this._editRowTemplate = value;
			}
		}

		/// <summary>
		/// Gets the template container for RowEditingTemplates
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TemplateContainer TemplateContainer
		{
			get
			{
				// Touching this getter creates the container, and from then on
				// HasRowEditingTemplate reports true outside design mode. Reading
				// TemplateContainer too early therefore changes which branch InstantiateTemplates
				// takes.
				if (this._editRowTemplateContainer == null)
				{
					this._editRowTemplateContainer = new TemplateContainer(this);
					// Required to bypass an issue in the framework where it adds a context attribute 
					// to the controls inside and if it has an empty ID we get an error.
					this._editRowTemplateContainer.ID = "ret";
				}
				return _editRowTemplateContainer;		
			}
		}



		/// <summary>
		/// Gets whether this behavior has a row editing template
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public bool HasRowEditingTemplate
		{
			get
			{
                if (this.Grid != null && this.Grid.RunBot.DesignMode)
                    return false;
                // This tracks whether the container exists, not whether Template is set. It is
                // always false in design mode, so nothing is rendered or written to the client
                // there.
                return (this._editRowTemplateContainer != null);
			}
		}
		#endregion //ItemBase members 

		#region ITemplateBehavior interface
		/// <summary>
		/// Returns the template names that may contain HTML
		/// </summary>
		/// <returns></returns>
		public string[] GetTemplateNames()
		{
			return _templateNames;
		}

		/// <summary>
		/// Instantiates inlined templates into the appropriate containers when running on the server
		/// </summary>
		public void InstantiateTemplates()
		{
            // The duplicate check runs only in debug builds, outside design mode, and when a
            // container already exists. If a binding repeats both its column key and its control
            // ID, the key error is raised first.
            if (!Grid.RunBot.DesignMode && this.HasRowEditingTemplate && FrameworkAssemblyRef.IsDebug)
            {
                Hashtable keys = new Hashtable();
                Hashtable ids = new Hashtable();
                foreach (RowEditingClientBinding item in this._clientBindings)
                {
                    if (keys.ContainsKey(item.ColumnKey) || ids.ContainsKey(item.ControlID))
                    {
                        if (keys.ContainsKey(item.ColumnKey))
                            throw new InvalidOperationException(string.Format(SR.GetString("LE_EditRowClientBinding_DuplicateKey"), item.ColumnKey));

                        throw new InvalidOperationException(string.Format(SR.GetString("LE_EditRowClientBinding_DuplicateControlID"), item.ControlID));
                    }
                    // Hashtable.Add would throw on a repeat, but the check above raises the
                    // clearer message first.
                    keys.Add(item.ColumnKey, null);
                    ids.Add(item.ControlID, null);
                }
            }
		    // A disabled behavior builds nothing. Any container left over from an earlier call
		    // stays as it is.
		    if (!Enabled)			
                return;
            // The template is instantiated only when no container exists yet, so repeated calls in
            // one request do not add the controls twice.
            if (!HasRowEditingTemplate && Template != null)
            {
                this.TemplateContainer.Controls.Clear();
                // The controls are built inside the container before it joins the grid's control
                // tree. DataBind runs after the add so that bindings see the final naming
                // hierarchy and ClientIDs.
                Template.InstantiateIn(this.TemplateContainer);
                Grid.TemplateContainerControl.Controls.Add(this.TemplateContainer);
                this.TemplateContainer.DataBind();
            }
            else if (HasRowEditingTemplate && Template == null)
                TemplateContainer.Controls.Clear();

            if (HasRowEditingTemplate)
            {
                // The bindings are matched against the controls just instantiated, so this must
                // run after InstantiateIn.
                this.ClientBindings.SyncWithControls(this.TemplateContainer.Controls);
            }
        }
        #endregion //ITemplateBehavior interface

        #region IClearBehaviorColumnInfo Members

        public void ClearBehaviorColumnInfo()
        {
            // Clearing column info removes all bindings, and the debug duplicate check then has
            // nothing to compare.
            this.ClientBindings.Clear();
        }
		
		#endregion
		#region EnableInheritance
		/// <summary>
		/// Specifies whether the behavior emits its object for child grids or bands to inherit.
		/// </summary>
		[LocalizedDescription("LD_WHDG_HB_P_EnableInheritance")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool EnableInheritance
		{
			get { return this.GetValue(ENABLE_INHERITANCE, false); }
			set { this.SetValue(ENABLE_INHERITANCE, value); }
		}
		#endregion //EnableInheritance

		#region " IInheritableBehavior Members "

		/// <summary>
		/// Band events are not copied for this behavior.
		/// </summary>
		void IInheritableBehavior.CopyBandEvents(IBand band)
		{
		}

		#endregion

		#region " Clone "

		/// <summary>
		/// Creates a copy of itself.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			RowEditingTemplate instance = (RowEditingTemplate)base.Clone();

			// Bindings are cloned one by one, so the copy and the source never share binding
			// objects.
			if (this._clientBindings != null && this.ClientBindings.Count > 0)
			{
				for (int i = this._clientBindings.Count, j = 0; j < i; j++)
					instance.ClientBindings.Add((RowEditingClientBinding)this._clientBindings[j].Clone());
			}

			// EditModeActions settings are copied into the clone's own instance rather than
			// shared.
			if (this._editModeActions != null)
			{
				this.EditModeActions.CopyTo(instance.EditModeActions);
			}

			return instance;
		}

		#endregion

		#region " Internal methods "

		/// <summary>
		/// Restores view state information from a previous page request that was saved by the <see cref="M:System.Web.UI.Control.SaveViewState"></see> method.
		/// </summary>
		/// <param name="savedState">An object that represents the control state to be restored.</param>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);

			// A child grid inside a band takes the band's bindings only when its own collection
			// was never created. It takes the band's template only when it has none, so local
			// settings win.
			if (this.Grid != null && this.Grid is ContainerGrid)
			{
				ContainerGrid containerGrid = (ContainerGrid)this.Grid;
				IBand band = containerGrid.Band;

				if (band != null && band.BandHasBehaviors && band.Behaviors.EditingCore != null && band.Behaviors.EditingCore.Behaviors.RowEditTemplate != null)
				{
					RowEditingClientBindingCollection bindings = band.Behaviors.EditingCore.Behaviors.RowEditTemplate.ClientBindings;
					if (this._clientBindings == null && bindings != null && bindings.Count > 0)
					{
						for (int i = 0; i < bindings.Count; i++)
						{
							this.ClientBindings.Add((RowEditingClientBinding)bindings[i].Clone());
						}
					}

					if (this.Template == null && band.Behaviors.EditingCore.Behaviors.RowEditTemplate.Template != null)
					{
						this.Template = band.Behaviors.EditingCore.Behaviors.RowEditTemplate.Template;
					}
				}
			}
		}

		/// <summary>
		/// Recursively searches the specified child control hierarchy for a control with the specified ID.
		/// </summary>
		/// <param name="id">The identifier for the control to be found.</param>
		/// <returns>The specified control, or null if the specified control does not exist.</returns>
		internal Control FindControlInTemplate(string id)
		{
			// FindControl searches only within the container's naming scope. The loop below also
			// checks each direct child's ID and scope.
			Control control = this.TemplateContainer.FindControl(id);

			if (control == null)
			{
				// The first match in child order wins. Later controls with the same ID are
				// ignored.
				foreach (Control item in this.TemplateContainer.Controls)
				{
					if (item.ID == id)
					{
						control = item;
					}
					else
					{
						control = item.FindControl(id);
					}

					if (control != null)
					{
						break;
					}
				}
			}

			return control;
		}

		#endregion
	}

	/// <summary>
	/// Class that provides settings for row- and cell-edit mode interactions. This class is base of both the <see cref="EditModeActions"/> and <see cref="RowEditModeActions"/> classes.
	/// </summary>
	[
	PersistenceMode(PersistenceMode.InnerProperty),
	TypeConverter(typeof(ExpandableObjectConverter))
	]
	public class EditModeActions : ObjectBase
	{
		#region Properties

		#region MouseClick

		/// <summary>
		/// Use to specify which mouse click action will cause a cell to enter edit mode. Possible values are <see cref="EditMouseClickAction"/> members.
		/// </summary>
		/// <serializable />
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_P_MouseClickAction"),
		DefaultValue(EditMouseClickAction.Double),
		]
		public virtual EditMouseClickAction MouseClick
		{
			// Slot 0 is shared with the override in RowEditModeActions, which reads the same slot
			// with the default None instead of Double.
			get { return (EditMouseClickAction)GetValue(0, EditMouseClickAction.Double); }
			set { SetValue(0, value); }
		}
		#endregion //MouseClick

		#region EnableF2

		/// <summary>
		/// Use to specify whether key interactions with F2 key will cause a cell to enter edit mode.
		/// </summary>
		/// <serializable />
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_P_EnableF2"),
		DefaultValue(true),
		]
		public virtual bool EnableF2
		{
			// Slot 1 is also overridden in RowEditModeActions, where the default is false.
			get { return GetValue(1, true); }
			set { SetValue(1, value); }
		}
		#endregion //EnableF2

		#region EnableOnActive

		/// <summary>
		/// Use to specify whether active cells will automatically enter edit mode (similar to spreadsheet behavior).
		/// </summary>
		/// <serializable />
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_P_EnableOnActive"),
		DefaultValue(false),
		]
		public virtual bool EnableOnActive
		{
			get { return GetValue(2, false); }
			set { SetValue(2, value); }
		}
		#endregion // EnableOnActive

		#region EnableOnKeyPress

		/// <summary>
		/// Use to specify whether activating edit mode can happen by entering printable character on active cells. When enabled, any printable character will automatically enter edit mode, regardless of the value of the <i>EnableOnActive</i> property.
		/// </summary>
		/// <serializable />
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_P_EnableOnKeyPress"),
		DefaultValue(false),
		]
		public virtual bool EnableOnKeyPress
		{
			get { return GetValue(3, false); }
			set { SetValue(3, value); }
		}
		#endregion // EnableOnKeyPress

		#endregion //Properties

		#region Overrides

		#region PropCount
		/// <summary>
		/// Returns the number of persisted properties which are interal to the <see cref="ObjectBase" /> class.
		/// </summary>
		protected override int PropCount
		{
			// Slots 0 to 3 are in use here, so the count is 4. Adding a property needs a new slot
			// and a larger count.
			get { return 4; }
		}
		#endregion //PropCount

		#region ToString
		/// <summary>
		/// Returns a <see cref="String"/> which represents this instance of the <see cref="EditModeActions"/> class.
		/// </summary>
		public override string ToString()
		{
			// The empty string keeps the collapsed expandable property from showing a type name at
			// design time.
			return string.Empty;
		}
		#endregion // ToString
		#endregion //Overrides
	}

	/// <summary>
	/// Class that provides settings for row edit mode interactions.
	/// </summary>
	/// <remarks>
	/// The settings applied to this class have broader grid effect than the <see cref="EditModeActions"/> class. Thus both classes <see cref="RowEditModeActions"/> and <see cref="EditModeActions"/> are able to house <see cref="EditModeActions.MouseClick"/>, <see cref="EditModeActions.EnableF2"/>, <see cref="EditModeActions.EnableOnActive"/>, <see cref="EditModeActions.EnableOnKeyPress"/> members while only the <i>RowEditModeActions</i> is able to house <see cref="RowEditModeActions.RowSelectorMouseClick"/>.
	/// </remarks>
	/// <serializable />
	public class RowEditModeActions : EditModeActions
	{
		#region Properties

		#region MouseClick

		/// <summary>
		/// Use to specify which mouse click action (if any) will cause a row to enter edit mode. Possible values are <see cref="EditMouseClickAction"/> members.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_P_MouseClickAction"),
		DefaultValue(EditMouseClickAction.None),
		]
		public override EditMouseClickAction MouseClick
		{
			get { return (EditMouseClickAction)GetValue(0, EditMouseClickAction.None); }
			set { SetValue(0, value); }
		}
		#endregion //MouseClick

		#region EnableF2

		/// <summary>
		/// Use to specify whether key interactions with F2 key will cause either the active cell or a selected cell to enter edit mode.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_P_EnableF2"),
		DefaultValue(false),
		]
		public override bool EnableF2
		{
			get { return GetValue(1, false); }
			set { SetValue(1, value); }
		}
		#endregion //EnableF2

		#region RowSelectorMouseClick

		/// <summary>
		/// Use to specify which action is needed for putting the row selectors in edit mode.
		/// </summary>
		[
		NotifyParentProperty(true),
		LocalizedDescription("LD_P_RowSelectorMouseClickAction"),
		DefaultValue(EditMouseClickAction.Double),
		]
		public EditMouseClickAction RowSelectorMouseClick
		{
			// Slot 4 exists only in this subclass, which is why PropCount grows to 5.
			get { return (EditMouseClickAction)GetValue(4, EditMouseClickAction.Double); }
			set { SetValue(4, value); }
		}
		#endregion //RowSelectorMouseClick

		#endregion //Properties

		#region Overrides

		#region PropCount
		/// <summary>
		/// Returns the number of persisted properties which are interal to the <see cref="ObjectBase" /> class.
		/// </summary>
		protected override int PropCount
		{
			// This count must stay one above the highest slot used, which here is 4.
			get { return 5; }
		}
		#endregion //PropCount

		#endregion //Overrides
	}

	/// <summary>
	/// A container class for <see cref="IGridBehavior">GridBehaviors</see>
	/// </summary>
	[ChildObjectsProperty("Behaviors")]
    public abstract class GridBehaviorContainer : GridBehavior, IGridBehaviorContainer
    {
        #region IGridBehaviorContainer implementation
        /// <summary>
        /// Called when a grid behavior container should create its behaviors
        /// </summary>
        /// <returns></returns>
        protected abstract GridBehaviorCollection CreateBehaviors();

        GridBehaviorCollection _behaviors;		
        
		/// <summary>
		/// A collections of behaviors included inside this Behavior
		/// </summary>
        GridBehaviorCollection IGridBehaviorContainer.Behaviors
        {
            get
            {
                return this.GetBehaviors();
            }
        }
        #endregion //IGridBehaviorContainer implementation
        
		#region OnLoad
		/// <summary>
        /// Called when the behavior container is loaded
        /// </summary>
        protected override void OnLoad()
        {
            IGridBehaviorContainer ibc = this;
            // The grid is set before LoadBehaviors so each child can reach it while loading.
            ibc.Behaviors.ControlMain = this.Grid;
            ibc.Behaviors.LoadBehaviors();
        }
        #endregion //OnLoad
		
		#region OnUnload
        /// <summary>
        /// Called when the behavior container is unloaded
        /// </summary>
        protected override void OnUnload()
        {
            IGridBehaviorContainer ibc = this;
            // Only enabled children are unloaded. Column settings handlers are detached before
            // each child's own OnUnload runs.
            for (int i = 0; i < ibc.Behaviors.Count; i++)
            {
                if (ibc.Behaviors[i].Enabled)
                {
                    IColumnSettings behavior = ibc.Behaviors[i] as IColumnSettings;
                    if (behavior != null)
                    {
                        behavior.ColumnSettings.DetachEventHandlers();
                    }
                    IGridBehavior igb = ibc.Behaviors[i];

                    igb.OnUnload();
                }
            }
        }
        #endregion //OnUnload
		
		#region OnPartialClear
        /// <summary>
        /// Called when the behaviors of the container should be partially cleared
        /// </summary>
        protected override void OnPartialClear()
        {
            IGridBehaviorContainer ibc = this;
            ibc.Behaviors.PartiallyClearBehaviors();
        }
		#endregion //OnPartialClear
		
		#region CopyTo
		/// <summary>
		/// Copies the state from the passed in object
		/// </summary>
		/// <param name="obj">The object to copy properties to</param>
		/// <param name="deep">Whether or not to do a deep copy</param>
		public override void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj, deep);

			// If the target is not a behavior container, this is null. Any children would then
			// make the loop below fail.
			IGridBehaviorContainer igbcTarget = obj as IGridBehaviorContainer;

            foreach (GridBehavior r in ((IGridBehaviorContainer)this).Behaviors)
            {
                // Use the target's collection and see if a behavior 
                // with the same type already exists.
                if (igbcTarget.Behaviors.GetBehaviorByType(r.GetType()) == null)
                    igbcTarget.Behaviors.Add(Activator.CreateInstance(r.GetType()) as GridBehavior);

                GridBehavior gbTarget = igbcTarget.Behaviors.GetBehaviorByType(r.GetType());

                r.CopyTo(gbTarget, deep);
            }
		}
		#endregion //CopyTo
		
		#region GetBehaviors
        /// <summary>
        /// Gets the behavior collection for the behavior.
        /// </summary>
        /// <returns></returns>
        protected virtual GridBehaviorCollection GetBehaviors()
        {
            // The collection is created once. Owner is set at creation, but ControlMain is filled
            // in later by EnsureReferences.
            if (this._behaviors == null)
            {
                this._behaviors = CreateBehaviors();
                _behaviors.Owner = this;
            }
            EnsureReferences();

            return this._behaviors;
        }
		#endregion //GetBehaviors
        
		#region EnsureReferences
		/// <summary>
		/// Ensures that the behavior collection references the grid
		/// </summary>
        protected virtual void EnsureReferences()
        {
            if (this._behaviors != null)
            {
                // The grid may not be known when the collection is created, so the reference is
                // patched on each access until it is set.
                if (this._behaviors.ControlMain == null)
                    this._behaviors.ControlMain = this.Grid;
            }
        }
		#endregion //EnsureReferences
        
		#region Viewstate members
		/// <summary>
		/// Return the controls state information for this control.
		/// </summary>
		/// <returns>And ArrayList containing the view state object of the children</returns>
        protected override object SaveViewState()
        {
            IGridBehaviorContainer ibc = this;
            // The state is always a two-element list of base state and then children state.
            // LoadViewState ignores any other shape entirely, including the base part.
            return new ArrayList()
            {
                base.SaveViewState(),
                ibc.Behaviors == null ? null : ((IStateManager)ibc.Behaviors).SaveViewState()
            };
        }

		/// <summary>
		/// Restores view state information from a previous page request that was saved by the <see cref="M:System.Web.UI.Control.SaveViewState"></see> method.
		/// </summary>
		/// <param name="savedState">Saved state of the control</param>
        protected override void LoadViewState(object savedState)
        {
            IGridBehaviorContainer ibc = this;
            ArrayList stateArray = savedState as ArrayList;
            if (stateArray != null && stateArray.Count == 2)
            {
                base.LoadViewState(stateArray[0]);
                // A null second element means the children had nothing to save, so their state is
                // left untouched.
                if (stateArray[1] != null)
                    ((IStateManager)ibc.Behaviors).LoadViewState(stateArray[1]);
            }
		}

		/// <summary>
		/// Called when the Infragistics.Web.UI.GridControls.WebDataGrid is tracking view state changes
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			IGridBehaviorContainer ibc = this;
            // Children track view state together with the container, so their changes after this
            // point are saved.
            if (ibc.Behaviors != null)
			    ((IStateManager)ibc.Behaviors).TrackViewState();
		}
        #endregion //Viewstate members

		#region Client state members
		/// <summary>
		/// Saves the client side object state to the passed in ArrayList
		/// </summary>
		/// <param name="propertyObjectList">An ArrayList to store the object state</param>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            base.SaveClientObjects(propertyObjectList);
            IGridBehaviorContainer ibc = this;
            if (ibc.Behaviors == null) return;
            // Only enabled children are written. LoadClientObjects and
            // LoadClientObjectsTransactionList skip disabled ones the same way, which keeps the
            // indexes aligned.
            for (int i = 0; i < ibc.Behaviors.Count; i++)
            {
                if (ibc.Behaviors[i].Enabled)
                {
                    propertyObjectList.Add(ibc.Behaviors[i]);
                }
            }
        }

		/// <summary>
		/// Loads the client side object state from the passed in array
		/// </summary>
		/// <param name="objects">An object array containing the states of this object</param>
		/// <returns>The number of objects loaded</returns>            
        protected override int LoadClientObjects(object[] objects)
        {
            // The base reads its part first, then each enabled child takes the next slot in
            // collection order. The list lines up only while the Enabled flags and the order match
            // SaveClientObjects. For example, with children A (enabled), B (disabled) and C
            // (enabled), A reads slot 0 and C reads slot 1.
            int retValue = base.LoadClientObjects(objects);
            IGridBehaviorContainer ibc = this;
            int behaviorCount = 0;
            
            if (ibc.Behaviors != null)
            {
                for (int i = 0; i < ibc.Behaviors.Count; i++)
                {
                    if (ibc.Behaviors[i].Enabled)
                    {
                        ((IClientState)ibc.Behaviors[i]).LoadClientState(objects[behaviorCount] as object[]);
                        behaviorCount++;
                    }
                }
            }
            // The total counts only enabled children, so a caller that advances by this count
            // skips exactly the slots consumed here.
            return retValue + behaviorCount;
        }

		/// <summary>
		/// Loads the client side object initialization script
		/// </summary>           
        protected override void LoadClientObjectsTransactionList()
        {
            IGridBehaviorContainer ibc = this;
            if (ibc.Behaviors == null) return;
            for (int i = 0; i < ibc.Behaviors.Count; i++)
            {
                if (ibc.Behaviors[i].Enabled)
                {
                    ((IClientState)ibc.Behaviors[i]).LoadTransationList(false);
                }
            }
        }
        #endregion //Client state members
    }
}
