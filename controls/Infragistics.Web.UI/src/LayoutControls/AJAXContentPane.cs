/*
 * Extends the content pane so its template can be built inside an ASP.NET UpdatePanel for
 * partial-page updates. InstantiateTemplate does the work: it remembers the four arguments of its
 * last call and returns at once when they are unchanged and no content change is pending.
 * Otherwise it rebuilds the template container, optionally wrapping the content in a new
 * conditional UpdatePanel. GetUpdatePanel(true) and UserControlChanged both replay the remembered
 * arguments. EnableAjax and EnableDynamicUpdatePanel override the ajax and dynamicUP arguments
 * whenever they are not NotSet.
 */
using System.Web.UI;
using System.ComponentModel;
using System.Web;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Text;

using Infragistics.Web;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
	public class AJAXContentPane : ContentPane
	{
		/// <summary>
		/// Keys under which the two tri-state flags are stored through GetValue/SetValue.
		/// </summary>
		private const string EnableDynamicUpdatePanelID = "DUP";
		private const string EnableAjaxID = "EAM";
		private UpdatePanel _updatePanel;
		/// <summary>
		/// Set once the hidden trigger span has been added to the current panel, so it is added at
		/// most once per panel; cleared whenever the panel reference is dropped.
		/// </summary>
		private bool _shouldRenderAjaxTrigger;
		/// <summary>
		/// Arguments of the last InstantiateTemplate call, in order ajax, dynamicUP, triggerID,
		/// loadContent; null until the first call.
		/// </summary>
		private object[] _paramsFromLastInstantiate;
		/// <summary>
		/// Set when an InstantiateTemplate call asks to load content; nothing here clears it.
		/// </summary>
		internal bool WasInstantiated;
		
		#region methods

		#region public
		/// <summary>
		/// Returns the current panel. With ensure true and no panel, it replays the last
		/// instantiate arguments to build one. It returns null if InstantiateTemplate has never run
		/// or the replay creates no panel.
		/// </summary>
		public UpdatePanel GetUpdatePanel(bool ensure)
		{
			if (_updatePanel == null)
			{
				if (ensure)
				{
					bool ajax = true, dynamicUP = true, loadContent = true;
					string triggerID = null;

					object[] paramsFromLastInstantiate = _paramsFromLastInstantiate;
					if (paramsFromLastInstantiate != null)
					{
						ajax = (bool)paramsFromLastInstantiate[0];
						dynamicUP = (bool)paramsFromLastInstantiate[1];
						triggerID = (string)paramsFromLastInstantiate[2];
						loadContent = (bool)paramsFromLastInstantiate[3];

						// The replayed arguments equal the stored ones, so this rebuilds only when
						// _isContentModified is set; otherwise InstantiateTemplate returns early
						// and the panel stays null.
						this.InstantiateTemplate(ajax, dynamicUP, triggerID, loadContent);
					}
				}
			}
				
			return _updatePanel;
		}
		#endregion

		internal bool HasUpdatePanel
		{
			get { return _updatePanel != null; }
		}
		#endregion

		#region public properties

		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_AJAXContentPane_P_EnableDynamicUpdatePanel")]
        [DefaultValue(DefaultableBoolean.NotSet), NotifyParentProperty(true)]
		public DefaultableBoolean EnableDynamicUpdatePanel
		{
			get { return (DefaultableBoolean)GetValue(EnableDynamicUpdatePanelID, 0); }
			set { 
					// Only a real change marks the content as needing a rebuild.
					if (EnableDynamicUpdatePanel != value)
					{
						_isContentModified = true;
					}
					SetValue(EnableDynamicUpdatePanelID, (int)value);
			}
		}

		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_AJAXContentPane_P_EnableAjax")]
        [DefaultValue(DefaultableBoolean.NotSet), NotifyParentProperty(true)]
		public DefaultableBoolean EnableAjax
		{
			get { return (DefaultableBoolean)GetValue( EnableAjaxID, 0 ); }
			set 
				{
					if (EnableAjax != value)
					_isContentModified = true;
					// Turning AJAX off drops the panel and trigger state, so the next instantiate
					// cannot reuse them.
					if (value == DefaultableBoolean.False)
					{
						_updatePanel = null;
						_shouldRenderAjaxTrigger = false;
					}
					SetValue(EnableAjaxID, (int)value); 
				}
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Builds the pane's child controls from the template. A ContentUrl of two or more
		/// characters means an iframe pane, so no panel or template is built.
		/// </summary>
		internal void InstantiateTemplate(bool ajax, bool dynamicUP, string triggerID, bool loadContent)
		{
			object[] oldParams = _paramsFromLastInstantiate;
			if (loadContent)
			{
				this.WasInstantiated = true;
			}
			if (oldParams == null)
			{
				// On the first call the arguments are stored; later calls update this same array
				// in place.
				oldParams = _paramsFromLastInstantiate = new object[] { ajax, dynamicUP, triggerID, loadContent };
			}
			else
			{
				if (!_isContentModified
					&& (bool)oldParams[0] == ajax
					&& (bool)oldParams[1] == dynamicUP
					&& (string)oldParams[2] == triggerID
					&& (bool)oldParams[3] == loadContent)
				{
					return;
				}
				// Arguments changed or content modified: forget the old panel before rebuilding.
				_shouldRenderAjaxTrigger = false;
				_updatePanel = null;
				oldParams[0] = ajax;
				oldParams[1] = dynamicUP;
				oldParams[2] = triggerID;
				oldParams[3] = loadContent;
			}
			// The built content now matches the stored arguments.
			_isContentModified = false;

			DefaultableBoolean enableAjax = this.EnableAjax;
			ITemplate template = null;
			// URLs shorter than two characters count as empty, matching the Length > 1 iframe test
			// in RenderContents.
			if (this.ContentUrl.Length < 2)
			{
				if (_updatePanel != null) return;

				template = this.Template;

				// EnableAjax True or False overrides the argument, while NotSet keeps it. Example:
				// ajax=false with EnableAjax=True gives ajax=true, and dynamicUP then follows
				// EnableDynamicUpdatePanel or the argument.
				if (enableAjax == DefaultableBoolean.True) ajax = true;
				else if (enableAjax == DefaultableBoolean.False) ajax = false;

				if (!ajax)
					dynamicUP = false;
				else
				{
					DefaultableBoolean ep = EnableDynamicUpdatePanel;
					if (ep == DefaultableBoolean.True) dynamicUP = true;
					else if (ep == DefaultableBoolean.False) dynamicUP = false;
				}
			}
			else
			{
				_updatePanel = null;
				_shouldRenderAjaxTrigger = false;
				ajax = dynamicUP = false;
			}
			// Build only when there is a template to instantiate or a panel to create. The
			// container is emptied first, so repeated calls do not duplicate controls.
			if (template != null || dynamicUP)
			{
				TemplateContainer tc = this.TemplateContainer;
				Control insertIn = tc;
				
				if (tc.HasControls()) { tc.Controls.Clear(); }

				string address = FullAddress;
				// The container and panel IDs are 'tmpl' and 'up' followed by the pane's
				// FullAddress.
				tc.ID = "tmpl" + address;

				if (dynamicUP)
				{
					_updatePanel = new UpdatePanel();
					// In Conditional mode the panel refreshes only when one of its triggers fires
					// or it is updated explicitly, not on every async postback.
					_updatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
					_updatePanel.ID = "up" + address;
					_shouldRenderAjaxTrigger = false;
					tc.Controls.Add(_updatePanel);
					// Template content then goes inside the panel rather than directly into the
					// container.
					insertIn = _updatePanel.ContentTemplateContainer;
				}

				// With loadContent false, only the empty panel is created.
				if (loadContent && template != null)
					template.InstantiateIn(insertIn);

				// The container is added as a child once and stays there across rebuilds.
				if ((object)tc.Parent != this)
				{
					this.Controls.Add(tc);
				}
			}
			else if (this.HasTemplate && this.TemplateContainer.HasControls())
			{
				// With no template and no panel, remove content left over from a previous build.
				this.TemplateContainer.Controls.Clear();
			}

			// AJAX was requested but no panel was created, so look among the direct children (or
			// the template container's) for an UpdatePanel placed there by the page.
			if (ajax && _updatePanel == null && this.HasControls())
			{
				ControlCollection controls = this.Controls;
				if (this.HasTemplate) controls = this.TemplateContainer.Controls;

				int count = controls.Count;
				for (int i = 0; i < count; i++)
				{
					if (controls[i] is UpdatePanel)
					{
						_updatePanel = (UpdatePanel)controls[i];
						break;
					}
				}

				// If none is found, run again with dynamicUP true and the stored ajax argument, to
				// request a dynamically created panel.
				if (_updatePanel == null)
				{
					InstantiateTemplate((bool)oldParams[0], true, triggerID , loadContent);
					return;
				}
			}

			// Once per panel, add a hidden empty span whose id is triggerID inside the panel's
			// content.
			if (!_shouldRenderAjaxTrigger && _updatePanel != null && triggerID != null)
			{
				_shouldRenderAjaxTrigger = true;
				
				StringBuilder builder = new StringBuilder("<span style=\"display:none;visibility:hidden\" id=\"");
				builder.Append(triggerID).Append("\"></span>");
				LiteralControl trigger = new LiteralControl(builder.ToString());
				
				_updatePanel.ContentTemplateContainer.Controls.Add(trigger);
			}
		}

		/// <summary>
		/// Called when UserControlUrl changes. It clears the built content and sets the modified
		/// flag so the replay cannot take the early return, then rebuilds with the last arguments.
		/// It does nothing before the first instantiate.
		/// </summary>
		protected internal override void UserControlChanged()
		{
			object[] paramsFromLastInstantiate = _paramsFromLastInstantiate;
			if (paramsFromLastInstantiate == null) return;

			if (this.HasTemplate && this.TemplateContainer.HasControls())
			{
				this.TemplateContainer.Controls.Clear();
			}

			if (_updatePanel != null) { _updatePanel = null; }

			_isContentModified |= true;

			this.InstantiateTemplate((bool)paramsFromLastInstantiate[0], (bool)paramsFromLastInstantiate[1]
				, (string)paramsFromLastInstantiate[2], (bool)paramsFromLastInstantiate[3] );
		}
		#endregion
	}
}
