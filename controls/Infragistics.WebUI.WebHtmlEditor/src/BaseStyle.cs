/*
 * Extends the ASP.NET Style with a reset and an emptiness test that cover the same properties:
 * colors, border style and width, CSS class, height, width, and the font's flags and name. Clear
 * writes a property only when it is set. IsEmpty returns false at the first property it finds set.
 * ToString relies on IsEmpty to show either nothing or a localized marker.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebHtmlEditor
{
	/// <summary>
	/// Base class for appearance styles.
	/// </summary>
	public class BaseStyle : System.Web.UI.WebControls.Style
	{
		/// <summary>
		/// Values are kept in the given StateBag, so they live in the owner's view state rather
		/// than in a private bag.
		/// </summary>
		internal BaseStyle(StateBag bag) : base(bag) {}

		internal BaseStyle( bool trackViewState )
		{
			// Tells the runtime not to run a finalizer for this instance.
			GC.SuppressFinalize(this);
	
			// Once tracking starts here, later property changes are recorded as changed view
			// state.
			if ( trackViewState )
				base.TrackViewState();
		}
		
		/// <summary>
		/// Clears all the values of the Style.
		/// </summary>
		public virtual void Clear()
		{
			// Each property is assigned only when it differs from its empty value, so an untouched
			// property is not written and not marked as changed.
			Color c = BackColor;
			if (!c.IsEmpty)
				BackColor = Color.Empty;

			c = BorderColor;
			if (!c.IsEmpty)
				BorderColor = Color.Empty;

			if (BorderStyle != BorderStyle.NotSet)
				BorderStyle = BorderStyle.NotSet;

			Unit u = BorderWidth;
			if (!u.IsEmpty)
				BorderWidth = Unit.Empty;

			if (CssClass.Length > 0)
				CssClass = "";

			c = ForeColor;
			if (!c.IsEmpty)
				ForeColor = Color.Empty;

			u = Height;
			if (!u.IsEmpty)
				Height = Unit.Empty;

			u = Width;
			if (!u.IsEmpty)
				Width = Unit.Empty;

			// Font size is neither reset here nor checked by IsEmpty, so a style holding only a
			// size counts as empty.
			FontInfo fi = Font;

			if (fi.Bold)
				fi.Bold = false;

			if (fi.Italic)
				fi.Italic = false;

			if (fi.Overline)
				fi.Overline = false;

			if (fi.Strikeout)
				fi.Strikeout = false;

			if (fi.Underline)
				fi.Underline = false;

			if (fi.Name.Length > 0)
				fi.Name = "";

		}

		/// <summary>
		/// Indicates whether this Style does not contain any settings.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsEmpty
		{
			get
			{
				Color c = BackColor;

				if (!c.IsEmpty)
					return false;

				c = BorderColor;

				if (!c.IsEmpty)
					return false;

				if (BorderStyle != BorderStyle.NotSet)
					return false;

				Unit u = BorderWidth;
				if (!u.IsEmpty)
					return false;

				if (CssClass.Length > 0)
					return false;

				c = ForeColor;
				if (!c.IsEmpty)
					return false;

				u = Height;
				if (!u.IsEmpty)
					return false;

				u = Width;
				if (!u.IsEmpty)
					return false;

				FontInfo fi = Font;

				if (fi.Bold)
					return false;

				if (fi.Italic)
					return false;

				if (fi.Overline)
					return false;

				if (fi.Strikeout)
					return false;

				if (fi.Underline)
					return false;

				// The font name is the last check, so a style with nothing set but an empty name
				// is empty.
				return fi.Name.Length <= 0;
			}
		}

		/// <summary>
		/// Returns a string representation of the Style.
		/// </summary>
		/// <returns>Empty string if style is empty else it returns 'Has Data'.</returns>
		public override string ToString()
		{
			// The marker text comes from the string resource "LD_HasData".
			return this.IsEmpty ? string.Empty : SR.GetString("LD_HasData");
		}
	}
}
