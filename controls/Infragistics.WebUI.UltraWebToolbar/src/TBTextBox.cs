using System.Web.UI.WebControls;
using System;
using System.Web.UI;
using System.ComponentModel;

namespace Infragistics.WebUI.UltraWebToolbar
{
	/// <summary>
	/// A TextBox tool for the toolbar. 
	/// This would typically be used for displaying multi-line text. 
	/// </summary>
	[Serializable]
	public class TBTextBox : TBFocusable, IStateManager
	{
		private	Style	style = null;
		internal string DefaultClassName = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public TBTextBox()
		{
		}

		protected internal override string WriteDefaultStyle(ToolBarRendererBase renderer, string newline)
		{
			string imageDir = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(ToolBar.rp.ImageDirectory, ToolBar);

			// Style rules are written only for a style without its own CssClass; a style that
			// names a class relies on that class being defined elsewhere.
			if (this.HasDefaultStyle)
				if ( DefaultStyle.CssClass == null || DefaultStyle.CssClass.Length <= 0 )
					return (renderer.writeStyles(this.DefaultStyle, newline, imageDir));
			return "";
		}

		protected internal override string WriteSelectedStyle(ToolBarRendererBase renderer, string newline)
		{
			return "";
		}

		protected internal override string WriteHoverStyle(ToolBarRendererBase renderer, string newline)
		{
			return "";
		}

		protected internal override string GetDefStyleClsName()
		{
			// Parent is cast with no check, so this needs the tool to belong to an
			// UltraWebToolbar.
			UltraWebToolbar wt = (UltraWebToolbar)this.Parent;
			if (this.HasDefaultStyle)
			{
				if ((DefaultStyle.CssClass != null) && (DefaultStyle.CssClass.Length > 0))
					return (DefaultStyle.CssClass);
				else
					return (wt.ClientID + wt.Items.Index(this) + "def");
			}
			else
				return (wt.GetDefStyleClsName());
		}

		protected internal override bool HasDefaultStyle
		{
			get
			{
				// Calling DefaultStyle here would create the style, so a null field counts as
				// having a default style; once created, only a non-empty style or a non-empty
				// CssClass counts.
				if (style == null || (!DefaultStyle.IsEmpty() || DefaultStyle.CssClass.Length > 0))
					return (true);
				else
					return (false);
			}
		}

