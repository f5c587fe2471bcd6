using System;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Drawing;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// A TextBox whose appearance overrides exist only to carry designer attributes; every accessor
    /// passes straight through to the base TextBox, so values are stored exactly as TextBox stores
    /// them.
    /// </summary>
    [ToolboxItem(false)]
    public class TextBoxEditor : TextBox
	{
		#region Properties

		#region Overrides
		/// <summary>
		/// Gets or sets the background color of the editor.
		/// </summary>
		/// <value>The background color.</value>
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty( true )]
		public override Color BackColor
		{
			get
			{
				// NotifyParentProperty lets a change here mark the owning property as changed in
				// the designer.
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}


		/// <summary>
		/// Gets or sets the foreground color of the editor.
		/// </summary>
		/// <value>The foreground color.</value>
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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

		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		/// <value>The color of the border.</value>
		[NotifyParentProperty( true )]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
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

		/// <summary>
		/// Gets or sets the border width of the editor.
		/// </summary>
		/// <value>The width of the border.</value>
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

		/// <summary>
		/// Gets or sets the border style of the editor.
		/// </summary>
		/// <value>The style of the border.</value>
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
		#endregion //Overrides

		
		#endregion //Propeties
	}
}
