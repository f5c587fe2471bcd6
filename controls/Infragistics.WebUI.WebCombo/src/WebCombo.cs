/*
 * Implements a server-side combo box whose drop-down list is a child UltraWebGrid. Most state
 * lives in one RenderProps object (rp): the grid, styles, selection and display and data values.
 * The drop-down layout and renderers get the same rp, and most public properties simply forward to
 * rp or rp.grid. The constructor builds the grid and wires its events back to the combo. OnInit
 * applies defaults, OnLoad decides whether to bind, LoadPostData and RaisePostDataChangedEvent
 * turn the posted field into a selection and the SelectedRowChanged event, and XmlHTTP requests
 * rebind with a temporary filter and sort. OnPreRender registers scripts and the load-on-demand
 * mode, and Render hands output to a renderer chosen from the requesting browser.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data;
using System.Xml;
using System.IO;
using System.Drawing.Design;
using System.Drawing;

using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Util.Serialization;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.WebControls;


namespace Infragistics.WebUI.WebCombo
{
	using UltraWebGrid = Infragistics.WebUI.UltraWebGrid.UltraWebGrid;
	using AppStyling = Infragistics.WebUI.Shared.AppStyling;
	[LicenseProvider(typeof(Infragistics.WebUI.Shared.UltraLicenseProvider))]
	[IntellisenseTargetNamespace("http://schemas.example/ASPNET/WebControls/WebCombo")]
	[Designer("Infragistics.WebUI.WebCombo.Design.WebComboDesigner, Infragistics.WebUI.WebCombo.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[UltraLicense("WebCombo")]
	[ToolboxData("<{0}:WebCombo runat=server></{0}:WebCombo>"), DefaultProperty("DropDownLayout"), DefaultEvent("SelectedRowChanged"), ToolboxBitmap(typeof(WebCombo))]
	public class WebCombo : System.Web.UI.WebControls.DataBoundControl, IPostBackDataHandler, IPostBackEventHandler, INamingContainer, Infragistics.WebUI.Shared.IUltraLicensedComponent, IProvidesEmbeddableEditor, IGetClientSideEvents, ICanDropDown, IProvideDesignTimeHtml, ISupportPresetSerialization, IWebPartField, IDataBindable, IProvideStyleSheet, IProvideAppStyling, IProvideDefaultStyles
	{
		/// <summary>
		/// Manifest resource names of the drop-button images. Four are PNG and one is a GIF; none
		/// of them is read inside this class.
		/// </summary>
		internal const string RES_DROP_IMG_XP1 = "Infragistics.WebUI.WebCombo.img.ig_cmboDownXP1.png";
		internal const string RES_DROP_IMG_XP2 = "Infragistics.WebUI.WebCombo.img.ig_cmboDownXP2.png";
		internal const string RES_DROP_IMG_1 = "Infragistics.WebUI.WebCombo.img.ig_cmboDown1.png";
		internal const string RES_DROP_IMG_2 = "Infragistics.WebUI.WebCombo.img.ig_cmboDown2.png";
		internal const string RES_DROP_IMG_XP1_DESIGNTIME = "Infragistics.WebUI.WebCombo.img.ig_cmboDownXP1.gif";

		/// <summary>
		/// The embedded script and its plain file name. OnPreRender passes both, with the
		/// JavaScriptFileName property, to ResolveAndRegisterClientScriptInclude under the key
		/// IGWebComboJS.
		/// </summary>
		internal const string JavaScriptFileNameResourcePath = "Infragistics.WebUI.WebCombo.js.ig_webcombo3_1.js";
		/// <summary>
		/// Used as the DefaultValue of JavaScriptFileName, so the designer treats a null property
		/// as the default and does not persist it.
		/// </summary>
		internal const string JavaScriptFileNameDefault = null; // can't override the common or it will break resolution of common within js file
		internal const string JavaScriptFileNameCommonDefault = null; // doing this to be consistent with other controls
		internal const string JS_FileNameDef = "ig_webcombo3_1.js";

		internal const string IMAGE_PATH_DEFAULT = "/ig_common/images/";

		/// <summary>
		/// Shared render state. The constructor gives the same instance to DropDownLayout, and
		/// getRenderer gives it to each renderer, so whatever is set on rp is what gets rendered
		/// and what is saved as the second half of view state.
		/// </summary>
		internal RenderProps rp;
		private DropDownLayout _layout;
		/// <summary>
		/// Snapshot fields. LoadPostData fills them from rp before the posted values overwrite rp,
		/// and RaisePostDataChangedEvent compares against them to decide whether SelectedRowChanged
		/// fires.
		/// </summary>
		private string oldDisplayValue;
		private object oldDataValue;
		private UltraGridRow oldSelectedRow;
		/// <summary>
		/// Backing field for DummyData. The property getter ignores it outside design mode.
		/// </summary>
		private bool dummyData;

		#region Preset Serialization
		/// <summary>
		/// Cache for the preset mask document. It stays null until a load succeeds.
		/// </summary>
		System.Xml.XmlDocument	filterDoc = null;

		XmlDocument ISupportPresetSerialization.FilterDocument
		{
			// Loads the embedded WebComboPresetMask.xml once and returns the cached document
			// afterwards. If the resource is missing, the getter returns null without caching, so
			// the next call tries again. Any exception during loading is swallowed and leaves
			// filterDoc null, so the caller gets null rather than an error. The finally block
			// closes both the XmlTextReader and the underlying stream on every path.
			get 
			{
				if (this.filterDoc != null)
					return this.filterDoc;


				XmlDocument doc = null;
 
				Stream reader = null;
				XmlTextReader xmlReader = null;
				try
				{           
					//Get the Mask off of the file
					reader = typeof(WebCombo).Assembly.GetManifestResourceStream("Infragistics.WebUI.WebCombo.WebComboPresetMask.xml");
					if (reader == null)
						return null;
					xmlReader = new XmlTextReader(reader);
             
					if (xmlReader != null)
					{
						doc = new XmlDocument();
						doc.Load(xmlReader);
					}
                
					filterDoc = doc;
				}
				catch (Exception) {}
				finally
				{
					if (xmlReader != null)
						xmlReader.Close();
 
					xmlReader = null;
 
					if (reader != null)
						reader.Close();
 
					reader = null;
				}
				return filterDoc;
			}
		}

		/// <summary>
		/// All three SavePreset overloads pass the combo itself to Serializer.SavePreset; they
		/// differ only in the destination (file path, TextWriter or Stream).
		/// </summary>
		public void SavePreset(string filePath, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset(this, filePath, name, desc, presetType);
		}

		public void SavePreset(TextWriter textWriter, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset(this, textWriter, name, desc, presetType);
		}

		public void SavePreset(Stream stream, string name, string desc, PresetType presetType)
		{
			Serializer.SavePreset(this, stream, name, desc, presetType);
		}

		// Loading Presets
		public void LoadPreset(string filePath, bool reset)
		{
			// Like the SavePreset overloads, the LoadPreset overloads pass the combo to
			// Serializer.LoadPreset and differ only in the source. The reset flag is passed
			// through unchanged.
			Serializer.LoadPreset(this, filePath, reset);
		}

		public void LoadPreset(Stream stream, bool reset)
		{
			Serializer.LoadPreset(this, stream, reset);
		}

		public void LoadPreset(TextReader reader, bool reset)
		{
			Serializer.LoadPreset(this, reader, reset);
		}


		#endregion Preset Serialization

		/// <summary>
		/// Text of the prompt row. AddPrompt fills it from the parent grid column's
		/// ValueList.Prompt when it is still empty, and inserts it as the first row of the
		/// drop-down.
		/// </summary>
		internal string prompt = "";
		/// <summary>
		/// Raw posted field value, kept exactly as LoadPostData received it.
		/// </summary>
		private string _value = "";
		/// <summary>
		/// Stays true until an InitializeDataSource handler runs without cancelling. While it is
		/// true, OnInitializeDataSource raises DataBinding and the event; afterwards it only
		/// reports whether a handler exists.
		/// </summary>
		private bool firstTimeInit = true;

		#region Constructors
		/// <summary>
		/// The order matters. rp must exist before DropDownLayout receives it, and
		/// CreateChildControls stores the grid in rp.grid, so Rows, Columns and the grid-forwarding
		/// properties work before OnInit. The license from LicenseManager.Validate is kept so
		/// Dispose can release it.
		/// </summary>
		public WebCombo()
		{	
			this.rp = new RenderProps();
			this.rp.combo = this;

			this._layout = new DropDownLayout(this.rp);
			this.CreateChildControls();
			this.license = LicenseManager.Validate(typeof(WebCombo), this) as UltraLicense;

		}

		/// <summary>
		/// Chains to the parameterless constructor, so the grid already exists when the ID is set.
		/// OnInit later prefixes the grid's ID with this ID.
		/// </summary>
		public WebCombo(string comboId) : this()
		{
			this.ID = comboId;
		}
		#endregion //Constructors

		#region Init and Load
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.Control_Load();
		}

		protected override void OnInit(EventArgs e)
		{
			// App styling is handled before base.OnInit. Next, the grid is renamed only while its
			// ClientID is still exactly "_Grid". For example, a combo with ID "cboCity" gives its
			// grid the ID "cboCity__Grid", which keeps grids of several combos on one page apart.
			this.WebAgent.HandleAppStylingOnInit(this);

			// Give the child grid a unique id based on the combo's id.
			if (rp != null && rp.grid != null && rp.grid.ClientID == "_Grid")
				rp.grid.ID = this.ID + "_" + rp.grid.ID;

			base.OnInit(e);
			this.Control_Init();
		}

		private void Control_Init()
		{
			this.InitializeCombo();
		}

		/// <summary>
		/// Throws when XmlHTTP load-on-demand is on but nothing can supply rows. That means: no
		/// InitializeDataSource handler, no DataSourceID, and the current request is not the grid's
		/// own XmlHttp request.
		/// </summary>
		private void Control_Load()
		{
			if (rp.EnableXmlHTTP && this.initializeDataSource == null && !this.IsBoundUsingDataSourceID && !rp.grid.IsXmlHttpRequest)
				throw new Exception(SR.GetString("LD_WebCombo_LoadOnDemand_Xml_Settings"));

			ColumnsCollection columns = this.Columns;
			int columnCount = columns.Count;
			// Passes DataSourceID to the grid as BoundDataSourceID unless there is exactly one
			// column whose caption is the default header text or "Databound Col0". For example,
			// three design-time columns, or one column captioned "City", both copy the ID.
			if (columnCount == 0
				|| (columnCount == 1 && columns[0].Header.Caption != SR.GetString("DefaultColumnHeaderText") && columns[0].Header.Caption != "Databound Col0")
				|| columnCount > 1)
				rp.grid.BoundDataSourceID = this.DataSourceID;

			// Automatic binding is considered only on the first request, or on a postback where
			// LoadPostData was not called, and only while the grid has no rows.
			if (!this.Page.IsPostBack || !this.bLoadedPostData)
			{
				if (this.Rows.Count == 0)
				{
					bool cancelBinding = false;
					// Because && binds tighter than ||, binding is cancelled when
					// OnInitializeDataSource returns true, or when the combo is neither
					// DataSourceID-bound nor given a DataSource. With no handler and no
					// DataSourceID, OnInitializeDataSource returns true, so nothing is bound here
					// even if DataSource was set in Page_Load; that page must call DataBind
					// itself.
					cancelBinding |= rp.grid.OnInitializeDataSource() || !this.IsBoundUsingDataSourceID && this.DataSource == null;

					// A DataSourceID-bound combo on a postback is always rebound here, whatever
					// the checks above decided.
					if (this.IsBoundUsingDataSourceID && this.Page != null && this.Page.IsPostBack)
						cancelBinding = false;

					if (!cancelBinding)
						this.DataBind();
				}
			}
		}
		#endregion //Init and Load

		#region Object Overrides
		private UltraLicense license = null;
		Infragistics.WebUI.Shared.UltraLicense Infragistics.WebUI.Shared.IUltraLicensedComponent.License { get { return this.license; } }

		/// <summary>
		/// Gives WebControl rp.Style as its control style instead of a new Style object.
		/// </summary>
		protected override System.Web.UI.WebControls.Style CreateControlStyle()
		{
			return this.rp.Style;
		}

		/// <summary>
		/// Releases the license obtained in the constructor and nulls the field, so a second
		/// Dispose skips it.
		/// </summary>
		public override void Dispose()
		{
			if (this.license != null)
			{
				this.license.Dispose();
				this.license = null;
			}
			base.Dispose();
		}
		#endregion

		#region Control Overrides

		#region IUltraControlElement Members

		#region About

		/// <summary>
		/// Provides design time access to control version numbers.
		/// </summary>
		[Editor("Infragistics.WebUI.Shared.AboutDialogEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[DesignOnly(true), ParenthesizePropertyName(true), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedCategory("LC_Design"), LocalizedDescription("LD_WebCombo_P_Aboutgetreturn")]
		public object About
		{
			get { return null;  }
		}

		#endregion //About

		#region Version
		/// <summary>
		/// The Version of the control.
		/// </summary>
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public string Version
		{
			// Backed by rp. InitializeCombo treats a null Version as a newly dropped control and
			// sets it to "4.00".
			get
			{
				return rp.Version;
			}
			set
			{
				this.rp.Version = value;
			}
		}
		#endregion //Version

		#region Height
		/// <summary>
		/// The default of 22px matches the Unit.Pixel(22) that InitializeCombo applies when Height
		/// is empty. The setter mirrors the value into rp.Style; the rp check covers a call made
		/// before the constructor has created rp.
		/// </summary>
		[DefaultValue(typeof(Unit), "22px")]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
				if (rp != null)
					rp.Style.Height = value;
			}
		}
		#endregion

		#region Width
		/// <summary>
		/// The default of 200px matches the Unit.Pixel(200) fallback in InitializeCombo. As with
		/// Height, the value is mirrored into rp.Style.
		/// </summary>
		[DefaultValue(typeof(Unit), "200px")]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
				if (rp != null)
					rp.Style.Width = value;
			}
		}
		#endregion Width


		#region BorderColor
		/// <summary>
		/// Like Width and Height, each border and color override writes the base property and then
		/// copies the value into rp.Style, where the renderer reads it.
		/// </summary>
		public override Color BorderColor
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				base.BorderColor = value;
				if (rp != null)
					rp.Style.BorderColor = value;
			}
		}
		#endregion BorderColor

		#region BorderStyle
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
				if (rp != null)
					rp.Style.BorderStyle = value;
			}
		}
		#endregion BorderStyle

		#region BorderWidth
		public override Unit BorderWidth
		{
			get
			{
				return base.BorderWidth;
			}
			set
			{
				base.BorderWidth = value;
				if (rp != null)
					rp.Style.BorderWidth = value;
			}
		}
		#endregion BorderWidth

		#region BackColor
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				if (rp != null)
					rp.Style.BackColor = value;
			}
		}
		#endregion BackColor
 
		#region ForeColor
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				if (rp != null)
					rp.Style.ForeColor = value;
			}
		}
		#endregion ForeColor

		#endregion

		#endregion

		#region IGetClientSideEvents Members

		/// <summary>
		/// Returns rp's ClientSideEvents, or null when rp does not exist.
		/// </summary>
		object IGetClientSideEvents.GetClientSideEvents()
		{
			if (rp == null)
				return null;
			return rp.ClientSideEvents;
		}

		/// <summary>
		/// Returns the server ID, not ClientID, so naming containers are not reflected in this
		/// name.
		/// </summary>
		string IGetClientSideEvents.GetClientSideControlName()
		{
			return this.ID;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Wrapper over oldSelectedRow. LoadPostData sets it, and RaisePostDataChangedEvent
		/// compares the final SelectedRow with it by reference.
		/// </summary>
		private UltraGridRow OldSelectedRow
		{
			get
			{
				return this.oldSelectedRow;
			}
			set
			{
				this.oldSelectedRow = value;
			}
		}
		/// <summary>
		/// Stores the row in rp, makes it the grid's only selected row, and then copies the text of
		/// SelectedCell (the DataTextField column, else the first cell) into DisplayValue. The copy
		/// uses the row just stored, so the display text always comes from the new row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), LocalizedDescription("LD_WebCombo_P_SelectedRow")]
		public UltraGridRow SelectedRow
		{
			set
			{
				this.rp.SelectedRow	= value;
				this.EnsureChildControls(); 
				this.rp.grid.DisplayLayout.SelectedRows.Clear();
				this.rp.grid.DisplayLayout.SelectedRows.Add(value);
				if (SelectedCell != null)
					DisplayValue = SelectedCell.Text;
			}
			get
			{
				return this.rp.SelectedRow;
			}
		}

		/// <summary>
		/// Resolves the index against the grid's Rows and stores both the index and the row found
		/// in rp. A non-editable combo clears DisplayValue first, so when no row is found its text
		/// stays null; an editable one keeps its typed text. For example, SelectedIndex = 2 with
		/// DataTextField "Name" selects row 2 and sets DisplayValue to that row's Name text.
		/// </summary>
		[DefaultValue(-1), LocalizedCategory("LC_Data"), NotifyParentProperty(true), LocalizedDescription("LD_WebCombo_P_SelectedIndex")]
		public int SelectedIndex
		{
			set
			{
				this.rp.SelectedIndex = value;
				this.EnsureChildControls(); 
				UltraGridRow row = rp.grid.Rows[value];
				this.rp.SelectedRow = row;
				rp.grid.DisplayLayout.SelectedRows.Clear();
				if (!this.Editable)
					DisplayValue = null;
				if (row != null)
				{
					this.rp.grid.DisplayLayout.SelectedRows.Add(row);
					if (SelectedCell != null)
						DisplayValue = SelectedCell.Text;
				}
			}
			get
			{
				return this.rp.SelectedIndex;
			}
		}

		
		/// <summary>
		/// Picks the cell of the selected row in the DataTextField column. When DataTextField is
		/// empty, or no column has that key, it falls back to the row's first cell. Returns null
		/// when nothing is selected.
		/// </summary>
		[LocalizedDescription("LD_WebCombo_P_SelectedCell")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraGridCell SelectedCell
		{
			get
			{
				UltraGridCell selectedCell = null;
				UltraGridRow selectedRow = this.rp.SelectedRow;

				if (selectedRow == null)
					return null;

				UltraGridColumn dataColumn = null;

				if (this.rp.DataTextField != null && this.rp.DataTextField.Length > 0)
					dataColumn = this.Columns.FromKey(this.rp.DataTextField);

				if (dataColumn != null)
					selectedCell = selectedRow.Cells[dataColumn.Index];
				else
					selectedCell = selectedRow.Cells[0];
                
				return selectedCell;
			}
		}

		
		[DefaultValue(TypeAhead.Extended), NotifyParentProperty(true), LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_WebCombo_P_ComboTypeAhead")]
		public TypeAhead ComboTypeAhead
		{
			get
			{
				return rp.ComboTypeAhead;
			}
			set
			{
				// Suggest depends on EnableXmlHTTP. At design time, choosing Suggest while XmlHTTP
				// is off also turns on EnableXmlHTTP and Editable and reports each change to the
				// designer. At run time the same request just stores Suggest and leaves
				// EnableXmlHTTP unchanged.
				if (!this.EnableXmlHTTP 
					&& value == TypeAhead.Suggest)
				{
					// When ComboTypeAhead get sets to Suggest, the assoiciated propety
					// EnableXmlHTTP should be forced to true.
					//
					if (this.IsDesign 
						&& this.rp.combo != null)
					{
						this.EnableXmlHTTP = true;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["EnableXmlHTTP"], false, true);
						if ( ! this.Editable )
						{
							this.Editable = true;

							// Raise the component changed event for the Editable property.
							this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["Editable"], false, true);
						}

						this.rp.ComboTypeAhead = value;						
					}
					else
						this.rp.ComboTypeAhead = value;					
				}
				else
				{
					// On this path paging is switched off when Suggest is chosen while the pager
					// allows paging. The designer is told through RaiseComponentChanged, which
					// reports the change against DropDownLayout.
					this.rp.ComboTypeAhead = value;

					// If the ComboTypeAhead set to Suggest and AllowPaging is set to true then
					// set it to false automatically because when TypeAhead is set to Suggest
					// we have to do a server round trip every time a new character is typed
					// and in a round trip it's difficult to preserve the paging states.
					//
					if ( TypeAhead.Suggest == value && this.DropDownLayout.Pager.AllowPaging )
					{
						this.DropDownLayout.Pager.AllowPaging = false;

						// Raise the component changed event for the property so that the app
						// developer knows about the change.
						//
						this.RaiseComponentChanged();
					}
				}
			}
		}
		
		/// <summary>
		/// Editable decides whether typed text survives. SelectedIndex and DataBind keep
		/// DisplayValue only when it is true, RaisePostDataChangedEvent checks the posted text
		/// against the selected row, and CanEditType refuses editable combos whose text and value
		/// fields differ.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_WebCombo_P_Editable")]
		public bool Editable
		{
			get
			{
				return this.rp.Editable;
			}
			set
			{
				this.rp.Editable = value;
			}
		}
		
		/// <summary>
		/// InitializeCombo and SetDefaultStyleSettings fill this with White when it is empty, and
		/// ResetDefaultStyleSettings clears it again only while it is still White.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_WebCombo_P_SelForeColor")]
		public System.Drawing.Color SelForeColor
		{
			get
			{
				return this.rp.SelForeColor;
			}
			set
			{
				this.rp.SelForeColor = value;
			}
		}
		
		/// <summary>
		/// Defaults to DarkBlue under the same rules as SelForeColor.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_WebCombo_P_SelBackColor")]
		public System.Drawing.Color SelBackColor
		{
			get
			{
				return this.rp.SelBackColor;
			}
			set
			{
				this.rp.SelBackColor = value;
			}
		}
		
		/// <summary>
		/// The setter writes both the grid layout and rp, but the getter reads only rp.
		/// </summary>
		[NotifyParentProperty(true), EditorBrowsable(EditorBrowsableState.Never), LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_WebCombo_P_CompactRendering")]
		[Browsable(false)]
        [DefaultValue(true)]
		public bool CompactRendering
		{
			get
			{
				return this.rp.CompactRendering;
			}
			set
			{
				this.EnsureChildControls(); 
				rp.grid.DisplayLayout.CompactRendering = value;
				this.rp.CompactRendering = value;
			}
		}

		#region DropImage1

		/// <summary>
		/// The four drop-image paths are stored only in rp for the renderer. An empty string is the
		/// designer default.
		/// </summary>
		[NotifyParentProperty(true), LocalizedCategory("LC_Images"), LocalizedDescription("LD_WebCombo_P_DropImage1"), DefaultValue("")]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.WebCombo.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropImage1
		{
			get
			{
				return rp.DropImage1;
			}
			set
			{
				rp.DropImage1= value;
			}
		}
		#endregion

		#region DropImage2

		[DefaultValue(""), NotifyParentProperty(true), LocalizedCategory("LC_Images"), LocalizedDescription("LD_WebCombo_P_DropImage2")]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.WebCombo.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropImage2
		{
			get
			{
				return rp.DropImage2;
			}
			set
			{
				rp.DropImage2 = value;
			}
		}
		#endregion

		#region DropImageXP1

		[DefaultValue(""), NotifyParentProperty(true), LocalizedCategory("LC_Images"), LocalizedDescription("LD_WebCombo_P_DropImageXP1")]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.WebCombo.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropImageXP1
		{
			get
			{
				return rp.DropImageXP1;
			}
			set
			{
				rp.DropImageXP1 = value;
			}
		}
		#endregion

		#region DropImageXP2

		[DefaultValue(""), NotifyParentProperty(true), LocalizedCategory("LC_Images"), LocalizedDescription("LD_WebCombo_P_DropImageXP2")]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.WebCombo.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string DropImageXP2
		{
			get
			{
				return rp.DropImageXP2;
			}
			set
			{
				rp.DropImageXP2 = value;
			}
		}
		#endregion

		#region JavaScriptFileName

		/// <summary>
		/// Read by OnPreRender when it registers the combo script. An empty value leaves resolution
		/// to the embedded resource path and JS_FileNameDef.
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor("System.Web.UI.Design.UrlEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_WebCombo_P_JavaScriptFileName"), LocalizedCategory("LC_JavaScript"), DefaultValue(JavaScriptFileNameDefault)]
		public string JavaScriptFileName
		{
			get
			{
				return this.rp.JavaScriptFileName;
			}
			set
			{
				this.rp.JavaScriptFileName = value;
            
			}
		}
		#endregion

		#region JavaScriptFileNameCommon

		[LocalizedDescription("LD_WebCombo_P_JavaScriptFileNameCommon"), LocalizedCategory("LC_JavaScript"), Editor("System.Web.UI.Design.UrlEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)), DefaultValue(JavaScriptFileNameCommonDefault), NotifyParentProperty(true)]
		public string JavaScriptFileNameCommon
		{
			get
			{
				return this.rp.JavaScriptFileNameCommon;
			}
			// The setter does not update the grid. The grid receives the value only when
			// CreateChildControls or InitializeCombo copies it, and the latter runs during OnInit.
			set
			{
				this.rp.JavaScriptFileNameCommon = value;
            
			}
		}
		#endregion End JavaScriptFileNameCommon
		
		#region EnableXmlHTTP

		/// <summary>
		/// Indicates whether the combo box should check the server for new data when a character is typed in the textbox.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_WebCombo_P_EnableXmlHTTP")]
		public bool EnableXmlHTTP
		{
			get
			{
				return this.rp.EnableXmlHTTP;
			}
			set
			{
				// The drop-down's XmlLoadOnDemandType is set to Accumulative on every assignment,
				// whether true or false. OnPreRender later maps this flag to the grid's browser
				// level and LoadOnDemand mode.
				this.rp.EnableXmlHTTP = value;

				this.DropDownLayout.XmlLoadOnDemandType = ComboLoadOnDemandType.Accumulative;

				// If runtime XmlHttp is disabled then reset combo TypeAhead and paging
				if ( ! value )
				{
					// Switching XmlHTTP off undoes what depends on it. Suggest falls back to
					// Extended and paging is disabled, and both changes are reported to the
					// designer.
					if ( TypeAhead.Suggest == this.ComboTypeAhead )
					{
						this.ComboTypeAhead = TypeAhead.Extended;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["ComboTypeAhead"], TypeAhead.Suggest, TypeAhead.Extended);
					}

					if (null != this.DropDownLayout
						&& null != this.DropDownLayout.Pager
						&& this.DropDownLayout.Pager.AllowPaging)
					{
						// Set AllowPaging to false. 
						this.DropDownLayout.Pager.AllowPaging = false;

						// Raise the component changed event for the property so that the app
						// developer knows about the change.
						//
						this.RaiseComponentChanged();
					}
				}
			}
		}

        #endregion    // EnableXmlHTTP
		
		
		#region EnableProgressIndicator

		[DefaultValue(true), NotifyParentProperty(true), LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_WebCombo_P_EnableProgressIndicator")]
		public bool EnableProgressIndicator
		{
			get
			{
				return this.rp.EnableProgressIndicator;
			}
			set
			{
				// Kept in rp and also copied to the grid's layout, so the combo and the grid
				// agree.
				this.rp.EnableProgressIndicator = value;

				this.EnsureChildControls(); 
				rp.grid.DisplayLayout.EnableProgressIndicator = value;
			}
		}
		#endregion

		#region ExpandEffects
		[NotifyParentProperty(true), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_WebCombo_P_ExpandEffects")]
		public ExpandEffects ExpandEffects
		{
			get
			{
				return this.rp.ExpandEffects;
			}
			set
			{
				this.rp.ExpandEffects = value;				
			}
		}
		#endregion End ExpandEffects
		
		#region Rows
		[Editor("Infragistics.WebUI.UltraWebGrid.RowsEditor, Infragistics.WebUI.UltraWebGrid.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),  NotifyParentProperty(true), DefaultValue(""), LocalizedCategory("LC_Data"), LocalizedDescription("LD_WebCombo_P_Rows")]
		public RowsCollection Rows
		{
			get
			{
				// Returns the grid's own collection, so adding or removing rows here changes the
				// drop-down directly.
				this.EnsureChildControls(); 
				return rp.grid.Rows;
			}
		}
		#endregion

		#region ClientSideEvents
		[NotifyParentProperty(true), LocalizedCategory("LC_Behavior"), PersistenceMode(PersistenceMode.InnerProperty), LocalizedDescription("LD_WebCombo_P_ClientSideEvents"), TypeConverter(typeof(ExpandableObjectConverter))]
		public ClientSideEvents ClientSideEvents
		{
			get
			{
				return this.rp.ClientSideEvents;
			}
			set
			{
				this.rp.ClientSideEvents = value;
			}
		}
		#endregion
		
		#region Columns
		[Editor("Infragistics.WebUI.UltraWebGrid.ColumnsEditor, Infragistics.WebUI.UltraWebGrid.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), NotifyParentProperty(true), LocalizedCategory("LC_Data"), LocalizedDescription("LD_WebCombo_P_Columns")]
		public ColumnsCollection Columns
		{
			get
			{
				// Only band 0 is exposed. DataBind may clear this collection so the grid can
				// generate columns from the data.
				this.EnsureChildControls(); 
				return rp.grid.Bands[0].Columns;
			}
		}
		#endregion

		#region DropDownLayout
		[TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_WebCombo_P_DropDownLayout")]
		public DropDownLayout  DropDownLayout
		{
			get 
			{
				// The layout object is created in the constructor, so this never returns null.
				this.EnsureChildControls();
				return _layout;
			}
		}
		#endregion

		#region DummyData
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DefaultValue(false)]
		public bool DummyData
		{
			get
			{
				// Always false outside design mode, whatever was assigned.
				if (!this.DesignMode)
					return false;
				return this.dummyData;
			}
			set{this.dummyData = value;}
		}
		#endregion
		#endregion

		#region EditorID
		string IProvidesEmbeddableEditor.EditorID
		{
			// Reports the server ID; EditorClientID below reports ClientID, for an embedding grid
			// that needs the rendered id.
			get{return this.ID;}
		}
		#endregion EditorID

		#region EditorClientID

		string IProvidesEmbeddableEditor.EditorClientID
		{
			get 
			{
				string cid = this.ClientID;
				return cid;
			}
		}
		#endregion

 		#region CanEditType
		/// <summary>
		/// Determines whether the embeddable editor is capable of providing input for data of
		/// the specified type.
		/// </summary>
		/// <param name="type">The type being checked for editing support.</param>
		/// <returns>true if the editor can display a value of this type; otherwise, false.</returns>
		bool IProvidesEmbeddableEditor.CanEditType(Type type)
		{
			
			// An editable combo can be an embedded editor only when DataTextField and
			// DataValueField are equal, because typed text must also be a valid value; otherwise
			// NotSupportedException is thrown. Two null fields count as equal. The requested type
			// must then match the column type named by GetDataType. For example, "System.Int32"
			// accepts only typeof(int). When no type is named, every type is accepted.
			this.EnsureChildControls();
			
			if (this.Editable && this.DataTextField != this.DataValueField)
				throw new NotSupportedException(SR.GetString("WCMBO_NSE_EMBEDDED_EDITOR"));

            string datatype = this.GetDataType();
			
			if ( datatype != null && datatype.Length > 0 )
				if  ( type == Type.GetType(datatype) )
					return true;
				else
					return false;
			
			return true;
		}

		/// <summary>
		/// Determines whether the embeddable editor is capable of rendering data of the specified type.
		/// </summary>
		/// <param name="type">The type being checked for render support.</param>
		/// <returns>true if the editor can render a value of this type; otherwise, false.</returns>
		bool IProvidesEmbeddableEditor.CanRenderType(Type type)
		{
			// Rendering support is the same check as editing support, including the exception for
			// editable combos.
			return ((IProvidesEmbeddableEditor)this).CanEditType(type);
		}
		#endregion

		#region GetDataType
        /// <summary>
        /// Chooses the DataValueField column, else the DataTextField column, else the first column,
        /// and returns its DataType string. Returns null when the key names no column.
        /// </summary>
        private string GetDataType()
        {
			UltraGridColumn col;
			if (this.DataValueField != null && this.DataValueField.Length > 0 )
				col = this.rp.grid.Columns.FromKey(this.DataValueField);
			else if (this.DataTextField != null && this.DataTextField.Length > 0)
				col = this.rp.grid.Columns.FromKey(this.DataTextField);
			else
				col = this.rp.grid.Columns[0];

			if (col != null)
				return col.DataType;
			else
				return null;
        }
        #endregion

		#region RenderValue
		/// <summary>
		/// Renders the specified data value as a string.
		/// </summary>
		/// <param name="value">The value to render.</param>
		/// <returns>The string representation of the given data value.</returns>
		string IProvidesEmbeddableEditor.RenderValue(object value)
		{
			// Maps a data value to display text. It returns an empty string when the column type
			// is unknown, or when the value is neither valid for nor convertible by that type's
			// converter. Otherwise it converts the value to the column type if needed, then scans
			// the rows for the first value cell equal to it and returns that row's text cell. For
			// example, rows (3, "Paris") and (7, "Rome") with value 7 give "Rome". Returns null
			// when the value is null or there is no match.
			string datatype = this.GetDataType();
			Type datatype_type = datatype != null ? Type.GetType(datatype) : null;

			if ( null == datatype 
				   || null != value && !TypeDescriptor.GetConverter(datatype_type).IsValid(value) && ! TypeDescriptor.GetConverter(datatype_type).CanConvertTo(value.GetType()) )
				return string.Empty;

			object searchValue = (null == value || value.GetType() == datatype_type )
									? value
									: TypeDescriptor.GetConverter(datatype_type).ConvertTo(value, datatype_type);

			if ( null != searchValue && ((IProvidesEmbeddableEditor)this).CanRenderType(searchValue.GetType()) )
			{

				UltraWebGrid grid = this.rp.grid;

				string textField = this.DataTextField;
				string valueField = this.DataValueField;
				UltraGridColumn col = null;
                
				// Only null is checked here, not empty. A field name that matches no column falls
				// back to the first column below.
				if ( null != valueField )
					col = grid.Bands[0].Columns.FromKey(valueField);
				else if ( null != textField )
					col = grid.Bands[0].Columns.FromKey(textField);

				if ( null == col )
					col = grid.Bands[0].Columns[0];
                
				for (int x = 0; x < grid.Rows.Count; x++)
				{
					try
					{
						
						if ( null != searchValue && searchValue.Equals(grid.Rows[x].GetCellValue(col) ))
						{
							UltraGridColumn textCol = null;

							if ( null != textField && textField.Length > 0 )
								textCol = grid.Bands[0].Columns.FromKey(textField);
							else
								textCol = col;

							return grid.Rows[x].GetCellText(textCol);
						}
					}
					catch (Exception e)
					{
						// Any failure while reading cells is rethrown as one exception with the
						// original as its inner exception.
						throw new Exception(SR.GetString("LE_TextField_ValueField_Blank"), e);
					}
				}
			}
            return null;
		}
		#endregion
		
		#region SelectedRowChanged
		/// <summary>
		/// Raised only from OnSelectedRowChanged. OnPreRender also checks whether anyone subscribed
		/// and stores that in rp.SelectedRowChangedEvent.
		/// </summary>
		private SelectedRowChangedEventHandler selectedRowChanged;
		/// <summary>
		/// Occurs when the index changes between the currently selected row and the previously selected row.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebCombo_E_SelectedRowChanged")]
		public event SelectedRowChangedEventHandler SelectedRowChanged
		{
			add { this.selectedRowChanged += value; }
			remove { this.selectedRowChanged -= value; }
		}
		#endregion

		#region InitializeRow
		private InitializeRowEventHandler initializeRow;
		/// <summary>
		/// Event Fired when the <see cref="UltraWebGrid"/> draws the row.<br></br>
		/// Used to modify the rendering of a row before it is drawn.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_WebCombo_E_InitializeRow")]
		public event InitializeRowEventHandler InitializeRow
		{
			add {this.initializeRow += value;}
			remove {this.initializeRow -= value;}
		}
		/// <summary>
		/// Re-raises the grid's row event with the combo as sender, so page handlers subscribe on
		/// the combo instead of its inner grid. The footer and layout handlers below do the same.
		/// </summary>
		internal void GridInitializeRowHandler(object sender, RowEventArgs rowEventArgs)
		{
			if (initializeRow != null)
				this.initializeRow(this, rowEventArgs);
		}
		#endregion

		#region InitializeFooter
		private InitializeFooterEventHandler initializeFooter;
		/// <summary>
		/// Event Fired when the <see cref="UltraWebGrid"/> draws the footer.<br></br>
		/// Used to modify the footer before it is drawn.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_WebCombo_E_InitializeFooter")]
		public event InitializeFooterEventHandler InitializeFooter
		{
			add {this.initializeFooter += value;}
			remove {this.initializeFooter -= value;}
		}
		internal void GridInitializeFooterHandler(object sender, FooterEventArgs footerEventArgs)
		{
			if (initializeFooter != null)
				this.initializeFooter(this, footerEventArgs);
		}
		#endregion

		#region InitializeLayout
		private InitializeLayoutEventHandler initializeLayout;
		/// <summary>
		/// Event Fired when the <see cref="UltraWebGrid"/> detects a layout change.<br></br>
		/// Used to modify the Layout before it is drawn.
		/// </summary>
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_WebCombo_E_InitializeLayout")]
		public event InitializeLayoutEventHandler InitializeLayout
		{
			add {this.initializeLayout += value;}
			remove {this.initializeLayout -= value;}
		}
		internal void GridInitializeLayoutHandler(object sender, LayoutEventArgs layoutEventArgs)
		{
			// A posted SelectWhere, captured by LoadPostData, becomes the band filter through
			// FilterExpression. During the grid's XmlHttp requests it is skipped, because
			// GridXmlHTTPRequestHandler applies its own filter.
			string selectWhere = (string)this.PostedData["SelectWhere"];
			if (!this.rp.grid.IsXmlHttpRequest && selectWhere != null)
				rp.grid.Bands[0].SelectWhere = this.FilterExpression(selectWhere);

			if (initializeLayout != null)
				this.initializeLayout(this, layoutEventArgs);
		}
		#endregion

		#region InitializeDataSource
		/// <summary>
		/// Fired by OnInitializeDataSource. The page supplies or replaces the data source there and
		/// can cancel the automatic bind.
		/// </summary>
		private InitializeDataSourceEventHandler initializeDataSource;
		/// <summary>
		/// Event Fired when the <see cref="UltraWebGrid"/> detects a change in the DataSource using DataBind.<br></br>
		/// Used to modify the DataSource before it is applied.
		/// </summary>
		[Browsable(false)]
		[LocalizedCategory("LC_Initialization")]
		[LocalizedDescription("LD_WebCombo_E_InitializeDataSource")]
		public event InitializeDataSourceEventHandler InitializeDataSource
		{
			add {this.initializeDataSource += value;}
			remove {this.initializeDataSource -= value;}
		}
		/// <summary>
		/// Routes the grid's InitializeDataSource to the combo. The cancel result is not passed
		/// back to the grid.
		/// </summary>
		internal void GridInitializeDataSourceHandler(object sender, UltraGridEventArgs gridEventArgs)
		{
			OnInitializeDataSource();
		}


		internal void GridXmlHTTPRequestHandler(object sender, XmlHTTPRequestEventArgs ea)
		{
			string str = ea.Data as string;
			if (str != null && str.Length > 0)
			{
				// str is going to be of the format:
				// "combofilter" + "\u0002" + filter + "\u0004"
				// + "sort" + "\u0002" + sort info + "\u0004"
				// + "displayValue" + "\u0002" + display value
				// 
				// The filter might be an empty string.
				
				string[] datas = str.Split('\u0004');
				// The payload must have exactly three sections, and each must split into a
				// matching name and value. Any mismatch ends the request without binding or
				// changing state.
				if (datas.Length != 3)
					return;

				string comboFilterInfo = datas[0];
				string[] aComboFilterInfo = comboFilterInfo.Split('\u0002');
				if (aComboFilterInfo.Length != 2)
					return;

				if (aComboFilterInfo[0] != "combofilter")
					return;

				string sortInfo = datas[1];
				string[] aSortInfo = sortInfo.Split('\u0002');
				if (aSortInfo.Length != 2)
					return;

				if (aSortInfo[0] != "sort")
					return;

				string displayValueInfo = datas[2];
				string[] aDisplayValueInfo = displayValueInfo.Split('\u0002');
				
				if (aDisplayValueInfo.Length != 2)
					return;

				if (aDisplayValueInfo[0] != "displayValue")
					return;

				//set the DisplayValue so it will be available to the DataBind
				this.DisplayValue = aDisplayValueInfo[1];

				// DisplayValue is set before the data-source event, so a handler can read the
				// typed text. Filtering follows only when OnInitializeDataSource returns false:
				// the combo is DataSourceID-bound, or a handler exists and did not cancel. For
				// DataSource, only a DataView, DataSet or DataTable gets the request's filter and
				// sort; other source types are not rebound here.
				if (!OnInitializeDataSource())
				{
					if (this.IsBoundUsingDataSourceID || (this.DataSource != null && (this.DataSource is DataView || this.DataSource is DataSet || this.DataSource is DataTable)))
					{
						if ( null == this.rp.grid || this.rp.grid.Bands.Count == 0 )
							return;

						UltraGridBand band = this.rp.grid.Bands[0];

						// Add the request's filter and sort to the existing ones for this binding only.
						string selectWhereExisting = band.SelectWhere;
						string selectSortExisting = band.SelectSort;

						string filter = this.FilterExpression(aComboFilterInfo[1]);
						string sort = this.SortExpression(aSortInfo[1]);

						// An existing band filter is kept and combined with the typed-text filter.
						// For example, "Active = 1" plus "[City] LIKE 'Par*'" gives "(Active = 1)
						// AND ([City] LIKE 'Par*')". Sorts are joined with a comma, existing sort
						// first.
						if (selectWhereExisting.Length > 0 && filter.Length > 0)
							band.SelectWhere = "(" + selectWhereExisting + ") AND (" + filter + ")";
						else if (filter.Length > 0)
							band.SelectWhere = filter;

						if (selectSortExisting.Length > 0 && sort.Length > 0)
							band.SelectSort = selectSortExisting + "," + sort;
						else if (sort.Length > 0)
							band.SelectSort = sort;

						// Binds with the temporary expressions, then restores the originals on the
						// next lines, so later binds and the saved band state do not keep this
						// request's filter or sort.
						DataBind();

						band.SelectWhere = selectWhereExisting;
						band.SelectSort = selectSortExisting;
					}
				}
			}
		}

		// The client sends the text typed into the combo as its filter, and a column key with ASC or
		// DESC as its sort; the band's expressions are built here, with the typed text as a literal.
		private string FilterExpression(string text)
		{
			// Filters on DataTextField, or on the first column's BaseColumnName when that is
			// empty. An empty text or field gives an empty string, which the caller treats as no
			// filter. Quotes are doubled, and *, %, [ and ] are wrapped in brackets so they match
			// literally. The trailing * then makes a prefix match. For example, DataTextField
			// "Name" and text "O'Br*" give "[Name] LIKE 'O''Br[*]*'".
			UltraGridBand band = this.rp.grid.Bands[0];
			string field = this.DataTextField;
			if ((field == null || field.Length == 0) && band.Columns.Count > 0)
				field = band.Columns[0].BaseColumnName;
			if (text == null || text.Length == 0 || field == null || field.Length == 0)
				return string.Empty;
			StringBuilder literal = new StringBuilder();
			foreach (char c in text)
				literal.Append(c == '\'' ? "''" : (c == '*' || c == '%' || c == '[' || c == ']') ? "[" + c + "]" : c.ToString());
			return ColumnName(field) + " LIKE '" + literal.ToString() + "*'";
		}

		private string SortExpression(string sort)
		{
			// Splits off a trailing ASC or DESC in any case, defaulting to ASC. The key must be
			// the Key of a band 0 column; otherwise an empty string disables sorting. For example,
			// "Name desc" gives "[Name] DESC", "Name" gives "[Name] ASC", and "Missing ASC" gives
			// "". Because space must be above 0, a lone "DESC" is treated as a column key.
			string key = sort == null ? string.Empty : sort.Trim();
			string direction = "ASC";
			int space = key.LastIndexOf(' ');
			if (space > 0 && (key.Substring(space + 1).ToUpperInvariant() == "ASC" || key.Substring(space + 1).ToUpperInvariant() == "DESC"))
			{
				direction = key.Substring(space + 1).ToUpperInvariant();
				key = key.Substring(0, space).Trim();
			}
			UltraGridColumn col = key.Length == 0 ? null : this.rp.grid.Bands[0].Columns.FromKey(key);
			if (col == null)
				return string.Empty;
			return ColumnName(col.BaseColumnName == null || col.BaseColumnName.Length == 0 ? col.Key : col.BaseColumnName) + " " + direction;
		}

		/// <summary>
		/// Brackets the name and escapes backslash and closing bracket with a backslash, as
		/// DataColumn expressions require. For example, "Price]USD" becomes "[Price\]USD]".
		/// </summary>
		private static string ColumnName(string field)
		{
			return "[" + field.Replace("\\", "\\\\").Replace("]", "\\]") + "]";
		}
		#endregion

		#region DataBound Event

		protected override void OnDataBound(EventArgs e)
		{
			base.OnDataBound (e);
		}

		/// <summary>
		/// The grid's DataBound is raised again as the combo's own DataBound event.
		/// </summary>
		internal void GridDataBoundHandler(object sender, System.EventArgs e)
		{
			this.OnDataBound( e );
		}

		#endregion //DataBound Event

		#region PageIndexChanged
		private PageIndexChangedEventHandler pageIndexChanged;
		/// <summary>
		/// Event Fired when the page index is changed.<br></br>
		/// Used to modify the PageIndexChanged after it change.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebCombo_E_PageIndexChanged")]
		public event PageIndexChangedEventHandler PageIndexChanged
		{
			add {this.pageIndexChanged += value;}
			remove {this.pageIndexChanged -= value;}
		}
		internal void GridPageIndexChangedHandler(object sender, PageEventArgs gridEventArgs)
		{
			// A Cancel set by the combo's PageIndexChanged subscribers is written back into the
			// grid's event args, so the grid sees the cancellation.
			gridEventArgs.Cancel = OnPageIndexChanged(gridEventArgs.NewPageIndex, gridEventArgs.OldPageIndex);
				
		}

		/// <summary>
		/// Builds a fresh PageEventArgs for subscribers and returns its Cancel. Without subscribers
		/// the page change is never cancelled.
		/// </summary>
		public virtual bool OnPageIndexChanged(int newPageIndex, int oldPageIndex)
		{
			if ( this.pageIndexChanged != null )
			{
				PageEventArgs e = new PageEventArgs(newPageIndex, oldPageIndex);

				this.pageIndexChanged(this, e);

				// If the handler cancelled the event then return true.
				//
				return e.Cancel;
			}

			// By default do not cancel the event.
			//
			return false;
		}

		#endregion //PageIndexChanged Event

		#region IPostBackEventHandler Members

		public void RaisePostBackEvent(string eventArgument)
		{
			// If rows already exist, the base class's RequiresDataBinding is cleared. This is not
			// the IDataBindable flag that LoadPostData clears and EnsureDataBound checks.
			if (this.Rows.Count > 0)
				this.RequiresDataBinding = false;

			string[] data = eventArgument.Split('\u0002');
			if (data == null)
				return;

			// The argument must split into exactly four fields: the event name, the active row
			// index (-1 for none), the data value and the display text. Anything else is ignored.
			if (data.Length != 4)
				return;

			if (data[0] == "AfterSelChange")
			{
				UltraGridRow row = null;
				int dActiveIndex = System.Convert.ToInt32(data[1]);
				if (dActiveIndex != -1)
				{
					// When the index names an existing row, that row becomes the selection and
					// DisplayValue takes its text cell's display text.
					row = rp.grid.Rows[dActiveIndex];
					if (row != null)
					{
						this.SelectedRow = row;
						this.SelectedIndex = row.Index;
						this.DisplayValue = this.SelectedCell.GetText();
						this.rp.grid.DisplayLayout.SelectedRows.Clear();
						this.rp.grid.DisplayLayout.SelectedRows.Add(row);
					}
					else
					{
						// will most likely only get to here if the user is binding to their own data
						this.rp.grid.DisplayLayout.SelectedRows.Clear();
						// When no row exists at that index, the selection is cleared and the
						// posted values are used directly. DataValue is set only when
						// DataValueField is set, and DisplayValue only when DataTextField is set.
						this.SelectedRow = null;
						this.SelectedIndex = -1;
						if (this.DataValueField != null && this.DataValueField.Length > 0)
						{
							try
							{
								UltraGridColumn col = this.Columns.FromKey(this.DataValueField);
								// A column that is missing or has no DataType throws inside the
								// try, so it lands in the same catch as a failed conversion. Both
								// cases store the raw posted string as DataValue.
								if ( null != col && null != col.DataType && col.DataType.Length > 0 )
									this.DataValue = col.ConvertToType(data[2]);
								else
									throw new Exception(SR.GetString("LE_NoDataFieldSet"));
							}
							catch (Exception)
							{
								this.DataValue = data[2];
							}
						}
						if (this.DataTextField != null && this.DataTextField.Length > 0)
							this.DisplayValue = data[3];
					}
				}

				UltraGridCell cell = this.SelectedCell;
				
			}

		}

		#endregion

		private Hashtable postedData = null;
		/// <summary>
		/// Name/value pairs from the last multi-part post, created on first use.
		/// RaisePostDataChangedEvent reads Select, Value and DataValue from it,
		/// GridInitializeLayoutHandler reads SelectWhere, and DataBind removes SelectWhere when it
		/// resets the columns.
		/// </summary>
		internal Hashtable PostedData 
		{
			get
			{
				if (this.postedData == null)
					this.postedData = new Hashtable();
				return this.postedData;
			}
		}

		#region LoadPostData
		private bool bLoadedPostData = false;
		public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection values)
		{
			// Tells Control_Load that post data arrived, which keeps it from binding automatically
			// on this postback.
			this.bLoadedPostData = true;

			// Existing rows mean the data came back with the page, so the IDataBindable flag is
			// cleared and EnsureDataBound skips a rebind.
			if (this.Rows.Count > 0)
				((IDataBindable)this).RequiresDataBinding = false;

			// The posted field is named after ClientID with every underscore replaced by x, the
			// same name OnPreRender gives rp. For example, "ctl00_cboCity" becomes
			// "ctl00xcboCity".
			rp.Name = this.ClientID;
			rp.Name = rp.Name.Replace("_", "x");

			_value = values[rp.Name];
			// Any non-empty value returns true, so ASP.NET then calls RaisePostDataChangedEvent,
			// which decides whether anything changed. An empty or missing value returns false.
			if (_value != null && _value.Length > 0)
			{
				// The previous selection and values are captured before the posted data changes
				// rp.
				this.OldSelectedRow = this.SelectedRow;
				string val = _value;
				string[] strings = val.Split('\u0002');

				// set for data the oldValue object
				this.oldDisplayValue = rp.DisplayValue;
				this.oldDataValue = rp.DataValue;

				// A value with no separator is treated as a DataValueField cell text. The scan
				// runs from the last row to the first and overwrites SelectedIndex on each match,
				// so the lowest matching row wins.
				if (strings.Length == 1)
				{
					int xTotal = rp.grid.Rows.Count;
					string sDataValueFld = rp.combo.DataValueField;
					if (!(String.IsNullOrEmpty(sDataValueFld)))
					{
						for (int xx = xTotal - 1; xx >= 0; xx--)
						{
							UltraGridRow row = rp.grid.Rows[xx];
							if (row != null)
							{
								UltraGridCell cell = row.Cells.FromKey(sDataValueFld);
								if (cell != null && _value.Equals(cell.Text))
								{
									rp.combo.SelectedIndex = xx;
								}
							}
						}
					}
				}
				else
				{
					// Otherwise the parts alternate between names and values. For example, Select,
					// 2, Value, Rome, DataValue, 7 stores three PostedData entries, sets
					// rp.SelectedIndex to 2 and the display text to "Rome".
					for (int x = 0; x < strings.Length; x += 2)
					{
						this.PostedData[strings[x]] = strings[x + 1];

						if (strings[x] == "Select")
						{
							try
							{
								// Only the index is stored here; the row itself is resolved later
								// in RaisePostDataChangedEvent. A non-numeric index is ignored and
								// leaves the old index.
								rp.SelectedIndex = int.Parse(strings[x + 1]);
							}
							catch (Exception)
							{
							}
						}
						else if (strings[x] == "Value")
						{        
							rp.DisplayValue = strings[x + 1];
						}
						else if (strings[x] == "DataValue")
						{
							// Use the Columns for formatting
							UltraGridColumn col = this.Columns.FromKey(this.DataValueField);
							
							// The DataValueField column converts the posted string to its type.
							// Without such a column the string is kept as is.
							if (null != col)
								rp.dataValue = col.ConvertToType(strings[x + 1]);
							else
								rp.dataValue = strings[x + 1];
							
						}
						else if (strings[x] == "SelectWhere")
						{
							// The typed filter text goes through FilterExpression before it
							// becomes the band's SelectWhere.
							rp.grid.Bands[0].SelectWhere = this.FilterExpression(strings[x + 1]);
						}
					}
				}
				return true;
			}
			return false;
		}
		#endregion

		#region RaisePostDataChangedEvent	
		public virtual void RaisePostDataChangedEvent()
		{
			string strSelect = null;
			int dActiveIndex = -1;
			string dActiveValue = null;
			
			// A missing old text is normalised to an empty string for the comparisons below.
			string oldValue = this.oldDisplayValue;
			if (oldValue == null)
				oldValue = string.Empty;
			

			UltraGridRow priorSelRow = this.OldSelectedRow;

			UltraGridRow selectedRow = null;

			// Nothing happens unless the post carried a Select part. A single-value post has
			// already selected its row in LoadPostData.
			if (PostedData["Select"] != null)
			{
				strSelect = "Select";
				dActiveIndex = System.Convert.ToInt32((String)(PostedData["Select"]));
				dActiveValue = (String)(PostedData["Value"]);
				
				selectedRow = rp.grid.Rows[dActiveIndex];
			}
			
			if (strSelect == "Select")
			{
				// The row at the posted index is accepted if the combo is not editable, has no
				// text field, has no column for it, or that column's text equals the posted Value.
				// Otherwise an editable combo looks for a better match, because the data value
				// takes precedence over the display text.
				if (selectedRow != null
					// If editable and even if display value is equal to value of selected row we still 
					// need to look for row in the grid becuase the datavalue might be different than
					// the datavalue of the row we just selected and the datavalue takes preceedence
					// over displayvalue so find the matching row from datavalue.
					//
					&& ( ! this.Editable || null == this.rp.DataTextField || this.rp.DataTextField.Length == 0 
					|| null == selectedRow.Band.Columns.FromKey( this.rp.DataTextField )
					|| selectedRow.GetCellText( selectedRow.Band.Columns.FromKey( this.rp.DataTextField ) ) == dActiveValue
					
					|| selectedRow.Cells.FromKey(this.rp.DataTextField).GetText() == dActiveValue )
					)  // GetText() gets the display text for that cell
				{
					
						this.SelectedRow   = selectedRow;
						this.SelectedIndex = selectedRow.Index;
						this.rp.grid.DisplayLayout.SelectedRows.Clear();
						this.rp.grid.DisplayLayout.SelectedRows.Add(selectedRow);

				}

				else
				{
					// always need to fire a selection and change event if the selectedRow is null
					// because users can bind the grid to their own data source so dynamically bind
					// controls to popup and then if the data changes dynamically, we need the combo
					// selection to change.

					if (( null != this.rp.DataValueField && this.rp.DataValueField.Length >= 0 
						 && this.PostedData["DataValue"] != null )
						||  (  null != this.rp.DataTextField && this.rp.DataTextField.Length >= 0 ) )

					{
						// The lookup uses the posted DataValue, converted by its column, through
						// FindByValue. When no DataValue was posted, it uses the posted text
						// through FindByText.
						UltraGridCell cell = null;
						object dataValue = null;
						if ( null != this.rp.DataValueField && this.rp.DataValueField.Length >= 0 
						 && this.PostedData["DataValue"] != null )
						{
							// Use the Columns for formatting
							UltraGridColumn col = this.Columns.FromKey(this.rp.DataValueField);
							
							if (null != col)
								dataValue = col.ConvertToType( (string)this.PostedData["DataValue"] );
							
							cell = this.FindByValue(dataValue);
						}
						else
							cell = this.FindByText(dActiveValue);
						
						// get the found row
						if (cell != null)
						{
							// A matched cell selects its row. Without a match the selection is
							// cleared, a non-editable combo drops the text, and the converted
							// value (or null) is stored directly in rp.dataValue.
							this.SelectedRow = cell.Row;
							this.SelectedIndex = cell.Row.Index;
						}
						else
						{
							this.SelectedRow = null;
							this.SelectedIndex = -1;
							if (!rp.Editable)
								dActiveValue = null;
							rp.dataValue = dataValue;
						}
						
					}
				}

				// The display text is kept in rp only when view state or XmlHTTP is enabled.
				if (this.EnableViewState || this.EnableXmlHTTP)
					this.rp.DisplayValue = dActiveValue;
				// The cell is read now, after the selection updates above, and is passed with the
				// event. The two checks below make an empty old text and a null new text compare
				// as equal, so an editable combo cleared on both sides does not count as a change.
				UltraGridCell selectedCell = this.SelectedCell;

				// when there are no rows loaded into the combo, the grid.SelectedRows.Count is 0
				// so the SelectedRowsCollection changed event can't fire; fire it here instead.

				// don't want the compare between empty string and null to fail if
				// the combo is editable
				if (oldValue == String.Empty && dActiveValue == null)
					dActiveValue = String.Empty;
				if (oldValue == null && dActiveValue == String.Empty)
					dActiveValue = null;

				// The value column is DataValueField, else the first column when any exist.
				UltraGridColumn dataFld = null;
				if (rp.DataValueField != null && rp.DataValueField.Length > 0)
					dataFld = this.Rows.Band.Columns.FromKey(this.rp.DataValueField);
				else
					if (this.Rows.Band.Columns.Count > 0)  // in case the grid is data bound
                    dataFld = this.Rows.Band.Columns[0];

				// The value comes from the row at the posted index, not from a row found by the
				// lookups. With no value column at all, both display text and value are cleared.
				if (selectedRow != null && dataFld != null)
					this.rp.DataValue = selectedRow.Cells[dataFld.Index].Value;
				else if (dataFld == null)
				{		// the user may have cleared all the rows from the combo, so the editor reports no value.
						this.rp.DisplayValue = "";
						this.rp.DataValue = null;
				}

				// Fires when the text changed while a row index was posted, or when the selected
				// row object differs from the snapshot. For example, old text "Paris", new text
				// "Rome" at index 2 fires; the same text on the same row does not. The event
				// receives the row at the posted index.
				if ((oldValue != dActiveValue && dActiveIndex > -1) || priorSelRow != this.SelectedRow)
				{
					this.OnSelectedRowChanged(selectedRow, selectedCell);
				}
			}
		}
		#endregion //End RaisePostDataChangedEvent

		#region SelectedRowChanged
		/// <summary>
		/// Wraps the row and cell in SelectedRowChangedEventArgs for subscribers. Does nothing
		/// without subscribers.
		/// </summary>
		public virtual void OnSelectedRowChanged(UltraGridRow row, UltraGridCell cell)
		{
			if (this.selectedRowChanged != null)
				this.selectedRowChanged(this, new SelectedRowChangedEventArgs(row, cell));
		}
		#endregion

		#region OnInitializeDataSource
		/// <summary>
		/// A true result means "do not bind". The result is false for DataSourceID binding, and for
		/// a handler that did not cancel. After the first successful run it is simply whether no
		/// handler exists. On the first call it raises DataBinding and sets bOnDataBindingFired, so
		/// the following DataBind does not raise it a second time. A cancelled handler leaves
		/// firstTimeInit true, so the event fires in full again next time.
		/// </summary>
		public virtual bool OnInitializeDataSource()
		{
			// if combo is data bound via it's DataSourceID, don't worry about initializing 
			// it's datasource because this kind of stuff doesn't make sense in that case
			if (this.IsBoundUsingDataSourceID)
				return false;

			// fire this first time only
			//
			if ( ! firstTimeInit )
				return this.initializeDataSource == null ;
			
			this.OnDataBinding(System.EventArgs.Empty);
			bOnDataBindingFired = true;
			if ( initializeDataSource != null )
			{
				WebComboEventArgs e = new WebComboEventArgs(this);
				this.initializeDataSource(this, e);

				// don't init the datasource again if it's been cancelled
				// it might be useful to be able to getFirstRows or something during an XmlHTTPrequest
				if ( ! e.Cancel )
					this.firstTimeInit = false;

				return e.Cancel;
			}
			
			return true;
		}
		/// <summary>
		/// True when a page subscribed to InitializeDataSource.
		/// </summary>
		internal bool InitializeDataSourceHandled()
		{
			return this.initializeDataSource != null;
		}
		#endregion // End OnInitializeDataSource
		
		#region DataBind
		public override void DataBind()
		{
			// DataBinding is raised here unless OnInitializeDataSource already did. The flag is
			// reset right after, so only the next bind is affected. Tracking starts before
			// binding, so values set during the bind are saved in view state.
			this.EnsureChildControls(); 
			if (!bOnDataBindingFired)
				base.OnDataBinding(System.EventArgs.Empty);

			bOnDataBindingFired = false;
			this.TrackViewState();

			// Both branches do the same work. A non-editable combo loses its text and the
			// selection is cleared. A lone placeholder column (empty or default caption, no
			// BaseColumnName) is removed so the grid builds columns from the data. The drop-down's
			// BaseTableName is copied into band 0 before the bind and back out after it. Finally
			// the prompt row is added.
			if (this.IsBoundUsingDataSourceID)
			{
				// clear value fields if not editable
				if (!this.Editable)
					this.DisplayValue = null;
				this.SelectedIndex = -1;

				// If the combo is not bound through the design-time by setting Columns
				// property, then clear the Columns. UltraWebGrid will create the columns
				// based on the data-source.
				//
				if ( 1 == this.Columns.Count )
				{
					if (   null == this.Columns[0].Header.Caption
							|| 0 == this.Columns[0].Header.Caption.Length
							|| SR.GetString( "DefaultColumnHeaderText" ) == this.Columns[0].Header.Caption)
					{
						if ( null == this.Columns[0].BaseColumnName
							 || 0 == this.Columns[0].BaseColumnName.Length )
						{
							this.Columns.Clear();
						}
					}
				}

				if (rp.grid.Bands.Count > 0)
					rp.grid.Bands[0].BaseTableName = this.DropDownLayout.BaseTableName;

				this.rp.grid.DataBind();

				if (rp.grid.Bands.Count > 0)
					this.DropDownLayout.BaseTableName = rp.grid.Bands[0].BaseTableName;
				
				this.AddPrompt();
			}
			else
			{
				// first exit if no data has been returned from the server...just exit 
				if (this.DataSource != null)
				{
					if (!this.Editable)
						this.DisplayValue = null;
					this.SelectedIndex = -1;
					
					// If the combo is not bound through the design-time by setting Columns
					// property, then clear the Columns. UltraWebGrid will create the columns
					// based on the data-source.
					//
					if ( 1 == this.Columns.Count )
					{
						if (   null == this.Columns[0].Header.Caption
							   || 0 == this.Columns[0].Header.Caption.Length
							   || SR.GetString( "DefaultColumnHeaderText" ) == this.Columns[0].Header.Caption)
						{
							if ( null == this.Columns[0].BaseColumnName
								 || 0 == this.Columns[0].BaseColumnName.Length )
							{
								this.Columns.Clear();
							}
						}
					}

					if (rp.grid.Bands.Count > 0)
						rp.grid.Bands[0].BaseTableName = this.DropDownLayout.BaseTableName;

					this.rp.grid.DataBind();

					if (rp.grid.Bands.Count > 0)
						this.DropDownLayout.BaseTableName = rp.grid.Bands[0].BaseTableName;

					this.AddPrompt();
				}


				// With no data source at run time and AutoGenerateColumns on, the grid is cut back
				// to one band with one column. The band's table name, key and filter are cleared,
				// along with any posted SelectWhere. The remaining column becomes a placeholder
				// with the default caption and no key, DataValue is cleared, and a non-editable
				// combo loses its text.
				if (this.DataSource == null || this.DummyData)
				{
					if (rp.grid.Bands.Count > 0 && !this.IsDesign)
					{
						// Clear out the existing bands if in runtime mode.
						//
						UltraGridColumn column = null;

						if ( this.DropDownLayout.AutoGenerateColumns )
						{
							while ( this.rp.grid.Bands.Count > 1 )
								this.rp.grid.Bands.RemoveAt( 1 );

							while ( this.rp.grid.Bands[0].Columns.Count > 1 )
								this.rp.grid.Bands[0].Columns.RemoveAt( 1 );

							column = this.rp.grid.Bands[0].Columns[0];

							this.rp.grid.Bands[0].BaseTableName = string.Empty;
							this.rp.grid.Bands[0].Key = string.Empty;
							this.rp.grid.Bands[0].SelectWhere = string.Empty;
							this.PostedData.Remove("SelectWhere");
						}

						if ( null != column && null != column.Header && null != column.Header.Caption )
						{
							column.Header.Caption = SR.GetString( "DefaultColumnHeaderText" );
							this.rp.grid.Bands[0].Columns[0].BaseColumnName = string.Empty;
							this.rp.grid.Bands[0].Columns[0].Key = string.Empty;
						}

						// No records, so reset data value and, if not editable, display value
						this.DataValue = null;
						if (!this.Editable)
							this.DisplayValue = null;
					}

				}
			}
			// Marks child controls as created, so a later EnsureChildControls has nothing to do.
			this.ChildControlsCreated = true;
		}
		#endregion //DataBind

		#region AddPrompt
		/// <summary>
		/// Does nothing without rp or its grid.
		/// </summary>
		internal void AddPrompt()
		{
			if( this.rp == null )
			{
				return;
			}

			if( this.rp.grid == null )
			{
				return;
			}

			// When no prompt is known yet, the prompt comes from a parent grid. The
			// ParentWebGridId, ParentBandIndex and ParentColumnIndex attributes locate that grid's
			// column, and its ValueList.Prompt is used. Any missing piece, or an empty prompt,
			// ends the method.
			if (this.prompt.Length == 0)
			{
				string gridID = this.Attributes["ParentWebGridId"];
				string band = this.Attributes["ParentBandIndex"];
				string col = this.Attributes["ParentColumnIndex"];
				if (gridID == null ||  col == null)
					return;

				int bandIndex = -1;
				int colIndex = -1;

				try
				{
					bandIndex = Int32.Parse(band);
					colIndex = Int32.Parse(col);
				}
				catch (ArgumentNullException)
				{
				}
				catch (FormatException)
				{
				}
				catch (OverflowException)
				{
				}
				UltraWebGrid UltraWebGrid = GetGridById(gridID);
				if (UltraWebGrid == null || UltraWebGrid.Bands[bandIndex] == null || UltraWebGrid.Bands[bandIndex].Columns[colIndex] == null)
					return;
				if (! UltraWebGrid.Bands[bandIndex].Columns[colIndex].HasValueList || UltraWebGrid.Bands[bandIndex].Columns[colIndex].ValueList.Prompt == null || UltraWebGrid.Bands[bandIndex].Columns[colIndex].ValueList.Prompt.Length == 0)
					return;
				
				prompt = UltraWebGrid.Bands[bandIndex].Columns[colIndex].ValueList.Prompt;
			}
			// The prompt goes into the DataTextField column, or into the first column when that
			// field is unset or unknown.
			int dataTextFldIndex = 0;
			if (this.DataTextField != null && rp.grid.Columns.FromKey(this.DataTextField) != null)
				dataTextFldIndex = rp.grid.Columns.FromKey(this.DataTextField).Index;

			// Check to see if the prompt is in the list first if not add it
			if ((rp.grid.Rows.Count == 0) || (rp.grid.Rows[0].Cells[dataTextFldIndex].Value == null) ||  (rp.grid.Rows[0].Cells[dataTextFldIndex].Value.ToString() != prompt)) 
			{
				// A new row is inserted only when the first row does not already hold the prompt,
				// so repeated binds do not stack prompts. For example, prompt "(Select)" over a
				// first row "Paris" inserts "(Select)" at index 0, and every other row's index
				// goes up by one.
				UltraGridRow row = new UltraGridRow();
				for (int x = 0; x < rp.grid.Columns.Count; x++)
					row.Cells.Add(new UltraGridCell());
				row.Cells[dataTextFldIndex].Value = prompt;
				rp.grid.Rows.Insert(0, row);
			}
		}

		internal UltraWebGrid GetGridById(string id)
		{
			// Searches with Page.FindControl. Returns null when nothing is found or the control is
			// not an UltraWebGrid.
			Control ctl = this.Page.FindControl(id);
			if (ctl is UltraWebGrid)
				return (UltraWebGrid)ctl;
			return null;
		}
		#endregion

		#region DataMember
		
		[NotifyParentProperty(true), DefaultValue(""), LocalizedCategory("LC_Data"), Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Windows.Forms.Design.DLL", typeof(UITypeEditor)), LocalizedDescription("LD_WebCombo_P_DataMember"),Browsable(false)]
		public string DataMember
		{
			get
			{
				this.EnsureChildControls(); 
				return rp.grid.DataMember;
			}
			set
			{
				// Also writes the member name into band 0's BaseTableName. DataBind later
				// overwrites that band value with DropDownLayout.BaseTableName before binding.
				this.EnsureChildControls(); 
				rp.grid.DataMember = value;
				rp.grid.Bands[0].BaseTableName = value;
			}
		}
		#endregion

		#region DataSource

		/// <summary>
		/// Gets or sets the value representing the source of information that is used to populate items in <see cref="UltraWebGrid"/>.
		/// </summary>
		[Bindable(true), LocalizedCategory("LC_Data"), Browsable(false), NotifyParentProperty(true), LocalizedDescription("LD_WebCombo_P_DataSource"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
		public object DataSource
		{
			get
			{
				// The data source is held by the grid, not by the combo.
				this.EnsureChildControls();
				return rp.grid.DataSource;
			}
			set
			{
				this.EnsureChildControls();
				rp.grid.DataSource = value;
			}
		}
		#endregion

		#region DataSourceID

		[IDReferenceProperty(typeof(DataSourceControl)), NotifyParentProperty(true), DefaultValue(""), LocalizedCategory("LC_Data"), LocalizedDescription("LD_WebCombo_P_DataSourceID")]
		public override string DataSourceID
		{
			get
			{
				this.EnsureChildControls(); 
				return rp.grid.DataSourceID;
            }
			set
			{
				// Initialize the datasource id to "" if it spits out "(None)". The reason
				// for this is because combo uses grid's datasourceID and when it spits
				// out "(None)" it messes it up.
				//
				if ( "(None)" == value )
					base.DataSourceID = string.Empty;
				else
					base.DataSourceID = value;

				// "(None)" from the designer is stored as an empty string. The value is kept in
				// the base class and copied to the grid, and the getter reads it back from the
				// grid.
				this.EnsureChildControls(); 
				rp.grid.DataSourceID = base.DataSourceID;
			}
		}

		#endregion

		#region BoundDataSourceID
		
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string BoundDataSourceID
		{
			get {
				// Forwarded to the grid. Control_Load and InitializeCombo copy DataSourceID into
				// it.
				this.EnsureChildControls(); 
				return rp.grid.BoundDataSourceID;}
			set {
				this.EnsureChildControls(); 
				rp.grid.BoundDataSourceID = value;}
		}
		#endregion

		#region DesignDataSourceID

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public string DesignDataSourceID
		{
			get
			{
				this.EnsureChildControls();
				return rp.grid.DesignDataSourceID;
			}
			set
			{
				this.EnsureChildControls();
				rp.grid.DesignDataSourceID = value;
			}
		}

		#endregion

		#region DisplayValue
		[DefaultValue(null), NotifyParentProperty(true), LocalizedCategory("LC_Data"), LocalizedDescription("LD_WebCombo_P_DisplayValue")]
		public string DisplayValue
		{
			get
			{
				// The text shown in the box. Selection setters, postbacks and XmlHTTP requests all
				// overwrite it.
				return this.rp.DisplayValue;
			}
			set
			{
				this.rp.DisplayValue = value;
			}
		}
		#endregion

		#region DataValue
		[DefaultValue(null), NotifyParentProperty(true),  Browsable(false), LocalizedCategory("LC_Data") , LocalizedDescription("LD_WebCombo_P_DataValue")]
		public object DataValue
		{
			get
			{
				return this.rp.DataValue;
			}
			set
			{
				this.rp.DataValue = value; 
			}
		}
		#endregion

		#region DataTextField
		[DefaultValue(null), NotifyParentProperty(true), Editor("Infragistics.WebUI.WebCombo.ColumnsListEditor, Infragistics.WebUI.WebCombo.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), LocalizedCategory("LC_Data"), LocalizedDescription("LD_WebCombo_P_DataTextField")]
		public string DataTextField
		{
			get
			{
				return this.rp.DataTextField; 
			}
			set
			{
				this.rp.DataTextField = value;
			}
		}
		#endregion

		#region DataValueField
		[DefaultValue(null), Editor("Infragistics.WebUI.WebCombo.ColumnsListEditor, Infragistics.WebUI.WebCombo.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), NotifyParentProperty(true), LocalizedCategory("LC_Data"), LocalizedDescription("LD_WebCombo_P_DataValueField")]
		public string DataValueField
		{
			get
			{
				return this.rp.DataValueField; 
			}
			set
			{
				this.rp.DataValueField = value;
			}
		}
		#endregion

		#region Find methods
		public UltraGridCell FindByText(string text)
		{
			UltraGridColumn dataColumn = null;
			// A null DataTextField falls back to the first column; an unknown key yields null and
			// so no search. The search is done by the column's Find method.
			if (this.DataTextField != null)
				dataColumn = this.rp.grid.Columns.FromKey(this.DataTextField);
			else
				dataColumn = this.rp.grid.Columns[0];

			if (dataColumn != null)
			{
				UltraGridCell cell = dataColumn.Find(text, false, true);
				return cell;
			}
			else
				return null;
		}

		public UltraGridCell FindByValue(object value)
		{
			UltraGridColumn dataColumn = null;
			// Scans rows in order and returns the first DataValueField cell whose Value equals the
			// given value, with null matching null. Equals compares boxed types too, so an int 7
			// does not match a long 7. Callers therefore convert through the column first, as
			// RaisePostDataChangedEvent does. Returns null when nothing matches.
			if (this.DataValueField != null)
				dataColumn = this.rp.grid.Columns.FromKey(this.DataValueField);
			else
				dataColumn = this.rp.grid.Columns[0];

			if (dataColumn != null)
			{
				UltraGridCell cell = null;
				int x = 0;
				for ( ; x < Rows.Count; x++)
				{
					cell = Rows[x].Cells.FromKey( DataValueField) ;
					if ( null != cell &&   ( cell.Value != null && cell.Value.Equals( value )
										|| cell.Value == null && value == null )
					   )
						break;
				}

				if (x == Rows.Count)
					cell = null;
				
				return cell;
			}
			else
				return null;
		}
		#endregion

		#region CreateChildControls
		/// <summary>
		/// Declared virtual instead of override, so it hides Control.CreateChildControls.
		/// EnsureChildControls does not call it, and the grid is built only by the constructor's
		/// direct call. The grid gets the ID "_Grid", which OnInit prefixes, and is added to
		/// Controls so it joins the page lifecycle.
		/// </summary>
		protected virtual void CreateChildControls()
		{
			this.rp.grid = new UltraWebGrid("_Grid");
			this.rp.grid.DropDownCombo = true;
			// Since the grid is not created normally but through the constructor,
			// the child controls are not created either. Need to manually do it.
			//
			this.Controls.Add( this.rp.grid );

			// The grid is set up as a flat, single-select list in which a click selects the whole
			// row.
			UltraGridLayout layout = this.rp.grid.DisplayLayout;
			layout.ViewType = Infragistics.WebUI.UltraWebGrid.ViewType.Flat;
			layout.SelectTypeRowDefault = SelectType.Single;
			this.rp.grid.JavaScriptFileNameCommon = this.rp.JavaScriptFileNameCommon;
			layout.CellClickActionDefault = CellClickAction.RowSelect;

			Infragistics.WebUI.UltraWebGrid.ClientSideEvents clientSideEvents = layout.ClientSideEvents;
			// The grid's mouse, key and row-activation client events are routed to the combo's
			// igcmbo_ client functions.
			clientSideEvents.MouseOverHandler = "igcmbo_gridmouseover";
			clientSideEvents.MouseUpHandler = "igcmbo_gridmouseup";
			clientSideEvents.KeyDownHandler = "igcmbo_gridkeydown";
			clientSideEvents.AfterRowActivateHandler = "igcmbo_gridrowactivate";

			// get rid of default width and height because we don't want the grid to resize
			Unit percent = System.Web.UI.WebControls.Unit.Percentage(100);
			// At 100% the grid fills the drop-down area that DropDownLayout sizes.
			this.rp.grid.Width = percent;
			this.rp.grid.Height = percent;
			
			// Every grid event is forwarded to a combo handler, which re-raises it, adjusts
			// filters or runs the XmlHTTP rebind.
			this.rp.grid.InitializeRow += new Infragistics.WebUI.UltraWebGrid.InitializeRowEventHandler(this.GridInitializeRowHandler);
			this.rp.grid.InitializeFooter += new Infragistics.WebUI.UltraWebGrid.InitializeFooterEventHandler(this.GridInitializeFooterHandler);
			this.rp.grid.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.GridInitializeLayoutHandler);
			this.rp.grid.InitializeDataSource += new Infragistics.WebUI.UltraWebGrid.InitializeDataSourceEventHandler(this.GridInitializeDataSourceHandler);
			this.rp.grid.PageIndexChanged += new Infragistics.WebUI.UltraWebGrid.PageIndexChangedEventHandler(this.GridPageIndexChangedHandler);
			this.rp.grid.XmlHTTPRequest += new Infragistics.WebUI.UltraWebGrid.XmlHTTPRequestEventHandler(this.GridXmlHTTPRequestHandler);
			this.rp.grid.DataBound += new EventHandler( this.GridDataBoundHandler );
		}
		#endregion

		#region HideDropDowns

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DefaultValue(true), NotifyParentProperty(true), LocalizedCategory("LC_Behavior"), Obsolete("This property is now obsolete, please don't use it any longer"), LocalizedDescription("LD_WebCombo_P_HideDropDowns")]
		public bool HideDropDowns
		{
			get
			{
				// Stored in rp only; nothing else in this class reads it.
				return this.rp.HideDropDowns;				
			}
			set
			{
				this.rp.HideDropDowns = value;
			}
		}
		#endregion
		
		#region IDropDownVisible
		bool ICanDropDown.DropDownVisible
		{
			set
			{
				// Set by the designer to show or hide the drop-down in design-time rendering.
				this.rp._showDesignTimeDropDown = value;
			}
			get
			{
				return this.rp._showDesignTimeDropDown;
			}
		}
		#region Base Class Overrides


		string IProvideDesignTimeHtml.GetDesignTimeHtml()
		{
			// Design-time HTML always comes from the DHTML renderer. It binds first, so the
			// preview shows the current data or the placeholder column, then renders into a
			// string.
			RenderDHTMLCombo renderer = new RenderDHTMLCombo(this.rp);
			this.rp.combo = this;
			
			this.EnsureChildControls();
			this.DataBind();

			StringBuilder sb = new StringBuilder();
			HtmlTextWriter output = new HtmlTextWriter(new StringWriter(sb));

			renderer.Render(output);

			return sb.ToString();
		}
		#endregion
		#endregion IDropDownVisible

		private ComboRendererBase Renderer
		{
			get
			{
				// The renderer is chosen once per instance by getRenderer and then reused.
				if (this.renderer == null)
					this.renderer = this.getRenderer();

				return this.renderer;
			}
		}
 
		/// <summary>
		/// Left empty so none of WebControl's attributes are added; the renderer writes all markup.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
		}

		private void InitializeCombo()
		{
			// set here so that it holds on postbacks
			this.rp.combo = this;

			bool MayBeNew = false;

			// A null Version marks a newly dropped control. It gets version "4.00", a 325x130
			// pixel drop-down when those sizes are empty, and, unless app styling is resolved, the
			// grid appearance defaults. Each change is reported to the designer.
			if ( this.Version == null )
			{
				this.Version = "4.00";
				MayBeNew = true;

				this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["Version"], null, "4.00");

				#region DropDownLayout Dropped down window size

				// fix appearance for new control
				Unit ddW = this.DropDownLayout.DropdownWidth;

				if (ddW.IsEmpty) 
					this.DropDownLayout.DropdownWidth = new Unit("325px");

				Unit ddH = this.DropDownLayout.DropdownHeight;
				if (ddH.IsEmpty)
					this.DropDownLayout.DropdownHeight = new Unit("130px");

				#endregion

				if (!this.EnableAppStylingResolved)
					this.InitializeComboAppearance(); // for DataBinder.Eval( Container.DataItem, "XXXXX" ) render the Grid's style

				this.RaiseComponentChanged();
			}

			#region Width & Height
			// An empty Width or Height gets 200px or 22px. An explicit value is copied into
			// rp.Style so the renderer sees it.
			Unit unit = this.Width;
			if ( unit.IsEmpty )
			{
				this.Width = Unit.Pixel(200);
				this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["Width"], Unit.Empty, this.Width);
			}		
			else
				this.rp.Style.Width = this.Width;
			
			unit = this.Height;
			if ( unit.IsEmpty ) 
			{
				this.Height = Unit.Pixel(22);
				this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["Height"], Unit.Empty, this.Height);
			}
			else
				this.rp.Style.Height = this.Height;
			#endregion

			// New controls without app styling get default border, colors and selection colors.
			// Only empty or NotSet values are replaced; other values are just mirrored into
			// rp.Style.
			if (!this.EnableAppStylingResolved)
			{
				if ( MayBeNew )
				{
					#region BorderColor
					Color col= this.BorderColor;
					if ( col == Color.Empty )
					{
						this.BorderColor = Color.Silver;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["BorderColor"], Color.Empty, this.BorderColor);
					}
					else
						this.rp.Style.BorderColor = this.BorderColor;
					#endregion
                
					#region BorderStyle
					if ( this.BorderStyle == BorderStyle.NotSet )
					{
						this.BorderStyle = BorderStyle.Solid;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["BorderStyle"], BorderStyle.NotSet, this.BorderStyle);
					}
					else
						this.rp.Style.BorderStyle = this.BorderStyle;
					#endregion

					#region BorderWidth
					if ( this.BorderWidth.IsEmpty )
					{
						this.BorderWidth = Unit.Pixel(1);
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["BorderWidth"], Unit.Empty, this.BorderWidth);
					}
					else
						this.rp.Style.BorderWidth = this.BorderWidth;
					#endregion

					#region BackColor
					col = this.BackColor;
					if ( col == Color.Empty )
					{
						this.BackColor = Color.White;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["BackColor"], Color.Empty, this.BackColor);
					}
					else
						this.rp.Style.BackColor = this.BackColor;
					#endregion

					#region ForeColor
					col = this.ForeColor;
					if (col == Color.Empty)
					{
						this.ForeColor = Color.Black;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["ForeColor"], Color.Empty, this.ForeColor);
					}
					else
						this.rp.Style.ForeColor = this.ForeColor;
					#endregion

					#region SelBackColor
					col = this.SelBackColor;
					if (col == Color.Empty)
					{
						this.SelBackColor = Color.DarkBlue;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["SelBackColor"], Color.Empty, this.SelBackColor);
					}
					#endregion

					#region SelForeColor
					col = this.SelForeColor;
					if (col == Color.Empty)
					{
						this.SelForeColor = Color.White;
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(this)["SelForeColor"], Color.Empty, this.SelForeColor);
					}
					#endregion
				}
			}

			this.rp.EnableXmlHTTP = this.EnableXmlHTTP;
			this.rp.grid.JavaScriptFileNameCommon = this.rp.JavaScriptFileNameCommon;
			
			// The grid always gets at least one band. On a first request it also gets one bound
			// placeholder column; on postbacks no column is added here.
			if (this.rp.grid.Bands.Count ==0)
				this.rp.grid.Bands.Add(new UltraGridBand());

			if (Page == null || ! Page.IsPostBack)
			{
				if (this.rp.grid.Bands[0].Columns.Count ==0)
				{
					// Create a new UltraGridColumn.
					this.rp.grid.Bands[0].Columns.Add(new UltraGridColumn());
					this.rp.grid.Bands[0].Columns[0].IsBound = true;
				}
			}
			

			// With a ValueList attribute present, the text and value field names are stored in the
			// grid layout's Tag as a two-element array, text first.
			string valueList = this.Attributes["ValueList"];
			if (valueList != null)
			{
				string[]  fields = new string[2];
				fields[0]= DataTextField;
				fields[1]= DataValueField;

				this.rp.grid.DisplayLayout.Tag = fields;
			}

			// The grid's pager is replaced by a new Pager that knows this combo. It copies the old
			// pager's settings and starts tracking view state if the old one was tracking.
			Pager pg = new Pager();

			// track the new pager as well
			if(rp.grid.DisplayLayout.Pager.IsTrackingViewState)
				pg.TrackViewState();
			pg.Combo = this;
			pg.CopyFrom(rp.grid.DisplayLayout.Pager);
			rp.grid.DisplayLayout.setPager(pg);
			// The client function that handles the grid's XmlHTTP responses.
			rp.grid.DisplayLayout.ClientSideEvents.XmlHTTPResponseHandler = "igcmbo_XmlHTTPResponse";

			// Runs on every Init, so the grid's bound source ID follows DataSourceID.
			this.BoundDataSourceID = this.DataSourceID;
		}

		private void InitializeComboAppearance()
		{
			// Hard-coded drop-down appearance: a silver ridge frame with a hand cursor, 10pt
			// Verdana text, 20px rows with white backgrounds and grey borders, dark blue selected
			// rows and light grey headers. SetDefaultStyleSettings applies the same values and
			// ResetDefaultStyleSettings removes them.
			UltraGridLayout layout = this.rp.grid.DisplayLayout;

			layout.BorderCollapseDefault = BorderCollapse.Collapse;

			layout.RowHeightDefault = new Unit("20px");
			GridItemStyle style = layout.FrameStyle;
			style.Cursor = Cursors.Hand;
			style.BackColor = Color.Silver;
			style.BorderStyle= BorderStyle.Ridge;
			style.BorderWidth = Unit.Pixel(2);

			this.rp.grid.Font.Name					 = "Verdana";
			this.rp.grid.Font.Size					 = new FontUnit("10pt");

			style									 = layout.SelectedRowStyleDefault;
			style.ForeColor							 = Color.White;
			style.BackColor							 = Color.DarkBlue;

			Unit px1								 = new Unit("1px");
			Unit px0								 = new Unit("0px");

			style									 = layout.RowStyleDefault;
			style.BackColor							 = Color.White;
			style.BorderColor						 = Color.Gray;
			style.BorderStyle						 = BorderStyle.Solid; 
			style.BorderWidth						 = px1;
			style.BorderDetails.WidthLeft			 = px0;
			style.BorderDetails.WidthTop			 = px0;

			style									 = layout.HeaderStyleDefault;
			style.BackColor							 = Color.LightGray;
			style.BorderStyle						 = BorderStyle.Solid; 
			style.BorderDetails.ColorLeft			 = Color.White;
			style.BorderDetails.ColorTop			 = Color.White;
			style.BorderDetails.WidthLeft			 = px1;
			style.BorderDetails.WidthTop			 = px1;
		}

		protected override void OnPreRender(EventArgs e)
		{
			// The client name uses the same underscore-to-x rule as LoadPostData, so the posted
			// field is found by that name.
			rp.Name = this.ClientID;
			rp.Name = rp.Name.Replace("_", "x");
			rp.UniqueID = UniqueID;

			// rp records whether a server handler exists for SelectedRowChanged.
			if (this.selectedRowChanged != null)
				rp.SelectedRowChangedEvent = true;
			else
				rp.SelectedRowChangedEvent = false;

			// For IPostBackDataHandler
			this.Page.RegisterRequiresPostBack(this);
			// RegisterRequiresPostBack makes ASP.NET call LoadPostData on the next postback even
			// without a field named UniqueID. GetPostBackEventReference makes the page emit its
			// postback script.
			this.Page.GetPostBackEventReference(this);

			
			// Scripts are registered only at run time: first the common script, then the combo
			// script under the key IGWebComboJS.
			if ( ! this.IsDesign )
			{
				Infragistics.WebUI.Shared.Util.ClientScript.RegisterCommonScriptResource(this, Page, this.rp.JavaScriptFileNameCommon);
			
				string _JavaScriptFileNameResourcePath = JavaScriptFileNameResourcePath;

				Infragistics.WebUI.Shared.Util.ClientScript.ResolveAndRegisterClientScriptInclude( null
				  ,_JavaScriptFileNameResourcePath, this.rp.JavaScriptFileName
				  ,JS_FileNameDef
				  , this, "IGWebComboJS", typeof(WebCombo) );
			}


			// XmlHTTP mode switches the grid to Xml browser level with client-side XML
			// load-on-demand; otherwise it uses the default level with no load-on-demand.
			if (this.rp.grid !=null)
			{
				if (this.EnableXmlHTTP)
				{
					rp.grid.Browser = Infragistics.WebUI.UltraWebGrid.BrowserLevel.Xml;
					rp.grid.DisplayLayout.LoadOnDemand = Infragistics.WebUI.UltraWebGrid.LoadOnDemand.XmlOnClient;
				}
				else
				{
					rp.grid.Browser = Infragistics.WebUI.UltraWebGrid.BrowserLevel.Default;
					rp.grid.DisplayLayout.LoadOnDemand = Infragistics.WebUI.UltraWebGrid.LoadOnDemand.None;
				}
			}

			base.OnPreRender(e);
			this.WebAgent.HandleAppStylingPreRender();

		}
        
		protected override void Render(HtmlTextWriter output)
		{
			// rp.combo is set again before rendering, so the renderer reaches this instance. The
			// WebAgent wraps the writer and handles app styling around the renderer's output.
			this.EnsureChildControls();	// ComboRundererBase may use child controls in its render.

			this.rp.combo = this;

			HtmlTextWriter trackedOutput = this.WebAgent.HandleInitRender(output);
			this.WebAgent.HandleAppStylingRender(trackedOutput);
			

			this.Renderer.Render(trackedOutput);

			this.WebAgent.HandlePostRender();
		}

		// The renderer is an instance level variable so we can identify
		// the renderer associated with an instance of this class (WebCombo).
		//
		private ComboRendererBase renderer;

		private ComboRendererBase getRenderer()
		{

			// Design time always uses the DHTML renderer.
			if ( this.IsDesign )
				return new RenderDHTMLCombo( this.rp );


			// pick the renderer based on the requesting browser type/version.
			string browserType = this.Page.Request.Browser.Browser;
			// A user agent containing "firefox" overrides the reported browser name.
			string userAgent = this.Page.Request.UserAgent;

			if ( ! string.IsNullOrEmpty( userAgent ) && 0 <= userAgent.ToLowerInvariant( ).IndexOf( "firefox" ) )
				browserType = "Firefox";


			// Only the text before the first dot of the browser version is used as the major
			// version. For example, "6.0" gives 6 and "10.5" gives 10.
			string verStr = this.Page.Request.Browser.Version;
			string[] ver = verStr.Split('.');
			int verNu = 0;
			if ( ver.Length > 0 )
				verNu = System.Convert.ToInt32( ver[0] );

			int verDecimal;
			if ( ver.Length > 1 )
				verDecimal = System.Convert.ToInt32( ver[1] );

			// IE from version 5, Netscape from version 5, and Firefox get the DHTML renderer.
			// Older IE or Netscape, and any other browser name, get the down-level renderer.
			switch (browserType)
			{
				case "IE":
					if ( verNu >= 5 )
						this.renderer = new RenderDHTMLCombo( this.rp );
					else
						this.renderer = new RenderDownLevelCombo( this.rp );
					break;
				case "Netscape":
					if ( verNu < 5 )
					{
						this.renderer = new RenderDownLevelCombo( this.rp );
						break;
					}
					this.renderer = new RenderDHTMLCombo( this.rp );
					break;
				case "Firefox":
					this.renderer = new RenderDHTMLCombo( this.rp );
					break;
				default:
					this.renderer = new RenderDownLevelCombo( this.rp );
					break;
			}

			return renderer;
		}

		#region LoadViewState
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override void LoadViewState(object savedState)
		{
			object baseState = null;
			object[] stateArr = null;

			// The saved state must be the two-element array from SaveViewState; anything else
			// throws ArgumentException. Element 0 goes to the base class and element 1, when
			// present, to rp.
			if (savedState != null)
			{
				stateArr = (object[])savedState;

				// Verify that the saved state is valid.
				if (stateArr.Length != 2)
					throw new ArgumentException(Infragistics.WebUI.Shared.SR.GetString("LE_V2_Exception_0"));
               
				// First object in the loaded state array is that saved by the ControlBase class.
				baseState = stateArr[0];
			}

			// Load ControlBase's state.
			base.LoadViewState (baseState);

			if (stateArr != null && stateArr[1] != null)
			{
				// Load UltraWebGrid element's properties' view state.
				((IStateManager)this.rp).LoadViewState(stateArr[1]);
			}
		}
		#endregion //LoadViewState


		#region SaveViewState
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override object SaveViewState()
		{
			// Returns null when neither the base class nor rp has state, so nothing is stored for
			// the control. Otherwise it returns a two-element array with the base state first and
			// rp's state second.
			object baseState = base.SaveViewState();
			
			object rpState = null;

			// SaveViewState any UltraGridBase supplied properties so alterations made
			// to these are persisted. We should save the view state of our properties 
			// to allow the changes to be remembered.
			//
			if (this.rp != null)
				rpState = ((IStateManager)this.rp).SaveViewState();

			// If we have values to save, create a 2-element array. First being the our own 
			// information, and the second being our childrens' properties.
			if (baseState != null || rpState != null)
			{
				object[] returnArr = new object[2];
				returnArr[0] = baseState; 
				returnArr[1] = rpState;
				return returnArr;
			}
			else
				return null;
		}
		#endregion //SaveViewState


		#region TrackViewState
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override void TrackViewState()
		{
			// Also starts tracking on rp, so rp changes made after this point are saved. DataBind
			// calls this before binding.
			base.TrackViewState();

			if (this.rp != null)
				((IStateManager)this.rp).TrackViewState();
		}
		#endregion //TrackViewState

		#region WebPart
		/// <summary>
		/// Web part connection provider named "Data Value". It exposes the combo as an
		/// IWebPartField whose value is DataValue and whose schema is DataValue's property
		/// descriptor.
		/// </summary>
		[ConnectionProvider("Data Value")]
		private IWebPartField GetValueProvider()
		{
			return this;
		}

		void IWebPartField.GetFieldValue(FieldCallback callBack)
		{
			callBack(this.DataValue);
		}

		PropertyDescriptor IWebPartField.Schema
		{
			get
			{
				return TypeDescriptor.GetProperties(this)["DataValue"];
			}
		}
		#endregion

		internal bool IsDesign
		{ 
			get 
			{
				// True in DesignMode, or when the combo's site or the page's site is in design
				// mode.
				if (this.DesignMode)
					return true;

				if ((null != this.Site && this.Site.DesignMode) 
				    || (null != this.Page && null != this.Page.Site && this.Page.Site.DesignMode))
					return true;

				return false;
			}
		}

		internal void RaiseComponentChanged()
		{
			// Reports a generic change against the DropDownLayout property, with null old and new
			// values.
			PropertyDescriptor propDescriptor = TypeDescriptor.GetProperties(this)["DropDownLayout"];
			this.RaiseComponentChanged(propDescriptor, null, null);
		}
		
		/// <summary>
		/// Raises the ComponentChanged event.
		/// </summary>
		internal void RaiseComponentChanged(PropertyDescriptor prop, object oldValue, object newValue)
		{
			// No-op at run time or without a site. In the designer, the site's
			// IComponentChangeService is notified, so the change is marked for persisting.
			if (!this.IsDesign || this.Site == null)
				return;

			// Obtain a ComponentChangeService from the site and call its
			// OnComponentChanged method.
			IComponentChangeService changeService = Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			changeService.OnComponentChanged(this, prop, oldValue, newValue);
		}

		#region IDataBindable Members

		/// <summary>
		/// Starts true. LoadPostData clears it when the grid already has rows, and EnsureDataBound
		/// obeys it.
		/// </summary>
		private bool _requiresDataBinding = true;

		bool IDataBindable.RequiresDataBinding
		{
			get
			{
				return _requiresDataBinding;
			}
			set
			{
				_requiresDataBinding = value;
			}
		}

		#endregion

		/// <summary>
		/// Set by OnInitializeDataSource after it raises DataBinding, and cleared by DataBind.
		/// </summary>
		internal bool bOnDataBindingFired;
		protected override void EnsureDataBound()
		{
			// When the flag is false, the base EnsureDataBound is skipped entirely, so a postback
			// that already has rows is not rebound.
			if (((IDataBindable)this).RequiresDataBinding)
				base.EnsureDataBound();
		}

		#region IProvideStyleSheet Members

		public string GetResourceCssInternal(string cssStyleSheetName)
		{
			// The combo supplies no embedded style sheet text.
			return null;
		}

		#endregion

		#region StyleSheetFileName

		/// <summary>
		/// Indicates external style sheet filename if necessary
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string StyleSheetFileName 
		{
			// Fixed name; the setter ignores its value.
			get { return defaultStyleSheetFileName; }
			set { }
		}
		private const string defaultStyleSheetFileName = "ig_combo.css";

		#endregion //StyleSheetFileName

		#region WebAgent

		private Infragistics.WebUI.Shared.WebAgent webAgent = null;

		protected internal Infragistics.WebUI.Shared.WebAgent WebAgent
		{
			get 
			{ 
				// Created on first use and tied to the combo style set. Used during Init,
				// PreRender, Render and style initialization.
				if ( this.webAgent == null)
				{				
					this.webAgent = new Infragistics.WebUI.Shared.WebAgent( this, AppStyling.StyleInfoNames.Combo);
				}

				return this.webAgent;
			}
		}

		#endregion //WebAgent

		#region ParsedStyles

		/// <summary>
		/// Indicates collection of the parsed styled (of styles listed in district Css file - matching the names of the control's style) 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ParsedStyleCollection ParsedStyles
		{
			get { return parsedStyles;  }
			set { parsedStyles = value; }
		}
		private ParsedStyleCollection parsedStyles = null;

		#endregion //ParsedStyles

		#region EnableAppStyling

		/// <summary>
		/// Property Enables/Disables Application Styling feature Run-time
		/// </summary>
		[ LocalizedDescription("LD_WebCombo_P_EnableAppStyling")
			, LocalizedCategory("LC_AppStyling")
			, NotifyParentProperty( true )
			, DefaultValue( DefaultableBoolean.NotSet )]
		public DefaultableBoolean EnableAppStyling
		{
			
			get 
			{
				// NotSet is stored by removing the view state entry, so the getter reports NotSet
				// again. Every assignment is copied to the grid so both controls style alike.
				if (this.ViewState["EnableAppStyling"] != null)
					return (DefaultableBoolean)this.ViewState["EnableAppStyling"];
				else
					return DefaultableBoolean.NotSet; 
			}

			set 
			{ 
				if (value == DefaultableBoolean.NotSet)
					this.ViewState.Remove("EnableAppStyling");
				else
					this.ViewState["EnableAppStyling"] = value; 
			
				if (rp != null && rp.grid != null)
					this.rp.grid.EnableAppStyling = value;
			}

		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableAppStylingResolved
		{
			// InitializeCombo skips its hard-coded appearance while this is true.
			get { return this.WebAgent.EnableAppStylingResolved; }
		}

		#endregion //EnableAppStyling

		#region StyleSetPath

		/// <summary>
		/// Property Specifies the root directory for styles implemented by the framework for  ALL the style' sets in the RUN-Time application
		/// </summary>
		[ LocalizedDescription("LD_WebCombo_P_StyleSheetDirectory")
			, LocalizedCategory("LC_AppStyling")
			, NotifyParentProperty( true )
			, DefaultValue("")]
		public string StyleSetPath
		{
			
			get 
			{
				if (this.ViewState["StyleSetPath"] != null)
					return (string)this.ViewState["StyleSetPath"];
				else
					return string.Empty; 
			}

			set 
			{ 
				// Null or empty removes the entry, so the getter then returns an empty string. The
				// value is also copied to the grid.
				if ( null == value || value == string.Empty )
					this.ViewState.Remove("StyleSetPath");
				else
					this.ViewState["StyleSetPath"] = value; 
			
				if (rp != null && rp.grid != null)
					this.rp.grid.StyleSetPath = value;
			}
		}

		#endregion //StyleSetPath
		
		#region StylePrefix

		/// <summary>
		/// Indicates character(s) to be used as a prefix for styles written into district Css file
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string StylePrefix 
		{
			// Fixed prefix; the setter ignores its value.
			get { return defaultComboPrefix; }
			set { }
		}
		private const string defaultComboPrefix = "igcmb_";

		#endregion //StylePrefix

		#region StyleSetName

		/// <summary>
		/// Property Specifies Style' set name for the current control instance (to overwrite the global one of the page, if such exists)
		/// </summary>
		[ LocalizedDescription("LD_WebCombo_P_StyleSetName")
			, LocalizedCategory("LC_AppStyling")
			, NotifyParentProperty( true )
			, DefaultValue("")
			, Editor( "Infragistics.WebUI.Design.StyleSetNameEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string StyleSetName
		{
			
			get 
			{
				if (this.ViewState["StyleSetName"] != null)
					return (string)this.ViewState["StyleSetName"];
				else
					return string.Empty; 
			}

			set 
			{ 
				// Same pattern as StyleSetPath: an empty value removes the entry, and the grid
				// receives a copy.
				if ( null == value || value == string.Empty )
					this.ViewState.Remove("StyleSetName");
				else
					this.ViewState["StyleSetName"] = value; 
			
				if (rp != null && rp.grid != null)
					this.rp.grid.StyleSetName = value;
			}
		}

		#endregion //StyleSetName

		#region ImageDirectory

		/// <summary>
		/// Specifies the directory into which the collection of directories' framework' grids' images are emplaced.
		/// </summary>
		[ LocalizedDescription("LD_WebCombo_P_ImageDirectory") 
			, LocalizedCategory("LC_AppStyling")
			, DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
			, Browsable(false),
			DefaultValue("")
		, NotifyParentProperty( true )
		]
		public string ImageDirectory 
		{
			get { return rp.ImageDirectory; }
			// The setter writes both rp and the grid; the getter reads only rp.
			set { rp.ImageDirectory = value; rp.grid.ImageDirectory = value; }	
		}

		#endregion //ImageDirectory

		#region IProvideAppStyling Members


		void IProvideAppStyling.DesignRefresh(bool enableAppStyling, string styleSetName, string styleSetPath)
		{
			WebAgent.HandleDesignRefresh(enableAppStyling, styleSetName, styleSetPath);
		}

		string IProvideAppStyling.ResolveImageUrl(string imageUrl)
		{
			return WebAgent.ResolveImageUrl( imageUrl );
		}

		void IProvideAppStyling.InitializeStyles()
		{
			// After the WebAgent initializes styles, rp.Style is bound to the combo role and
			// rp.SelStyle to the selection role.
			WebAgent.HandleAppStylingInitializeStyles();

			this.WebAgent.InitializeStyleRole( this.rp.Style, (int)ComboStyleRole.ComboStyle );
			this.WebAgent.InitializeStyleRole( this.rp.SelStyle, (int)ComboStyleRole.SelStyle );

        }

		#endregion

		#region IProvideStyleSheet Members

		string IProvideStyleSheet.StyleSheetDirectory
		{
			// Alias of StyleSetPath.
			get { return this.StyleSetPath; }
			set { this.StyleSetPath = value; }
		}

		#endregion

		#region IProvideAppStyling Members


		string IProvideAppStyling.StyleSetPathResolved
		{
			get { return this.WebAgent.StyleSetPathResolved; }
		}

		#endregion

		#region IProvideDefaultStyles

		public void SetDefaultStyleSettings()
		{
			// Only fill in the defaults for properties the user has not set.
        
			#region BorderColor
			Color col = this.BorderColor;
			// Fills only combo properties that are still Empty or NotSet, with the same defaults
			// InitializeCombo uses, and reports each one to the designer. The grid layout defaults
			// below follow the same rule and are reported once, as a DropDownLayout change, at the
			// end.
			if (col == Color.Empty) 
			{
				this.BorderColor = Color.Silver;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderColor" ], Color.Empty, this.BorderColor );
			}
			#endregion // End BorderColor

			#region BorderStyle
			if (this.BorderStyle == BorderStyle.NotSet) 
			{
				this.BorderStyle = BorderStyle.Solid;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderStyle" ], BorderStyle.NotSet, this.BorderStyle );
			}
			#endregion // End BorderStyle

			#region BorderWidth
			Unit unit = this.BorderWidth;
			if (unit.IsEmpty) 
			{
				this.BorderWidth = Unit.Pixel(1);
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderWidth" ], Unit.Empty, this.BorderWidth );
			}
			#endregion // End BorderWidth

			#region BackColor
			col = this.BackColor;
			if (col == Color.Empty) 
			{
				this.BackColor = Color.White;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BackColor" ], Color.Empty, this.BackColor );
			}
			#endregion // End BackColor

			#region ForeColor
			col = this.ForeColor;
			if (col == Color.Empty) 
			{
				this.ForeColor = Color.Black;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "ForeColor" ], Color.Empty, this.ForeColor );
			}

			#endregion // End ForeColor

			#region SelBackColor
			col = this.SelBackColor;
			if (col == Color.Empty) 
			{
				this.SelBackColor = Color.DarkBlue;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "SelBackColor" ], Color.Empty, this.SelBackColor );
			}
			#endregion // End SelBackColor

			#region SelForeColor
			col = this.SelForeColor;
			if (col == Color.Empty) 
			{
				this.SelForeColor = Color.White;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "SelForeColor" ], Color.Empty, this.SelForeColor );
			}
			#endregion // End SelForeColor

			UltraGridLayout layout = this.rp.grid.DisplayLayout;

			if (layout.FrameStyle.Cursor == Cursors.NotSet)
				layout.FrameStyle.Cursor = Cursors.Hand;

			col = layout.FrameStyle.BackColor;
			if (col == Color.Empty)
				layout.FrameStyle.BackColor = Color.Silver;

			if (layout.FrameStyle.BorderStyle == BorderStyle.NotSet)
				layout.FrameStyle.BorderStyle = BorderStyle.Ridge;

			unit = layout.FrameStyle.BorderWidth;
			if (unit.IsEmpty)
				layout.FrameStyle.BorderWidth = Unit.Pixel(2);

			if (this.rp.grid.Font.Name.Length == 0)
				this.rp.grid.Font.Name = "Verdana";
			if (this.rp.grid.Font.Size.IsEmpty)
				this.rp.grid.Font.Size = FontUnit.Point(10);

			col = layout.SelectedRowStyleDefault.ForeColor;
			if (col == Color.Empty)
				layout.SelectedRowStyleDefault.ForeColor = Color.White;

			col = layout.SelectedRowStyleDefault.BackColor;
			if (col == Color.Empty)
				layout.SelectedRowStyleDefault.BackColor = Color.DarkBlue;

			col = layout.RowStyleDefault.BackColor;
			if (col == Color.Empty)
				layout.RowStyleDefault.BackColor = Color.White;

			col = layout.RowStyleDefault.BorderColor;
			if (col == Color.Empty)
				layout.RowStyleDefault.BorderColor = Color.Gray;

			if (layout.RowStyleDefault.BorderStyle == BorderStyle.NotSet)
				layout.RowStyleDefault.BorderStyle = BorderStyle.Solid;

			unit = layout.RowStyleDefault.BorderWidth;
			if (unit.IsEmpty)
				layout.RowStyleDefault.BorderWidth = Unit.Pixel(1);

			unit = layout.RowStyleDefault.BorderDetails.WidthLeft;
			if (unit.IsEmpty)
				layout.RowStyleDefault.BorderDetails.WidthLeft = Unit.Pixel(0);

			unit = layout.RowStyleDefault.BorderDetails.WidthTop;
			if (unit.IsEmpty)
				layout.RowStyleDefault.BorderDetails.WidthTop = Unit.Pixel(0);

			col = layout.HeaderStyleDefault.BackColor;
			if (col == Color.Empty)
				layout.HeaderStyleDefault.BackColor = Color.LightGray;

			if (layout.HeaderStyleDefault.BorderStyle == BorderStyle.NotSet)
				layout.HeaderStyleDefault.BorderStyle = BorderStyle.Solid;

			col = layout.HeaderStyleDefault.BorderDetails.ColorLeft;
			if (col == Color.Empty)
				layout.HeaderStyleDefault.BorderDetails.ColorLeft = Color.White;

			col = layout.HeaderStyleDefault.BorderDetails.ColorTop;
			if (col == Color.Empty)
				layout.HeaderStyleDefault.BorderDetails.ColorTop = Color.White;

			unit = layout.HeaderStyleDefault.BorderDetails.WidthLeft;
			if (unit.IsEmpty)
				layout.HeaderStyleDefault.BorderDetails.WidthLeft = Unit.Pixel(1);

			unit = layout.HeaderStyleDefault.BorderDetails.WidthTop;
			if (unit.IsEmpty)
				layout.HeaderStyleDefault.BorderDetails.WidthTop = Unit.Pixel(1);

			this.RaiseComponentChanged();
		}

		public void ResetDefaultStyleSettings()
		{
			#region BorderColor
			// Clears only values that still equal the defaults, so user changes survive. For
			// example, a White BackColor becomes Empty, while Yellow stays. BorderWidth is cleared
			// only when it is exactly 1 pixel.
			if (this.BorderColor == Color.Silver) 
			{
				this.BorderColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderColor" ], Color.Silver, Color.Empty );
			}
			#endregion // End BorderColor

			#region BorderStyle
			if (this.BorderStyle == BorderStyle.Solid) 
			{
				this.BorderStyle = BorderStyle.NotSet;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderStyle" ], BorderStyle.Solid, BorderStyle.NotSet );
			}
			#endregion // End BorderStyle

			#region BorderWidth
			if (this.BorderWidth.Type == UnitType.Pixel) 
			{
				if (this.BorderWidth.Value == 1) 
				{
					this.BorderWidth = Unit.Empty;
					RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderWidth" ], Unit.Pixel(1), Unit.Empty );
				}
			}
			#endregion // End BorderWidth

			#region BackColor
			if (this.BackColor == Color.White) 
			{
				this.BackColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BackColor" ], Color.White, Color.Empty );
			}
			#endregion // End BackColor

			#region ForeColor
			if (this.ForeColor == Color.Black) 
			{
				this.ForeColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "ForeColor" ], Color.Black, Color.Empty );
			}
			#endregion // End ForeColor

			#region SelBackColor
			if (this.SelBackColor == Color.DarkBlue) 
			{
				this.SelBackColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "SelBackColor" ], Color.DarkBlue, Color.Empty );
			}
			#endregion // End SelBackColor

			#region SelForeColor
			if (this.SelForeColor == Color.White) 
			{
				this.SelForeColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "SelForeColor" ], Color.White, Color.Empty );
			}
			#endregion // End SelForeColor

			UltraGridLayout layout = this.rp.grid.DisplayLayout;

			if (layout.FrameStyle.Cursor == Cursors.Hand) 
				layout.FrameStyle.Cursor = Cursors.NotSet;

			if (layout.FrameStyle.BackColor == Color.Silver) 
				layout.FrameStyle.BackColor = Color.Empty;

			if (layout.FrameStyle.BorderStyle == BorderStyle.Ridge) 
				layout.FrameStyle.BorderStyle = BorderStyle.NotSet;

			if (layout.FrameStyle.BorderWidth == Unit.Pixel(2)) 
				layout.FrameStyle.BorderWidth = Unit.Empty;

			if (this.rp.grid.Font.Name == "Verdana") 
				this.rp.grid.Font.Name = string.Empty;
			if (this.rp.grid.Font.Size == FontUnit.Point(10)) 
				this.rp.grid.Font.Size = FontUnit.Empty;

			if (layout.SelectedRowStyleDefault.ForeColor == Color.White) 
				layout.SelectedRowStyleDefault.ForeColor = Color.Empty;

			if (layout.SelectedRowStyleDefault.BackColor == Color.DarkBlue) 
				layout.SelectedRowStyleDefault.BackColor = Color.Empty;

			if (layout.RowStyleDefault.BackColor == Color.White) 
				layout.RowStyleDefault.BackColor = Color.Empty;

			if (layout.RowStyleDefault.BorderColor == Color.Gray) 
				layout.RowStyleDefault.BorderColor = Color.Empty;

			if (layout.RowStyleDefault.BorderStyle == BorderStyle.Solid) 
				layout.RowStyleDefault.BorderStyle = BorderStyle.NotSet;

			if (layout.RowStyleDefault.BorderWidth == Unit.Pixel(1)) 
				layout.RowStyleDefault.BorderWidth = Unit.Empty;

			if (layout.RowStyleDefault.BorderDetails.WidthLeft == Unit.Pixel(0)) 
				layout.RowStyleDefault.BorderDetails.WidthLeft = Unit.Empty;

			if (layout.RowStyleDefault.BorderDetails.WidthTop == Unit.Pixel(0)) 
				layout.RowStyleDefault.BorderDetails.WidthTop = Unit.Empty;

			if (layout.HeaderStyleDefault.BackColor == Color.LightGray) 
				layout.HeaderStyleDefault.BackColor = Color.Empty;

			if (layout.HeaderStyleDefault.BorderStyle == BorderStyle.Solid) 
				layout.HeaderStyleDefault.BorderStyle = BorderStyle.NotSet;

			if (layout.HeaderStyleDefault.BorderDetails.ColorLeft == Color.White) 
				layout.HeaderStyleDefault.BorderDetails.ColorLeft = Color.Empty;

			if (layout.HeaderStyleDefault.BorderDetails.ColorTop == Color.White) 
				layout.HeaderStyleDefault.BorderDetails.ColorTop = Color.Empty;

			if (layout.HeaderStyleDefault.BorderDetails.WidthLeft == Unit.Pixel(1)) 
				layout.HeaderStyleDefault.BorderDetails.WidthLeft = Unit.Empty;

			if (layout.HeaderStyleDefault.BorderDetails.WidthTop == Unit.Pixel(1)) 
				layout.HeaderStyleDefault.BorderDetails.WidthTop = Unit.Empty;
			
			this.RaiseComponentChanged();
		}

		public void ResetAllStyleSettings()
		{
			#region BorderColor
			// Unlike ResetDefaultStyleSettings, this clears every combo-level style whatever its
			// value, reporting the old value to the designer. It also clears the combo font
			// defaults and resets the grid's frame, row, selected-row and header styles wholesale.
			if (this.BorderColor != Color.Empty) 
			{
				Color value = this.BorderColor;
				this.BorderColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderColor" ], value, Color.Empty );
			}
			#endregion // End BorderColor

			#region BorderStyle
			if (this.BorderStyle != BorderStyle.NotSet) 
			{
				BorderStyle value = this.BorderStyle;
				this.BorderStyle = BorderStyle.NotSet;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderStyle" ], value, BorderStyle.NotSet );
			}
			#endregion // End BorderStyle

			#region BorderWidth
			if (!this.BorderWidth.IsEmpty) 
			{
				Unit u = this.BorderWidth;
				this.BorderWidth = Unit.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BorderWidth" ], u, Unit.Empty );
			}
			#endregion // End BorderWidth

			#region BackColor
			if (this.BackColor != Color.Empty) 
			{
				Color value = this.BackColor;
				this.BackColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "BackColor" ], value, Color.Empty );
			}
			#endregion // End BackColor

			#region ForeColor
			if (this.ForeColor != Color.Empty) 
			{
				Color value = this.ForeColor;
				this.ForeColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "ForeColor" ], value, Color.Empty );
			}
			#endregion // End ForeColor

			#region SelBackColor
			if (this.SelBackColor != Color.Empty) 
			{
				Color value = this.SelBackColor;
				this.SelBackColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "SelBackColor" ], value, Color.Empty );
			}
			#endregion // End SelBackColor

			#region SelForeColor
			if (this.SelForeColor != Color.Empty) 
			{
				Color value = this.SelForeColor;
				this.SelForeColor = Color.Empty;
				RaiseComponentChanged( TypeDescriptor.GetProperties( this )[ "SelForeColor" ], value, Color.Empty );
			}
			#endregion // End SelForeColor

			this.Font.ClearDefaults();

			UltraGridLayout layout = this.rp.grid.DisplayLayout;
			layout.FrameStyle.Reset();
			this.rp.grid.Font.Name = string.Empty;
			this.rp.grid.Font.Size = FontUnit.Empty;
			layout.SelectedRowStyleDefault.Reset();
			layout.RowStyleDefault.Reset();
			layout.HeaderStyleDefault.Reset();
			this.RaiseComponentChanged();
		}
		
		#endregion

		#region ClientMachine and MachineType

		private ClientMachine _Client = null;
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		internal ClientMachine Client
		{
			get
			{
				// Created on first use. Outside design time it is filled from this combo until it
				// reports ready.
				if( _Client == null )
					_Client = new ClientMachine();
				if ( ! _Client.IsReady && ! this.IsDesign )
					_Client.FillValues( this );
				return _Client;
			}
		}	

		#endregion

	 //end class
	} 

//namespace end 
}
