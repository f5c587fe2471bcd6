// The grid's style object: the shared control style plus the grid it belongs to and the role/priority/key by
// which app styling registers it as a css class; merging of selected css properties and backup/rollback.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>The shared control style as the grid's code names it (Style).</summary>
	public class Style : Infragistics.WebUI.Shared.Style
	{
		public Style() { }
		public Style(bool trackViewState) : base(trackViewState) { }
	}

	/// <summary>
	/// Style that remembers the grid it belongs to, plus the role, priority and key that the
	/// layout's PreRegisterStyle assigns when it queues the style for app styling; it can also keep
	/// a snapshot for rollback.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridItemStyle : Style
	{
		private UltraWebGrid grid;
		/// <summary>
		/// Snapshot taken by CreateBackup; null means there is nothing to roll back.
		/// </summary>
		private GridItemStyle backup;
		/// <summary>
		/// PreRegisterStyle sets these three fields, and the layout keeps its pending list sorted
		/// by Priority.
		/// </summary>
		internal GridStyleRole Role;
		internal int Priority;
		internal string Key;
		internal string RegisteredClass;

		public GridItemStyle() { }
		public GridItemStyle(bool trackViewState) : base(trackViewState) { }
		public GridItemStyle(UltraWebGrid grid) { this.grid = grid; }
		public GridItemStyle(bool trackViewState, UltraWebGrid grid) : base(trackViewState) { this.grid = grid; }

		[Browsable(false)]
		public UltraWebGrid Grid { get { return this.grid; } set { this.grid = value; } }

		[Browsable(false)]
		public bool HasBorderDetails { get { return !this.BorderDetails.IsEmpty; } }

		/// <summary>
		/// Exposes the base IsEmpty property as a method; custom rules count as content here.
		/// </summary>
		public new bool IsEmpty() { return base.IsEmpty; }

		/// <summary>True when nothing is set; with ignoreCustomRules the custom css rules do not count.</summary>
		public bool IsEmpty(bool ignoreCustomRules)
		{
			// When custom rules are not ignored, or there are none, the base answer is already
			// right. Otherwise the rules are removed briefly and then restored, so a style holding
			// only "overflow:hidden;" reads as empty.
			if (!ignoreCustomRules || this.CustomRules.Length == 0)
				return base.IsEmpty;
			string rules = this.CustomRules;
			this.CustomRules = string.Empty;
			bool empty = base.IsEmpty;
			this.CustomRules = rules;
			return empty;
		}

		/// <summary>Merges only the css properties named in the semicolon-separated list (those not set here).</summary>
		public void MergeWith(System.Web.UI.WebControls.Style s, string cssProperties)
		{
			// A null source, the style itself or an empty list changes nothing.
			if (s == null || s == this || string.IsNullOrEmpty(cssProperties)) return;
			// g is null for a plain WebControls style, so properties only the shared style has are
			// skipped.
			Infragistics.WebUI.Shared.Style g = s as Infragistics.WebUI.Shared.Style;
			foreach (string raw in cssProperties.Split(';'))
			{
				// Names are trimmed and lowercased, so " Height" matches. A trailing ";" gives an
				// empty entry that matches no case.
				string p = raw.Trim().ToLowerInvariant();
				switch (p)
				{
					case "background": if (this.BackColor.IsEmpty) this.BackColor = s.BackColor; if (g != null && this.BackgroundImage.Length == 0) this.BackgroundImage = g.BackgroundImage; break;
					case "background-image": if (g != null && this.BackgroundImage.Length == 0) this.BackgroundImage = g.BackgroundImage; break;
					// The font is copied only when neither its name nor its size is set here.
					case "font": if (this.Font.Name.Length == 0 && this.Font.Size.IsEmpty) this.Font.CopyFrom(s.Font); break;
					case "color": if (this.ForeColor.IsEmpty) this.ForeColor = s.ForeColor; break;
					case "cursor": if (g != null && this.Cursor == Infragistics.WebUI.Shared.Cursors.NotSet) this.Cursor = g.Cursor; break;
					case "height": if (this.Height.IsEmpty) this.Height = s.Height; break;
					case "width": if (this.Width.IsEmpty) this.Width = s.Width; break;
					case "border-color": if (this.BorderColor.IsEmpty) this.BorderColor = s.BorderColor; break;
					case "border-style": if (this.BorderStyle == BorderStyle.NotSet) this.BorderStyle = s.BorderStyle; break;
					case "border-width": if (this.BorderWidth.IsEmpty) this.BorderWidth = s.BorderWidth; break;
					case "padding": if (g != null && this.Padding.IsEmpty) this.Padding.CopyFrom(g.Padding); break;
					case "text-align": if (g != null && this.HorizontalAlign == HorizontalAlign.NotSet) this.HorizontalAlign = g.HorizontalAlign; break;
					case "vertical-align": if (g != null && this.VerticalAlign == VerticalAlign.NotSet) this.VerticalAlign = g.VerticalAlign; break;
					// Wrap is copied only while it is still true, so true is treated as unset.
					case "white-space": if (g != null && this.Wrap) this.Wrap = g.Wrap; break;
					default:
						// Any other "border-" name, such as "border-left-color", copies all border
						// details when none are set. Other names, like "text-overflow", are
						// ignored.
						if (g != null && p.StartsWith("border-") && this.BorderDetails.IsEmpty) this.BorderDetails.CopyFrom(g.BorderDetails);
						break;
				}
			}
		}

		/// <summary>The css text of this style (properties and custom rules).</summary>
		public string ToCss() { return this.ToCssString(); }

		/// <summary>
		/// Custom rules count as changes.
		/// </summary>
		[Browsable(false)]
		public bool HasChanges { get { return !base.IsEmpty; } }

		public void CreateBackup()
		{
			// The snapshot has no grid and no view state tracking.
			this.backup = new GridItemStyle();
			this.backup.CopyFrom(this);
		}

		/// <summary>
		/// Keeps the current values and drops the snapshot.
		/// </summary>
		public void Commit() { this.backup = null; }

		public void Rollback()
		{
			if (this.backup == null) return;
			GridItemStyle b = this.backup;
			// Reset comes first so values set after the backup are cleared rather than kept.
			this.Reset();
			this.CopyFrom(b);
			this.backup = null;
		}

		public override string ToString() { return string.Empty; }
	}
}
