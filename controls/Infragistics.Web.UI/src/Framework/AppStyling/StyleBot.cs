// Missing app-styling types written from their callers: a control's style roles and the CSS class names built from them.
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.Framework.AppStyling
{
	public enum AppStyleRole
	{
		Control, HeaderArea, BodyContent, HeaderButton, HeaderButtonArea, HeaderImage, HeaderCaption, ModalBackground,
		ResizingHandle, HeaderCornerLeft, HeaderContent, HeaderCornerRight, BodyEdgeLeft, BodyEdgeRight, BodyCornerBottomLeft,
		BodyContentArea, BodyCornerBottomRight, BodyEdgeBottom, BodyCornerTopLeft, BodyEdgeTop, BodyCornerTopRight
	}

	public enum RoleTransitionType { None = 0, Hover = 1, Active = 2, Disabled = 3 }

	/// <summary>Constants used in role selectors.</summary>
	public static class StyleInfoCatalog
	{
		public const string SelectorStyleSetNamePlaceHolder = "";
	}

	/// <summary>One style role of a control: its name and how it is applied.</summary>
	public class RoleInfo
	{
		public enum SpeciesType { None = 0, GridControl, GridHeaderArea, GridFooterArea, GridItem, GridAlternateItem }
		public enum SpecialStyleType { None = 0 }
		public enum Priority { Appearance = 0, Behavior = 1, State = 2 }

		public RoleInfo(string name) : this(name, 0, null, 0) { }

		public RoleInfo(string name, int priority) : this(name, 0, null, 0) { PriorityValue = priority; }

		public RoleInfo(string name, object type, string selector, object transition)
		{
			RoleName = name;
			Type = type;
			Selector = selector;
			Transition = transition;
			Index = -1;
		}

		public RoleInfo(AppStyleRole role, int priority) : this(role.ToString(), 0, null, 0)
		{
			PriorityValue = priority;
		}

		public string RoleName { get; set; }
		public string Name { get { return RoleName; } }
		public object Type { get; private set; }
		public string Selector { get; set; }
		public object Transition { get; private set; }
		public int PriorityValue { get; private set; }

		/// <summary>Position of the role in its control's role table.</summary>
		public int Index { get; set; }

		public RoleInfo Clone() { return (RoleInfo)MemberwiseClone(); }
	}

	/// <summary>Style information of a control.</summary>
	public class StyleInfo
	{
	}

	/// <summary>Style description of a control: name, style sheet, class prefix and roles.</summary>
	public class AppStyleInfo : StyleInfo
	{
		public AppStyleInfo(string controlName, string cssFileName, string cssPrefix, RoleInfo[] roles)
		{
			ControlName = controlName;
			CssFileName = cssFileName;
			CssPrefix = cssPrefix ?? string.Empty;
			Roles = roles ?? new RoleInfo[0];
		}

		public string ControlName { get; private set; }
		public string CssFileName { get; private set; }
		public string CssPrefix { get; private set; }
		public RoleInfo[] Roles { get; private set; }
	}

	/// <summary>Per-request app styling settings and the page's CSS registry.</summary>
	public class AppStylingManager
	{
		private readonly CssRegistry _registry = new CssRegistry();
		private readonly AppStylingSettings _settings = new AppStylingSettings();

		public CssRegistry CssRegistry { get { return _registry; } }
		public AppStylingSettings Settings { get { return _settings; } }
	}

	public class AppStylingSettings
	{
		public bool EnableAppStyling { get; set; }
		public string StyleSetName { get; set; }
		public string StyleSetPath { get; set; }
	}

	/// <summary>Builds the CSS class names of a control's roles.</summary>
	public class StyleBot
	{
		/// <summary>Named styles of the captcha (class = prefix + name).</summary>
		public enum StyleName
		{
			CaptchaButtonWrapper, CaptchaContainer, CaptchaEditor, CaptchaImage, CaptchaLabel, CaptchaMessage, CaptchaQuestionContainer,
			CaptchaSubmitButton, CaptchaValidationMessage
		}

		/// <summary>The captcha's named styles, read as StyleBot.Style.X.</summary>
		public sealed class StyleNames
		{
			public StyleName CaptchaButtonWrapper { get { return StyleName.CaptchaButtonWrapper; } }
			public StyleName CaptchaContainer { get { return StyleName.CaptchaContainer; } }
			public StyleName CaptchaEditor { get { return StyleName.CaptchaEditor; } }
			public StyleName CaptchaImage { get { return StyleName.CaptchaImage; } }
			public StyleName CaptchaLabel { get { return StyleName.CaptchaLabel; } }
			public StyleName CaptchaMessage { get { return StyleName.CaptchaMessage; } }
			public StyleName CaptchaQuestionContainer { get { return StyleName.CaptchaQuestionContainer; } }
			public StyleName CaptchaSubmitButton { get { return StyleName.CaptchaSubmitButton; } }
			public StyleName CaptchaValidationMessage { get { return StyleName.CaptchaValidationMessage; } }
		}

		private static readonly StyleNames _styleNames = new StyleNames();
		public StyleNames Style { get { return _styleNames; } }

		private readonly RunBot _runBot;
		private readonly AppStyleInfo _styleInfo;

		public StyleBot(RunBot runBot, AppStyleInfo styleInfo)
		{
			_runBot = runBot;
			_styleInfo = styleInfo ?? new AppStyleInfo(string.Empty, string.Empty, string.Empty, null);
		}

		public StyleInfo StyleInfo { get { return _styleInfo; } }
		public AppStylingManager AppStylingManager { get { return AppSettings.AppStylingManager; } }
		public bool IsDesignMode { get { return _runBot != null && _runBot.DesignMode; } }
		public bool EnableAppStylingResolved { get { return false; } }
		public bool CompatibilityMode { get { return false; } }

		/// <summary>Folder of the style set images: the style set path plus the style set name.</summary>
		public string ImageDirectoryResolved()
		{
			{
				string path = _runBot == null ? string.Empty : _runBot.StyleSetPath;
				if (string.IsNullOrEmpty(path))
					path = "~/ig_res/";
				string name = _runBot == null ? string.Empty : _runBot.StyleSetName;
				if (!path.EndsWith("/"))
					path += "/";
				if (!string.IsNullOrEmpty(name))
					path += name + "/images/";
				return ResolveUrl(path);
			}
		}

		private string ResolveUrl(string url)
		{
			Control c = _runBot == null ? null : _runBot.Control;
			if (c != null && url.StartsWith("~"))
				return c.ResolveClientUrl(url);
			return url;
		}

		/// <summary>Resolves an image url; a bare file name is taken from the style set image folder when asked.</summary>
		public string ResolveImageUrl(string url, bool useImageDirectory)
		{
			if (string.IsNullOrEmpty(url))
				return string.Empty;
			if (useImageDirectory && url.IndexOf('/') < 0 && url.IndexOf('\\') < 0 && !url.StartsWith("~"))
				return ImageDirectoryResolved() + url;
			return ResolveUrl(url);
		}

		public string ResolveImageUrl(string url)
		{
			return ResolveImageUrl(url, true);
		}

		private string RoleClass(string roleName)
		{
			return string.IsNullOrEmpty(roleName) ? string.Empty : _styleInfo.CssPrefix + roleName;
		}

		private string RoleName(int roleIndex)
		{
			RoleInfo[] roles = _styleInfo.Roles;
			return roleIndex >= 0 && roleIndex < roles.Length ? roles[roleIndex].Name : null;
		}

		private static string Join(string a, string b)
		{
			if (string.IsNullOrEmpty(a)) return b ?? string.Empty;
			if (string.IsNullOrEmpty(b)) return a;
			return a + " " + b;
		}

		/// <summary>CSS class of a role, followed by the class the user set.</summary>
		public string GetStyleClassString(int roleIndex) { return RoleClass(RoleName(roleIndex)); }
		public string GetStyleClassString(int roleIndex, string cssClass) { return Join(GetStyleClassString(roleIndex), cssClass); }
		public string GetStyleClassString(int roleIndex, string cssClass, string cssClass2) { return Join(GetStyleClassString(roleIndex, cssClass), cssClass2); }
		public string GetStyleClassString(string roleName) { return RoleClass(roleName); }
		public string GetStyleClassString(string roleName, string cssClass) { return Join(RoleClass(roleName), cssClass); }
		/// <summary>Named roles: the class is the prefix followed by the role's name.</summary>
		public string GetStyleClassString(Enum role) { return RoleClass(role.ToString()); }
		public string GetStyleClassString(Enum role, string cssClass) { return Join(RoleClass(role.ToString()), cssClass); }

		/// <summary>The user's class when set, else the role class.</summary>
		public string GetCssClassAttribute(string cssClass, int roleIndex)
		{
			return string.IsNullOrEmpty(cssClass) ? GetStyleClassString(roleIndex) : Join(GetStyleClassString(roleIndex), cssClass);
		}

		public void HandleOnInit(Control control) { }

		public void HandlePreRender() { }
	}
}
