// The grid's image urls and its web agent: the agent registers grid styles as css classes and writes them
// (with any extra css blocks) into a style block when the grid renders.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Text;
	using System.Web.UI;
	using Infragistics.WebUI.Shared;

	/// <summary>Url of one of the grid's images.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridImage
	{
		/// <summary>
		/// The url is not held here: it lives in the StateBag of the ImageUrlsEx that made this
		/// object, under key, so a write through Url goes straight into that bag and is saved with
		/// its view state.
		/// </summary>
		private readonly StateBag bag;
		private readonly string key;
		internal GridImage(StateBag bag, string key) { this.bag = bag; this.key = key; }
		/// <summary>
		/// An unset key reads as the empty string, matching the DefaultValue, so callers never get
		/// null from Url.
		/// </summary>
		[DefaultValue("")]
		public string Url { get { object o = bag[key]; return o == null ? string.Empty : (string)o; } set { bag[key] = value; } }
		/// <summary>
		/// Returns the url so that the expandable property shows it as its text.
		/// </summary>
		public override string ToString() { return Url; }
	}

	/// <summary>Image urls of the grid, resolved against the image directory.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ImageUrlsEx : IStateManager
	{
		/// <summary>
		/// Used as the image directory only when neither ImageDirectory nor the grid's
		/// imageDirectory is set.
		/// </summary>
		internal const string DefaultDirectory = "/ig_common/images/";
		/// <summary>
		/// One bag shared by every GridImage this object hands out, plus the ImageDirectory entry;
		/// entries are saved and restored through the IStateManager members below.
		/// </summary>
		private StateBag bag = new StateBag(false);
		private bool tracking;
		/// <summary>
		/// May be null; LocalImgPath then skips the grid's directory and goes straight to
		/// DefaultDirectory.
		/// </summary>
		internal UltraWebGrid grid;

		/// <summary>
		/// Makes a new wrapper on every call, so two reads of the same property give different
		/// objects over the same bag key and the same url.
		/// </summary>
		private GridImage Img(string key) { return new GridImage(bag, key); }

		[DefaultValue(null)]
		public string ImageDirectory { get { return (string)bag["ImageDirectory"]; } set { bag["ImageDirectory"] = value; } }

		/// <summary>
		/// Each property reads its own bag key; two properties sharing a key would share one url.
		/// </summary>
		public GridImage BlankImage { get { return Img("BlankImage"); } }
		public GridImage CollapseImage { get { return Img("CollapseImage"); } }
		public GridImage CurrentEditRowImage { get { return Img("CurrentEditRowImage"); } }
		public GridImage CurrentRowImage { get { return Img("CurrentRowImage"); } }
		public GridImage ExpandImage { get { return Img("ExpandImage"); } }
		public GridImage FilterAppliedImage { get { return Img("FilterAppliedImage"); } }
		public GridImage FilterEqualsImage { get { return Img("FilterEqualsImage"); } }
		public GridImage FilterImage { get { return Img("FilterImage"); } }
		public GridImage FixedHeaderOffImage { get { return Img("FixedHeaderOffImage"); } }
		public GridImage FixedHeaderOnImage { get { return Img("FixedHeaderOnImage"); } }
		public GridImage GridCornerImage { get { return Img("GridCornerImage"); } }
		public GridImage GroupByImage { get { return Img("GroupByImage"); } }
		public GridImage GroupDownArrowImage { get { return Img("GroupDownArrowImage"); } }
		public GridImage GroupUpArrowImage { get { return Img("GroupUpArrowImage"); } }
		public GridImage NewRowImage { get { return Img("NewRowImage"); } }
		public GridImage RowLabelBlankImage { get { return Img("RowLabelBlankImage"); } }
		public GridImage SortAscendingImage { get { return Img("SortAscendingImage"); } }
		public GridImage SortDescendingImage { get { return Img("SortDescendingImage"); } }
		public GridImage UnGroupByImage { get { return Img("UnGroupByImage"); } }

		/// <summary>The url of an image: the one set (relative ones under the image directory), else the built-in file in the image directory.</summary>
		internal string LocalImgPath(string img, string defImg)
		{
			// Directory order: ImageDirectory, then the grid's imageDirectory, then
			// DefaultDirectory. Example: with neither set, img "" and defImg "x.gif" give
			// "/ig_common/images/x.gif".
			string dir = this.ImageDirectory;
			if (string.IsNullOrEmpty(dir))
				dir = grid != null && !string.IsNullOrEmpty(grid.imageDirectory) ? grid.imageDirectory : DefaultDirectory;
			// Makes sure exactly one slash is added, so "imgs" and "x.gif" give "imgs/x.gif".
			if (!dir.EndsWith("/")) dir += "/";
			if (string.IsNullOrEmpty(img))
				return dir + defImg;
			if (img.StartsWith("/") || img.StartsWith("~") || img.IndexOf("://", StringComparison.Ordinal) > 0)
				return img;
			return dir + img;
		}

		/// <summary>
		/// True once any url or the directory has been stored in the bag.
		/// </summary>
		internal bool ShouldSerialize() { return bag.Count > 0; }
		public void Reset() { bag.Clear(); }
		public override string ToString() { return string.Empty; }

		bool IStateManager.IsTrackingViewState { get { return tracking; } }
		/// <summary>
		/// The bag must track as well, since it saves only entries changed while it is tracking.
		/// </summary>
		void IStateManager.TrackViewState() { tracking = true; ((IStateManager)bag).TrackViewState(); }
		object IStateManager.SaveViewState() { return ((IStateManager)bag).SaveViewState(); }
		/// <summary>
		/// A null state leaves the current entries as they are.
		/// </summary>
		void IStateManager.LoadViewState(object state) { if (state != null) ((IStateManager)bag).LoadViewState(state); }
	}

	/// <summary>Registers the grid's styles as css classes and writes the style block.</summary>
	public class GridWebAgent
	{
		private readonly UltraWebGrid grid;
		/// <summary>
		/// styles and selectors are parallel lists: selectors[i] holds the selector format for
		/// styles[i], or null for a plain ".class" selector, so every add to one list must add to
		/// the other.
		/// </summary>
		private readonly ArrayList styles = new ArrayList();
		private readonly ArrayList selectors = new ArrayList();
		/// <summary>
		/// Css blocks written after all registered styles, in the order they were added.
		/// </summary>
		private readonly ArrayList extraCss = new ArrayList();
		/// <summary>
		/// Numbers the class names of this agent; Clear does not reset it, so names given after a
		/// Clear do not repeat earlier ones.
		/// </summary>
		private int counter;

		public GridWebAgent(UltraWebGrid grid) { this.grid = grid; }

		public bool IsDesignMode { get { return grid.IsDesign; } }

		/// <summary>
		/// App styling is on only when EnableAppStyling is exactly True and a style set name is
		/// given; any other EnableAppStyling value turns it off.
		/// </summary>
		public bool EnableAppStylingResolved { get { return grid.EnableAppStyling == DefaultableBoolean.True && this.StyleSetNameResolved.Length > 0; } }

		public string StyleSetNameResolved { get { return grid.StyleSetName ?? string.Empty; } }

		public string StyleSetPathResolved { get { return grid.StyleSetPath ?? string.Empty; } }

		/// <summary>Css class name of the app-styling role (empty when app styling is off).</summary>
		public string GetStyleClassString(int role)
		{
			// A role defined in GridStyleRole is written as its name, otherwise as its number.
			// Example: role 5 is Header, so with style set "Blue" the result is
			// "igtbl_BlueHeader"; role 999 gives "igtbl_Blue999".
			return GetStyleClassString(Enum.IsDefined(typeof(GridStyleRole), role) ? ((GridStyleRole)role).ToString() : role.ToString(), null);
		}

		public string GetStyleClassString(string roleName, string baseName)
		{
			if (!EnableAppStylingResolved) return string.Empty;
			return "igtbl_" + StyleSetNameResolved + roleName;
		}

		public void RegisterStyle(GridItemStyle style)
		{
			// A style that is already registered keeps its first class name and selector slot.
			if (style == null || styles.Contains(style)) return;
			// The '$' characters of the client id become '_' because '$' cannot appear unescaped
			// in a css class name. Example: client id "ctl00$G1" with counter 3 gives
			// "ctl00_G1_s3", and a null client id gives "grid_s3".
			style.RegisteredClass = (grid.ClientID ?? "grid").Replace('$', '_') + "_s" + (counter++).ToString();
			styles.Add(style);
			selectors.Add(null);
		}

		public void RegisterStyle(GridItemStyle style, GridStyleRole role)
		{
			if (style == null) return;
			// Role is set before registering, so a style that is already registered still gets its
			// new role.
			style.Role = role;
			RegisterStyle(style);
		}

		public void InitializeStyleRole(GridItemStyle style, int role)
		{
			// Empty styles are not registered and get no class.
			if (style != null && !style.IsEmpty())
				RegisterStyle(style);
		}

		/// <summary>Registers a style under a selector pattern ({0} stands for its class name).</summary>
		public void InitializeStyle(GridItemStyle style, string name, string baseName, string selectorFormat, int priority)
		{
			if (style == null) return;
			RegisterStyle(style);
			// selectorFormat is passed to string.Format with the class name as {0} and gets no dot
			// of its own, so it must supply one: ".{0} td" with class "g_s2" gives ".g_s2 td".
			// Calling this again for the same style replaces its selector.
			selectors[styles.IndexOf(style)] = selectorFormat;
		}

		public string GetClassName(GridItemStyle style) { return GetClassName(style, true); }

		public string GetClassName(GridItemStyle style, bool withParents)
		{
			// An empty style gets an empty name and is not registered; any other style is
			// registered on first use, so its class reaches the style block if RenderStyleBlock
			// runs afterwards.
			if (style == null || style.IsEmpty()) return string.Empty;
			RegisterStyle(style);
			return style.RegisteredClass;
		}

		public void AddExtraCssBlock(string css) { if (!string.IsNullOrEmpty(css)) extraCss.Add(css); }

		public string ResolveImageUrl(string url)
		{
			// Null or empty urls, and any url while the grid has no Page, are returned unchanged.
			if (string.IsNullOrEmpty(url) || grid.Page == null) return url;
			return grid.ResolveUrl(url);
		}

		/// <summary>Writes the registered styles and extra css as one style block.</summary>
		internal void RenderStyleBlock(HtmlTextWriter writer)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < styles.Count; i++)
			{
				GridItemStyle s = (GridItemStyle)styles[i];
				string css = s.ToCss();
				// A style whose ToCss is empty writes no rule at all, not even an empty one.
				if (css.Length == 0) continue;
				string sel = selectors[i] as string;
				// With no selector the rule is ".ctl00_G1_s3{...}"; with the selector ".{0} td" it
				// is ".ctl00_G1_s3 td{...}".
				sb.Append(string.IsNullOrEmpty(sel) ? "." + s.RegisteredClass : string.Format(sel, s.RegisteredClass));
				sb.Append("{").Append(css).Append("}\r\n");
			}
			foreach (string css in extraCss)
				sb.Append(css).Append("\r\n");
			// Nothing is written when there are no rules and no extra css, so no empty style
			// element appears.
			if (sb.Length == 0) return;
			writer.Write("<style type=\"text/css\">\r\n");
			writer.Write(sb.ToString());
			writer.Write("</style>\r\n");
		}

		/// <summary>
		/// Empties the parallel lists together so their indexes stay matched; the styles keep their
		/// RegisteredClass, but registering them again gives them new names.
		/// </summary>
		internal void Clear() { styles.Clear(); selectors.Clear(); extraCss.Clear(); }
	}
}