		/// <summary>
		/// Gets/sets the default style of this tool.
		/// </summary>
		[
		LocalizedCategory("LC_Appearance"),
		LocalizedDescription("LD_UltraWebToolbar_P_DefaultStyle"),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Editor("Infragistics.WebUI.Design.StyleEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))
		]
		public Style DefaultStyle
		{
			get
			{
				// The style is made on first read and starts tracking at once, so the left
				// alignment and text cursor set below are saved as changes into view state.
				if (style == null)
				{
					style = new Style();
					((IStateManager)style).TrackViewState();
					style.TextAlign = TextAlign.Left;
					style.Cursor=Infragistics.WebUI.Shared.Cursors.TextEdit;
				}
				return style;
			}
			set
			{
				this.style = value;
			}
		}

		/// <summary>
		/// Specifies the text to display in the text box.
		/// </summary>
		[
		LocalizedDescription("LD_UltraWebToolbar_TextBox_P_Text"),
		LocalizedCategory("LC_Behavior"),	
		]
		public String Text
		{
			get
			{
				object o = ViewState["Text"];
				if (o != null)
					return (string)o;
				else
					return null;
			}
			set 
			{
				ViewState["Text"] = value; 
			}
		}

		/// <summary>
		/// Specifies what type of TextBox to display.
		/// </summary>
		[
		DefaultValue(System.Web.UI.WebControls.TextBoxMode.SingleLine),
		LocalizedDescription("LD_UltraWebToolbar_TextBox_P_TextMode"),
		LocalizedCategory("LC_Behavior"),	
		]
		public System.Web.UI.WebControls.TextBoxMode TextMode
		{
			get
			{
				object o = ViewState["TextBoxMode"];
				if (o != null)
					return (System.Web.UI.WebControls.TextBoxMode)o;
				else
					return System.Web.UI.WebControls.TextBoxMode.SingleLine;
			}
			set 
			{
				ViewState["TextBoxMode"] = value; 
			}
		}

		/// <summary>
		/// Allows for physically limiting the number of chars that can be input into the TextBox. 
		/// Default value is 0 meaning there is no limit.
		/// </summary>
		[
		DefaultValue(0),
		LocalizedDescription("LD_UltraWebToolbar_TextBox_P_MaxLength"),
		LocalizedCategory("LC_Behavior"),	
		]
		public int MaxLength
		{
			get
			{
				Object o = ViewState["MaxLength"];
				if (o != null)
					return (int)o;
				else
					return 0;
			}
			set 
			{
				// Zero means there is no limit, so only negative values are turned down.
				if (value < 0)
					throw new ArgumentException(SR.GetString("LE_MaxLengthNegative"));
				else
					ViewState["MaxLength"] = value;
			}
		}

		/// <summary>
		/// Sets/Gets the tool tip that will be displayed when the mouse moves over this tool
		/// </summary>
        [
        LocalizedDescription("LD_UltraWebToolbar_P_ToolTip"),
        LocalizedCategory("LD_Behavior"),	
        ]
		
        public string ToolTip
		{
			get
			{
				object o = ViewState["ToolTip"];
				if (o != null)
					return (string)o;
				else
					return null;
			}
			set 
			{
				ViewState["ToolTip"] = value;
			}
		}

		/// <summary>
		/// Allows for specification of the number of text rows to display for this TextBox. The default value is 0.
		/// This is only valid when TextMode=MultiLine.
		/// </summary>
		[
		Browsable(false),		
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int Rows
		{
			get
			{
				object o = ViewState["Rows"];
				if (o != null) 
					return (int)o;
				else
					return 0;
			}
			set 
			{
				ViewState["Rows"] = value;
			}
		}

		/// <summary>
		/// Allows for specification of the number of textbox columns to display for this TextBox. The default value is 0.
		/// This is only valid when TextMode=MultiLine.
		/// </summary>
		[
		Browsable(false),		
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int Columns
		{
			get
			{
				object o = ViewState["Columns"];
				if (o != null) 
					return (int)o;
				else
					return 0;
			}
			set 
			{
				ViewState["Columns"] = value;
			}
		}

		/// <summary>
		/// Returns the name of the object type
		/// </summary>
		/// <returns>The name of the object type as a string</returns>
		public override string ToString()
		{
			return	"TextBox";
		}

		/// <summary>
		/// Creates a copy of this tool
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			TBTextBox tb = new TBTextBox();

			tb.ToolTip		=	(this.ToolTip != null)	?	String.Copy(this.ToolTip) : null;
			tb.TextMode		=	this.TextMode;
			tb.Columns		=	this.Columns;
			tb.Rows			=	this.Rows;
			tb.MaxLength	=	this.MaxLength;
			tb.Text			=	(this.Text != null)			? String.Copy(this.Text) : null;

			// copy default styles
			if (this.DefaultStyle != null)
			{
				tb.DefaultStyle = new Style();
				tb.DefaultStyle.CopyFrom(this.DefaultStyle);
			}

			tb.TabIndex					= this.TabIndex;
			tb.AccessKey				= this.AccessKey;
			tb.Key						= this.Key;	

			// A Tag that cannot be cloned is shared by reference between the original and the
			// copy.
			if (this.Tag is ICloneable)
				tb.Tag	= ((ICloneable)this.Tag).Clone();
			else
				tb.Tag	= this.Tag;

			return tb;
		}
	
		#region IStateManager Members

		#region Base class overrides

		void IStateManager.LoadViewState(object savedState)
		{
			object[] saveArray = null;
			object baseViewState = null;

			if (savedState != null)
			{
				saveArray = (object[])savedState;
				// The saved state is always a two-slot array: slot 0 holds the tool's own state
				// bag and slot 1 holds the default style, matching what SaveViewState builds.
				if (saveArray.Length != 2)
					throw new ArgumentException(SR.GetString("LE_V2_Exception_3"));

				baseViewState = saveArray[0];
			}

			// Tracking is switched on before loading, so values loaded from the saved state are
			// tracked and written again on the next save.
			if (!this.stateObj.IsTracking)
				this.stateObj.Track();

			IStateManager stateManager = this.stateObj.GetStateBag();
			if (stateManager != null)
				stateManager.LoadViewState(baseViewState);

			// Reading DefaultStyle creates the style when it does not exist yet, so saved style
			// state has somewhere to load into.
			if (saveArray != null && saveArray[1] != null)
				((IStateManager)this.DefaultStyle).LoadViewState(saveArray[1]);
		}

		object IStateManager.SaveViewState()
		{
			object myState = null;
			
			myState = this.SaveViewState();

			object baseState = null;
			// HasDefaultStyle is true while the style field is still null, so this read can create
			// the style before it is saved.
			if (this.HasDefaultStyle)
				baseState = ((IStateManager)this.DefaultStyle).SaveViewState();

			// When neither the tool nor its style has changes, null is returned instead of a
			// two-null array, which keeps the saved page state smaller.
			if (myState != null || baseState != null)
			{
				object[] saveArray = new object[2];
				saveArray[0] = myState;
				saveArray[1] = baseState;
				return saveArray;
			}

			return null;
		}

		bool IStateManager.IsTrackingViewState 
		{
			get { return this.IsTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();

			// The style is told to track together with the tool, so changes made to it later are
			// saved too.
			if (this.HasDefaultStyle)
				((IStateManager)this.DefaultStyle).TrackViewState();
		}

		#endregion // Base class overrides
		
		#endregion // IStateManager Members
	}
}
