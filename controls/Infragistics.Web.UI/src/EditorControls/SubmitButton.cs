/*
 * A Button that the captcha control exposes as a nested property and renders through
 * RenderControl. Its overrides all forward to the base Button; they exist so each carries
 * NotifyParentProperty and a designer edit marks the owning control as changed. Text is the one
 * member whose behaviour differs, falling back to a localized caption when no text is set.
 * ToolboxItem(false) keeps the type out of the designer toolbox.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace Infragistics.Web.UI.EditorControls
{
	// CLASS:  SubmitButton
	// -----
	/// <summary>
	/// Submit button class
	/// </summary>
	[System.ComponentModel.ToolboxItem( false )]
    public class SubmitButton : Button
	{
		#region Public Properties


		#region New Properties with NotifyParentProperty( true )

		/// <summary>
		/// The renderer fills CssClass with its default submit-button class only when this returns
		/// null or empty.
		/// </summary>
		[NotifyParentProperty( true )]
		public override string CssClass
		{
			get
			{
				return base.CssClass;
			}
			set
			{
				base.CssClass = value;
			}
		}
		[NotifyParentProperty( true )]
		public override string ValidationGroup
		{
			get
			{
				return base.ValidationGroup;
			}
			set
			{
				base.ValidationGroup = value;
			}
		}
		[NotifyParentProperty( true )]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}
		[NotifyParentProperty( true )]
		public override bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}
		[NotifyParentProperty( true )]
		public override string ID
		{
			get
			{
				return base.ID;
			}
			set
			{
				base.ID = value;
			}
		}
		[NotifyParentProperty( true )]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}
		[NotifyParentProperty( true )]
		public override bool Enabled 
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		/// <summary>
		/// Control.RenderControl renders nothing when Visible is false, so this hides the submit
		/// button inside the captcha.
		/// </summary>
		[NotifyParentProperty( true )]
		public override bool Visible 
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}
		/// <summary>
		/// Declared with new rather than override, so the localized fallback applies only when the
		/// object is used as a SubmitButton; code holding it as a Button reads base.Text directly
		/// and may get an empty string. Setting an empty value brings the fallback back.
		/// </summary>
		[NotifyParentProperty( true )]
		public new string Text
		{
			get
			{
                if ( String.IsNullOrEmpty(base.Text) )
				{
					return SR.GetString("LD_C_S_SubmitButtonText");
				}
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		[NotifyParentProperty( true )]
		public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
			}
		}
		[NotifyParentProperty( true )]
		public override Color BorderColor 
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				base.BorderColor = value;
			}
		}
		[NotifyParentProperty( true )]
		public override BorderStyle BorderStyle 
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
			}
		}
		[NotifyParentProperty( true )]
		public override Color BackColor 
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}
		[NotifyParentProperty( true )]
		public override Unit BorderWidth 
		{
			get
			{
				return base.BorderWidth;
			}
			set
			{
				base.BorderWidth = value;
			}
		}
		[NotifyParentProperty( true )]
		public override bool EnableViewState 
		{
			get
			{
				return base.EnableViewState;
			}
			set
			{
				base.EnableViewState = value;
			}
		}
		/// <summary>
		/// Get only, like the base property; font changes go through the returned FontInfo's own
		/// properties.
		/// </summary>
		[NotifyParentProperty( true )]
		public override FontInfo Font
		{
			get
			{
				return base.Font;
			}
		}
		[NotifyParentProperty( true )]
		public override Color ForeColor 
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		[NotifyParentProperty( true )]
		public override string PostBackUrl
		{
			get
			{
				return base.PostBackUrl;
			}
			set
			{
				base.PostBackUrl = value;
			}
		}
		[NotifyParentProperty( true )]
		public override short TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}
		[NotifyParentProperty( true )]
		public override bool UseSubmitBehavior
		{
			get
			{
				return base.UseSubmitBehavior;
			}
			set
			{
				base.UseSubmitBehavior = value;
			}
		}
		[NotifyParentProperty( true )]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}


		#endregion // New Properties with NotifyParentProperty( true )

		#endregion // Public Properties
	}
}
