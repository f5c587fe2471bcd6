/*
 * Base pane that renders as a div and stores its scroll position, overflow mode and
 * relative-layout flag as properties. When rendered, it adds display:none if not visible, an
 * overflow style unless Visible is chosen, and position:relative when enabled, all before the base
 * attributes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Security.Permissions;

using Infragistics.Web;
using Infragistics.Web.UI;
using Infragistics.JavaScript;
using Infragistics.JavaScript.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	[ToolboxItem(false), PersistenceMode(PersistenceMode.InnerProperty),PersistChildren(false)]
	public class LayoutPane : Infragistics.Web.UI.Framework.CollectionControlObject
	{
		/// <summary>
		/// String key for the relative-layout flag; ScrollLeft, ScrollTop and ScrollBars use
		/// numeric slots 1 to 3.
		/// </summary>
		private const string EnableRelativeLayoutID = "RL";

		#region public virtual properties
		
        [LocalizedCategory("LC_Behavior"),LocalizedDescription("LD_LayoutPane_P_ScrollLeft")]
        [DefaultValue(0),NotifyParentProperty(true)]
		public int ScrollLeft
		{
			get { return GetValue(1, 0); }
			set { SetValue(1, value); }
		}

        [LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_LayoutPane_P_ScrollTop")]
        [DefaultValue(0), NotifyParentProperty(true)]
		public int ScrollTop
		{
			get { return GetValue(2, 0); }
			set { SetValue(2, value); }
		}

        [LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_LayoutPane_P_ScrollBars")]
        [DefaultValue(ContentOverflow.Auto), NotifyParentProperty(true)]
		public ContentOverflow ScrollBars
		{
			get { return (ContentOverflow)GetValue(3, ContentOverflow.Auto); }
			set { SetValue(3, value); }
		}
		
        [LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_LayoutPane_P_EnableRelativeLayout")]
        [DefaultValue(false), NotifyParentProperty(true)]
		public bool EnableRelativeLayout
		{
			get { return GetValue(EnableRelativeLayoutID, false); }
			set { SetValue(EnableRelativeLayoutID, value); }
		}
		#endregion

		#region protected virtual properties

		/// <summary>
		/// Count of numeric slots; ContentPane raises it to 5 to add its own slot.
		/// </summary>
		protected override int PropCount
		{
			get { return 4; }
		}
		#endregion 

		#region overrides

		#region public

		#region hidden

		#region not implemented

		[NotifyParentProperty(true)]
		public override bool Visible { get => base.Visible; set => base.Visible = value; }

		[NotifyParentProperty(true)]
		public override string ToolTip { get => base.ToolTip; set => base.ToolTip = value; }

		[NotifyParentProperty(true)]
		public override string CssClass { get => base.CssClass; set => base.CssClass = value; }
		
		[NotifyParentProperty(true), Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color BackColor { get => base.BackColor; set => base.BackColor = value; }

		[NotifyParentProperty(true), Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color ForeColor { get => base.ForeColor; set => base.ForeColor = value; }
		
		[NotifyParentProperty(true), Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color BorderColor { get => base.BorderColor; set => base.BorderColor = value; }

		[NotifyParentProperty(true)]
		public override BorderStyle BorderStyle { get => base.BorderStyle; set => base.BorderStyle = value; }

		[NotifyParentProperty(true)]
		public override Unit BorderWidth { get => base.BorderWidth; set => base.BorderWidth = value; }
		
		[NotifyParentProperty(true)]
		public override Unit Width { get => base.Width; set => base.Width = value; }

		[NotifyParentProperty(true)]
		public override Unit Height { get => base.Height; set => base.Height = value; }
		
		#endregion
		#endregion
		#endregion

		#region protected
		
		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Hidden panes are still rendered, styled with display:none.
			if (!Visible) {
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			}

			// In the designer overflow is forced to Hidden. The enum name is written as the CSS
			// value, so Auto gives 'overflow:Auto', and Visible writes nothing.
			ContentOverflow overflow = DesignMode ? ContentOverflow.Hidden : ScrollBars;

			if (overflow != ContentOverflow.Visible)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, overflow.ToString());
			}

			if (EnableRelativeLayout)
			{
				// Relative positioning makes the pane the containing block for absolutely
				// positioned children.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			}

			// Base attributes are added after these styles.
			base.AddAttributesToRender(writer);
		}

		#endregion
		#endregion
	}
}
