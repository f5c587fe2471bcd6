// Missing framework core written from its callers: the RunBot that holds a control's state and runs its life cycle,
// and the small interfaces and helpers around it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>What every library control exposes to its helpers.</summary>
	public interface IControlMain
	{
		/// <summary>
		/// The bot that holds this control's state and runs its life-cycle steps.
		/// </summary>
		RunBot RunBot { get; }
		/// <summary>
		/// Parent for the item template containers created by InstantiateTemplate(UIObject,
		/// ITemplate).
		/// </summary>
		Control TemplateContainerControl { get; }
	}

	/// <summary>A control that answers callbacks.</summary>
	public interface IControlCallback
	{
		/// <summary>
		/// RunBot.HandleRaiseCallbackEvent calls this first with a new CallbackObject holding the
		/// argument, then CallbackRender with the same object.
		/// </summary>
		void CallbackCreated(CallbackObject callbackObject);
		void CallbackRender(CallbackObject callbackObject);
		void RaiseCallbackEvent(string argument);
	}

	/// <summary>A component that holds a licence.</summary>
	public interface IUltraLicensedComponent
	{
		UltraLicense License { get; }
	}

	/// <summary>The data of one callback: arguments in, values to return out.</summary>
	public class CallbackObject
	{
		private readonly ArrayList _returnList = new ArrayList();
		private readonly Hashtable _properties = new Hashtable();
		private readonly Dictionary<string, object> _context = new Dictionary<string, object>();

		public CallbackObject() { }

		public CallbackObject(string argument) { Argument = argument; }

		public string Argument { get; set; }
		public string Type { get; set; }
		public string ID { get; set; }
		public object Owner { get; set; }
		public CallbackObject Parent { get; set; }
		public ArrayList ReturnList { get { return _returnList; } }
		public Hashtable Properties { get { return _properties; } }
		public Dictionary<string, object> Context { get { return _context; } }
	}

	/// <summary>The browser making the request.</summary>
	public class UserAgentInfo
	{
		private readonly string _ua;

		/// <summary>
		/// A missing user agent is kept as "", so every check returns false.
		/// </summary>
		public UserAgentInfo(string userAgent) { _ua = userAgent ?? string.Empty; }

		/// <summary>
		/// Case-insensitive substring test over the whole agent string.
		/// </summary>
		private bool Has(string s) { return _ua.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0; }
		/// <summary>
		/// "Trident/" also matches IE agents that do not contain "MSIE".
		/// </summary>
		public bool IsIE { get { return Has("MSIE") || Has("Trident/"); } }
		public bool IsIE6 { get { return Has("MSIE 6"); } }
		public bool IsIE7Compat { get { return Has("MSIE 7"); } }
		public bool IsIE9 { get { return Has("MSIE 9"); } }
		/// <summary>
		/// Excludes agents that say "like Gecko", such as WebKit and newer Trident ones.
		/// </summary>
		public bool IsMozilla { get { return Has("Gecko/") && !Has("like Gecko"); } }
		/// <summary>
		/// Chrome agents also contain "Safari", so they are excluded.
		/// </summary>
		public bool IsSafari { get { return Has("Safari") && !Has("Chrome"); } }
		public bool IsWebCrawler() { return Has("bot") || Has("crawler") || Has("spider") || Has("slurp"); }
		public override string ToString() { return _ua; }
	}

	/// <summary>
	/// Keeps the state of a control (properties, client events, posted events) and runs the steps of its life cycle.
	/// </summary>
	public class RunBot : ObjectBase
	{
		private readonly IControlMain _controlMain;
		private StyleBot _styleBot;
		private ClientEventsBase _clientEvents;
		private readonly List<Pair> _eventList = new List<Pair>();
		private UserAgentInfo _userAgent;
		private CustomAJAXResponse _customAjaxResponse;
		private AjaxIndicator _ajaxIndicator;
		/// <summary>
		/// Computed once by InitializeXAttributes and then cached.
		/// </summary>
		private string _xAttributeHash;

		/// <summary>
		/// Passes false: the bot does not track view state until TrackViewState is called on it.
		/// </summary>
		public RunBot(IControlMain controlMain) : base(false)
		{
			_controlMain = controlMain;
		}

		#region Properties
		/// <summary>
		/// Null when the owner is not a WebControl; the members below then give null or empty
		/// values.
		/// </summary>
		public WebControl Control { get { return _controlMain as WebControl; } }
		public IControlMain ControlMain { get { return _controlMain; } }
		public Page Page { get { return Control == null ? null : Control.Page; } }

		public StyleBot StyleBot
		{
			get
			{
				// Created on first use through CreateStyleBot, so overrides of AppStyleInfo take
				// effect there.
				if (_styleBot == null)
					_styleBot = CreateStyleBot();
				return _styleBot;
			}
		}

		protected virtual StyleBot CreateStyleBot()
		{
			return new StyleBot(this, AppStyleInfo());
		}

		protected virtual AppStyleInfo AppStyleInfo()
		{
			// Default style info is named after the control's type, or "Control" when there is no
			// control, and has no roles.
			return new AppStyleInfo(Control == null ? "Control" : Control.GetType().Name, string.Empty, string.Empty, new RoleInfo[0]);
		}

		public ClientEventsBase ClientEvents
		{
			get { return _clientEvents; }
			set { _clientEvents = value; }
		}

		/// <summary>
		/// True only after ClientEvents has been assigned.
		/// </summary>
		public bool HasClientEvents { get { return _clientEvents != null; } }

		/// <summary>Events found while loading post data, raised in RaisePostDataChangedEvent.</summary>
		public List<Pair> EventList { get { return _eventList; } }

		public UserAgentInfo UserAgent
		{
			get
			{
				if (_userAgent == null)
				{
					// Read once and cached for the bot's lifetime. Without an HTTP context or
					// request, every browser check is false.
					HttpContext c = HttpContext.Current;
					_userAgent = new UserAgentInfo(c == null || c.Request == null ? null : c.Request.UserAgent);
				}
				return _userAgent;
			}
		}

		public bool DesignMode
		{
			get
			{
				ControlMain cm = Control as ControlMain;
				// Having no HttpContext at all counts as design mode, as does a ControlMain whose
				// IsDesignMode is true.
				return HttpContext.Current == null || (cm != null && cm.IsDesignMode);
			}
		}

		public bool IsCallback
		{
			get { return Page != null && Page.IsCallback; }
		}

		public virtual string StyleSetName
		{
			get { return GetValue<string>("StyleSetName", string.Empty); }
			set { SetValue("StyleSetName", value); }
		}

		public virtual string StyleSetPath
		{
			get { return GetValue<string>("StyleSetPath", string.Empty); }
			set { SetValue("StyleSetPath", value); }
		}

		public virtual bool EnableEmbeddedJavaScript
		{
			// Defaults to true when never set.
			get { return GetValue<bool>("EnableEmbeddedJavaScript", true); }
			set { SetValue("EnableEmbeddedJavaScript", value); }
		}

		public AjaxIndicator AjaxIndicator
		{
			get
			{
				if (_ajaxIndicator == null)
				{
					_ajaxIndicator = new AjaxIndicator();
					// Created lazily; if the bot is already tracking, the new indicator tracks
					// too, so its later changes are saved.
					if (IsTrackingViewState)
						((IStateManager)_ajaxIndicator).TrackViewState();
				}
				return _ajaxIndicator;
			}
		}

		protected virtual bool SupportsAjaxIndicator { get { return false; } }

		public string InsecureSubmitTokensAsString
		{
			// The tokens are kept in view state as one '|'-separated string.
			get { return GetValue<string>("InsecureSubmitTokens", string.Empty); }
			set { SetValue("InsecureSubmitTokens", value); }
		}

		public string[] InsecureSubmitTokens
		{
			get
			{
				string s = InsecureSubmitTokensAsString;
				// For example, "a|b" gives {"a","b"}; an empty string gives an empty array rather
				// than {""}.
				return s.Length == 0 ? new string[0] : s.Split('|');
			}
			// Null stores the empty string, which reads back as no tokens.
			set { InsecureSubmitTokensAsString = value == null ? string.Empty : string.Join("|", value); }
		}

		public CustomAJAXResponse CustomAJAXResponse
		{
			get
			{
				// Created lazily and never saved with the bot's view state.
				if (_customAjaxResponse == null)
					_customAjaxResponse = new CustomAJAXResponse();
				return _customAjaxResponse;
			}
		}

		public Unit WidthOfControl { get { return Control == null ? Unit.Empty : Control.Width; } }
		public Unit HeightOfControl { get { return Control == null ? Unit.Empty : Control.Height; } }

		/// <summary>False when a parent control is disabled.</summary>
		public bool ParentEnabled
		{
			get
			{
				// Walks every ancestor, skipping parents that are not WebControls; the control's
				// own Enabled is not checked.
				Control c = Control == null ? null : Control.Parent;
				while (c != null)
				{
					WebControl wc = c as WebControl;
					if (wc != null && !wc.Enabled)
						return false;
					c = c.Parent;
				}
				return true;
			}
		}

		protected virtual bool DeferLoadPostDataProcessing { get { return false; } }

		/// <summary>This bot (the name the control bots use for it).</summary>
		protected RunBot ControlBot { get { return this; } }

		/// <summary>Client state parts read from the posted state field.</summary>
		protected bool _loadClientDataCalled;
		protected bool _deferLoadPostDataProcessing;
		protected object[] CollectionData { get; set; }
		protected object AdditionalClientState { get; set; }
		protected object[] TransactionLists { get; set; }
		protected object[] PositionalClientProperties { get; set; }
		/// <summary>
		/// Set by HandleLoadViewState.
		/// </summary>
		protected bool LoadViewStateCalled { get; private set; }

		/// <summary>A posted positional client property, read before the others are applied.</summary>
		protected object PreFetchPositionalClientProperty(int index)
		{
			object[] p = PositionalClientProperties;
			// Null when nothing was posted or the index is out of range.
			return p != null && index >= 0 && index < p.Length ? p[index] : null;
		}
		protected virtual bool IsClientStateDirty { get { return false; } }
		#endregion

		#region Scripts
		/// <summary>The library's client scripts are not part of this build; nothing is registered.</summary>
		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			return new List<ScriptReference>();
		}

		protected virtual void RegisterScripts(List<ScriptReference> scriptReferences) { }

		protected virtual void RegisterIScriptControlScript(Control c, ArrayList scripts) { }

		public ScriptReference ResolveScriptReference(string name, string obfuscatedName, string fileName)
		{
			return new ScriptReference(fileName);
		}

		public ScriptReference ResolveScriptReference(object owner, string name, string obfuscatedName, string fileName)
		{
			return ResolveScriptReference(name, obfuscatedName, fileName);
		}

		protected internal virtual void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor) { }

		/// <summary>No client objects are created, since their scripts are not shipped.</summary>
		public virtual void RegisterScriptDescriptors() { }

		protected virtual void WriteClientEvents(StringBuilder builder)
		{
			if (_clientEvents != null)
				_clientEvents.Render(builder);
		}

		protected virtual void WriteClientCollections(StringBuilder builder, ArrayList collections) { }

		/// <summary>Writes the client state of a list of objects.</summary>
		protected void WriteClientObjects(StringBuilder builder, ArrayList objects)
		{
			builder.Append('[');
			// Writes each object's client state, or null for objects without IClientState. For
			// example, two objects where only the first has state give [<state>,null]; a null or
			// empty list gives [].
			for (int i = 0; objects != null && i < objects.Count; i++)
			{
				if (i > 0)
					builder.Append(',');
				IClientState o = objects[i] as IClientState;
				if (o != null)
					o.WriteClientState(builder);
				else
					builder.Append("null");
			}
			builder.Append(']');
		}

		/// <summary>Writes the control's client properties.</summary>
		protected void WriteClientProperties(StringBuilder builder)
		{
			// The control's properties are written in ObjectBase's client state format.
			WriteClientState(builder);
		}
		#endregion

		#region Life cycle
		public virtual void HandleOnInit(HttpContext context)
		{
			// Asks the page for control state on every init; skipped when there is no page or
			// control.
			if (Page != null && Control != null)
				Page.RegisterRequiresControlState(Control);
		}

		public virtual void HandlePreRender() { }

		public virtual void HandleRenderContents(HtmlTextWriter writer, RendererBase renderer)
		{
			if (renderer != null)
				renderer.RenderContents(writer);
		}

		public virtual void HandleSaveViewState() { }

		public virtual void HandleLoadViewState() { LoadViewStateCalled = true; }

		/// <summary>Reads the posted client state field and lets the control pick its values.</summary>
		protected internal virtual bool HandleLoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			if (Control == null || postCollection == null)
				return false;
			// The posted field is looked up by UniqueID plus ClientStateIDSuffix first, then by
			// ClientID plus the suffix.
			string state = postCollection[Control.UniqueID + RendererBase.ClientStateIDSuffix] ?? postCollection[Control.ClientID + RendererBase.ClientStateIDSuffix];
			if (!string.IsNullOrEmpty(state))
			{
				// The pre-load step runs before the main load, so subclasses can take values out
				// of the state early.
				PreLoadAdditionalClientState(state);
				LoadAdditionalClientState(state);
			}
			// Runs even when no state was posted.
			LoadTransactionList(DeferLoadPostDataProcessing);
			// True when loading queued events. Under the ASP.NET post-data contract, only handlers
			// that return true get RaisePostDataChangedEvent, so queued events are raised later.
			return _eventList.Count > 0;
		}

		protected virtual void PreLoadAdditionalClientState(object state) { }
		protected virtual void LoadAdditionalClientState(object state) { }
		protected virtual void LoadTransactionList(bool deferLoadPostDataProcessing) { LoadClientObjectsTransactionList(); }
		public virtual void LoadClientData() { }

		protected internal virtual void HandleRaisePostDataChangedEvent()
		{
			RaisePostDataChangedEvent();
			// Cleared after raising, so the same events are not raised twice.
			_eventList.Clear();
		}

		protected virtual void RaisePostDataChangedEvent() { }

		public virtual void HandleRaiseCallbackEvent(string argument)
		{
			IControlCallback cb = _controlMain as IControlCallback;
			// Controls that do not implement IControlCallback ignore callbacks.
			if (cb == null)
				return;
			// The control is set as owner, so callback handlers can reach it through the object.
			CallbackObject o = new CallbackObject(argument);
			o.Owner = _controlMain;
			cb.CallbackCreated(o);
			cb.CallbackRender(o);
		}
		#endregion

		#region Templates
		public virtual Control CreateTemplateContainerControl()
		{
			// The fixed ID "tmpl" keeps the naming of child controls the same on every request.
			TemplateContainer tc = new TemplateContainer(Control);
			tc.ID = "tmpl";
			if (Control != null)
				Control.Controls.Add(tc);
			return tc;
		}

		/// <summary>Instantiates a template into a container control and lets the control see it.</summary>
		public void InstantiateTemplate(Control container, ITemplate template)
		{
			if (container == null || template == null)
				return;
			template.InstantiateIn(container);
			TemplateContainer tc = container as TemplateContainer;
			// Only TemplateContainer instances reach TemplateInstantiated.
			if (tc != null)
				TemplateInstantiated(tc);
		}

		public void InstantiateTemplate(TemplateContainer container, ITemplate template)
		{
			InstantiateTemplate((Control)container, template);
		}

		/// <summary>Instantiates an item's template into a container kept under the control's template container.</summary>
		public void InstantiateTemplate(UIObject item, ITemplate template)
		{
			// An item that already has a template is skipped, so repeated calls do not add a
			// second container.
			if (item == null || template == null || item.HasTemplate)
				return;
			TemplateContainer tc = new TemplateContainer(item);
			string address = item.FullAddress;
			// The ID comes from the item's address with dots replaced, so "0.3" gives "tmpl0_3";
			// an item without an address uses its type name.
			tc.ID = "tmpl" + (string.IsNullOrEmpty(address) ? item.GetType().Name : address.Replace('.', '_'));
			template.InstantiateIn(tc);
			// Assigned to the item before the container joins the control tree.
			item.TemplateContainer = tc;
			IControlMain cm = _controlMain;
			// Without a template container control, the container stays outside the control tree.
			if (cm != null && cm.TemplateContainerControl != null)
				cm.TemplateContainerControl.Controls.Add(tc);
			TemplateInstantiated(tc);
		}

		protected virtual void TemplateInstantiated(TemplateContainer tc) { }
		#endregion

		#region X attributes
		/// <summary>Hash that tells this control's marker attributes apart from those of others on the page.</summary>
		public string XAttributeHash
		{
			get
			{
				if (_xAttributeHash == null)
					InitializeXAttributes();
				return _xAttributeHash;
			}
		}

		public void InitializeXAttributes()
		{
			string id = Control == null ? string.Empty : Control.ClientID ?? string.Empty;
			// Casting to uint keeps the remainder non-negative, so the result is the text of a
			// number from 0 to 9999. Calling this again recomputes it from the current ClientID.
			_xAttributeHash = ((uint)id.GetHashCode() % 10000).ToString(CultureInfo.InvariantCulture);
		}

		public void AddXAttribute(HtmlTextWriter writer, string attribute, string value)
		{
			if (writer == null || string.IsNullOrEmpty(attribute))
				return;
			// A null value is written as an empty attribute; a null writer or empty name writes
			// nothing.
			writer.AddAttribute(attribute, value ?? string.Empty);
		}

		public void AddXAttributeToClassName(HtmlTextWriter writer, string className, string attribute, string val)
		{
			// The class attribute is added only when a class name is given; the marker attribute
			// is added either way.
			if (!string.IsNullOrEmpty(className))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
			AddXAttribute(writer, attribute, val);
		}

		/// <summary>Name/value pairs as HTML attribute text: name="value" ...</summary>
		public virtual string GetXAttributeString(params string[] attributes)
		{
			StringBuilder sb = new StringBuilder();
			// Reads name/value pairs and ignores a trailing name without a value. For example,
			// ("a","1","b",null) gives a="1" b="", with values attribute-encoded and names written
			// as given.
			for (int i = 0; attributes != null && i + 1 < attributes.Length; i += 2)
			{
				if (sb.Length > 0)
					sb.Append(' ');
				sb.Append(attributes[i]).Append("=\"").Append(HttpUtility.HtmlAttributeEncode(attributes[i + 1] ?? string.Empty)).Append('"');
			}
			return sb.ToString();
		}

		/// <summary>The value part of marker attributes: the values joined by spaces.</summary>
		public string GetXAttributeValue(params string[] attributes)
		{
			StringBuilder sb = new StringBuilder();
			// Takes only the odd positions, so ("a","1","b","2") gives "1 2"; the values are not
			// encoded.
			for (int i = 1; attributes != null && i < attributes.Length; i += 2)
			{
				if (sb.Length > 0)
					sb.Append(' ');
				sb.Append(attributes[i]);
			}
			return sb.ToString();
		}
		#endregion

		#region View state
		protected override void TrackViewState()
		{
			base.TrackViewState();
			// Keeps an existing indicator's tracking in step with the bot's.
			if (_ajaxIndicator != null)
				((IStateManager)_ajaxIndicator).TrackViewState();
		}

		protected override object SaveViewState()
		{
			object b = base.SaveViewState();
			object a = _ajaxIndicator == null ? null : ((IStateManager)_ajaxIndicator).SaveViewState();
			// Saves nothing when neither part has state; otherwise it saves a Pair with null in
			// the empty slot.
			if (b == null && a == null)
				return null;
			return new Pair(b, a);
		}

		protected override void LoadViewState(object savedState)
		{
			// State that is not a Pair is handed whole to the base class.
			Pair p = savedState as Pair;
			if (p == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(p.First);
			// The getter creates the indicator when state for it arrives.
			if (p.Second != null)
				((IStateManager)AjaxIndicator).LoadViewState(p.Second);
		}
		#endregion
	}
}
