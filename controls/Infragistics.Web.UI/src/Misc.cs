// Missing framework helpers written from their callers: image buttons, check box image, AJAX indicator, persistence
// markers, and namespaces that the library's files import.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI
{
	public enum BindingType { OneWay = 0, TwoWay = 1 }
}

namespace Infragistics.Web.UI.Framework
{

	/// <summary>Expandable type converter used on nested settings objects.</summary>
	public class ExpandableConverter : ExpandableObjectConverter
	{
	}

	/// <summary>Settings of the indicator shown while an AJAX request runs.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AjaxIndicator : ObjectBase
	{
		public AjaxIndicator() : base(false) { }

		[DefaultValue(DefaultableBoolean.NotSet)]
		[NotifyParentProperty(true)]
		public DefaultableBoolean Enabled
		{
			get { return GetValue<DefaultableBoolean>("Enabled", DefaultableBoolean.NotSet); }
			set { SetValue("Enabled", value); }
		}

		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ImageUrl
		{
			get { return GetValue<string>("ImageUrl", string.Empty); }
			set { SetValue("ImageUrl", value); }
		}

		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Text
		{
			get { return GetValue<string>("Text", string.Empty); }
			set { SetValue("Text", value); }
		}
	}

	/// <summary>
	/// An image button of a control (drop-down button, dialog buttons ...): image urls for the normal, hover and pressed
	/// states, alternate text and visibility.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ImageButton : ObjectBase
	{
		protected const string DEFAULTALTTEXT = "[Default]";
		private const string ImageUrlID = "i", HoverImageUrlID = "h", PressedImageUrlID = "p", AltTextID = "a", VisibleID = "vis";
		private readonly RunBot _runBot;
		private readonly string _name;
		private readonly string _defaultAltText;
		private string _defaultImage, _defaultHover, _defaultPressed;

		public ImageButton(bool trackViewState) : base(trackViewState) { }

		public ImageButton(RunBot runBot, string name, string defaultAltText) : base(false)
		{
			_runBot = runBot;
			_name = name;
			_defaultAltText = defaultAltText;
		}

		protected RunBot RunBot { get { return _runBot; } }
		public string Name { get { return _name; } }

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string ImageUrl
		{
			get { return GetValue<string>(ImageUrlID, string.Empty); }
			set { SetValue(ImageUrlID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string HoverImageUrl
		{
			get { return GetValue<string>(HoverImageUrlID, string.Empty); }
			set { SetValue(HoverImageUrlID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string PressedImageUrl
		{
			get { return GetValue<string>(PressedImageUrlID, string.Empty); }
			set { SetValue(PressedImageUrlID, value); }
		}

		[DefaultValue(DEFAULTALTTEXT), NotifyParentProperty(true)]
		public virtual string ImageAltText
		{
			get { return GetValue<string>(AltTextID, DEFAULTALTTEXT); }
			set { SetValue(AltTextID, value); }
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string ToolTip
		{
			get { return GetValue<string>("tt", string.Empty); }
			set { SetValue("tt", value); }
		}

		public virtual string AltText
		{
			get { return ImageAltText; }
			set { ImageAltText = value; }
		}

		[NotifyParentProperty(true)]
		public virtual bool Visible
		{
			get { return GetValue<bool>(VisibleID, ResolveVisibleDefault()); }
			set { SetValue(VisibleID, value); }
		}

		protected virtual bool ResolveVisibleDefault() { return true; }

		/// <summary>Image file names used when no url is set.</summary>
		public void SetupDefaultImages(string image, string hover, string pressed)
		{
			_defaultImage = image;
			_defaultHover = hover;
			_defaultPressed = pressed;
		}

		protected string ResolveImageUrl(string url, string defaultName)
		{
			if (string.IsNullOrEmpty(url))
				url = defaultName;
			if (string.IsNullOrEmpty(url))
				return string.Empty;
			return _runBot != null ? _runBot.StyleBot.ResolveImageUrl(url, true) : url;
		}

		protected virtual string GetRenderImageUrl() { return ResolveImageUrl(ImageUrl, _defaultImage); }
		public string GetRenderHoverImageUrl() { return ResolveImageUrl(HoverImageUrl, _defaultHover); }
		public string GetRenderPressedImageUrl() { return ResolveImageUrl(PressedImageUrl, _defaultPressed); }

		protected virtual string GetRenderAltText()
		{
			string alt = ImageAltText;
			return alt == DEFAULTALTTEXT ? (_defaultAltText ?? string.Empty) : alt;
		}

		protected virtual string GetCurrentState() { return "0"; }

		protected virtual void SaveClientOnlyProperties()
		{
			WriteClientOnlyProperty("i", GetRenderImageUrl());
			WriteClientOnlyProperty("h", GetRenderHoverImageUrl());
			WriteClientOnlyProperty("p", GetRenderPressedImageUrl());
			WriteClientOnlyProperty("s", GetCurrentState());
		}

		protected override void SaveClientProperties()
		{
			SaveClientOnlyProperties();
			base.SaveClientProperties();
		}

		/// <summary>Writes the button as an img element.</summary>
		public virtual void Render(HtmlTextWriter writer)
		{
			if (!Visible)
				return;
			string url = GetRenderImageUrl();
			if (url.Length == 0)
				return;
			writer.AddAttribute(HtmlTextWriterAttribute.Src, url);
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, GetRenderAltText());
			if (!string.IsNullOrEmpty(_name))
				writer.AddAttribute("mkr", _name);
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}

		public override bool IsEmpty
		{
			get { return base.IsEmpty; }
		}
	}

	/// <summary>An image button with a disabled image as well.</summary>
	public class DisabledImageButton : ImageButton
	{
		private const string DisabledImageUrlID = "d";

		public DisabledImageButton(bool trackViewState) : base(trackViewState) { }
		public DisabledImageButton(RunBot runBot, string name, string defaultAltText) : base(runBot, name, defaultAltText) { }

		private string _defaultDisabled;

		/// <summary>Image file names used when no url is set, with the disabled image.</summary>
		public void SetupDefaultImages(string image, string hover, string pressed, string disabled)
		{
			SetupDefaultImages(image, hover, pressed);
			_defaultDisabled = disabled;
		}

		[DefaultValue(""), NotifyParentProperty(true)]
		public virtual string DisabledImageUrl
		{
			get { return GetValue<string>(DisabledImageUrlID, string.Empty); }
			set { SetValue(DisabledImageUrlID, value); }
		}

		protected override void SaveClientOnlyProperties()
		{
			base.SaveClientOnlyProperties();
			WriteClientOnlyProperty("d", ResolveImageUrl(DisabledImageUrl, _defaultDisabled));
		}
	}

	/// <summary>A check box drawn by the control (tree nodes): renders a real check box input.</summary>
	public class ImageCheckBox : ImageButton
	{
		private readonly object _owner;

		public ImageCheckBox(object owner, RunBot runBot, string name, string defaultAltText) : base(runBot, name, defaultAltText)
		{
			_owner = owner;
		}

		public CheckBoxState State { get; set; }

		public override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
			if (!string.IsNullOrEmpty(Name))
				writer.AddAttribute("mkr", Name);
			if (State == CheckBoxState.Checked)
				writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}
}

namespace Infragistics.Web.UI.Framework.Persistence
{
	/// <summary>Marks a property that the persistence framework does not save.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
	public sealed class PersistenceIgnoreAttribute : Attribute
	{
	}

	/// <summary>A control that holds a password which persistence must not save in clear text.</summary>
	public interface IPasswordContainer
	{
		bool IsInPasswordMode();
		string[] GetPasswordProperty();
	}
}

namespace Infragistics.Web.UI.Utilities
{
	/// <summary>Code-analysis suppression marker.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class SuppressMessageAttribute : Attribute
	{
		public SuppressMessageAttribute(string category, string checkId) { Category = category; CheckId = checkId; }
		public string Category { get; private set; }
		public string CheckId { get; private set; }
		public string Justification { get; set; }
	}
}



namespace Infragistics.Web.UI
{
	/// <summary>Type converter attribute of the library's settings objects.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TypeConverter_InternalAttribute : Attribute
	{
		public TypeConverter_InternalAttribute(Type type) { ConverterTypeName = type == null ? string.Empty : type.AssemblyQualifiedName; }
		public string ConverterTypeName { get; private set; }
	}
}
namespace Infragistics.Web.UI.Shared
{
	/// <summary>Client UI flag helpers (imported by the tree nodes).</summary>
	public static class CommonClientUIFlags { }

	/// <summary>Shared helpers (imported by the tree nodes).</summary>
	public static class CommonUtils { }
}
