// Small types the WebCombo code names: its enums, interfaces, event delegate, client information, the
// style class its renderers take, its resource accessor and the namespace it imports for its helpers.
namespace Infragistics.WebUI.WebCombo
{
	using System;
	using System.Globalization;
	using System.Resources;
	using System.Web;
	using System.Web.UI;

	public enum TypeAhead { NotSet, None, Suggest, Extended }

	public enum ExpandEffectType { NotSet, Fade, Slide, Pixelate, Random }

	public enum ComboLoadOnDemandType { Synchronous, Accumulative }

	public enum ComboStyleRole { ComboStyle, SelStyle }

	public enum PresetType { All, Appearance, Behavior }

	public delegate void SelectedRowChangedEventHandler(object sender, SelectedRowChangedEventArgs e);

	public delegate void InitializeDataSourceEventHandler(object sender, WebComboEventArgs e);

	/// <summary>A control that can serve as the editor of a grid column's cells.</summary>
	public interface IProvidesEmbeddableEditor
	{
		string EditorID { get; }
		string EditorClientID { get; }
		bool CanEditType(Type type);
		bool CanRenderType(Type type);
		string RenderValue(object value);
	}

	/// <summary>A control with a drop-down part.</summary>
	public interface ICanDropDown
	{
		bool DropDownVisible { get; set; }
	}

	/// <summary>A control that tracks whether it must bind to its data source again.</summary>
	public interface IDataBindable
	{
		bool RequiresDataBinding { get; set; }
	}

	/// <summary>The requesting browser, read from the request once.</summary>
	internal class ClientMachine
	{
		internal bool IsReady;
		internal string Browser = string.Empty;
		internal int MajorVersion;
		internal bool IsIE;

		internal void FillValues(Control control)
		{
			HttpContext ctx = HttpContext.Current;
			if (ctx == null)
				return;
			HttpBrowserCapabilities caps = ctx.Request.Browser;
			this.Browser = caps == null ? string.Empty : caps.Browser ?? string.Empty;
			this.MajorVersion = caps == null ? 0 : caps.MajorVersion;
			this.IsIE = this.Browser == "IE" || this.Browser == "InternetExplorer";
			this.IsReady = true;
		}
	}

	/// <summary>The shared control style as the combo's code names it (Style).</summary>
	public class Style : Infragistics.WebUI.Shared.Style
	{
		public Style() { }
		public Style(bool trackViewState) : base(trackViewState) { }
	}

	internal sealed class SR
	{
		private static readonly ResourceManager resources = new ResourceManager("Infragistics.WebUI.WebCombo.Strings", typeof(SR).Assembly);

		public static string GetString(string name)
		{
			return resources.GetString(name, null);
		}

		public static string GetString(string name, params object[] args)
		{
			string s = resources.GetString(name, null);
			return s != null && args != null && args.Length > 0 ? string.Format(CultureInfo.CurrentCulture, s, args) : s;
		}
	}
}

namespace Infragistics.WebUI.WebCombo.Util
{
	/// <summary>Marks the namespace of the combo's helpers, which the combo's code imports.</summary>
	internal static class NamespaceMarker { }
}

namespace Infragistics.WebUI.UltraWebCombo
{
	/// <summary>Marks the namespace of the combo under its earlier name, which pages import.</summary>
	internal static class NamespaceMarker { }
}
