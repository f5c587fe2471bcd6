/*
 * Base pane that renders its content in one of three ways. It renders an iframe when ContentUrl
 * has two or more characters, or else the template, which may be assigned directly or loaded from
 * UserControlUrl on the first read of Template, or else a non-breaking-space placeholder. Setters
 * for the URL and template properties set _isContentModified, which AJAXContentPane reads to
 * decide whether to rebuild. Changing UserControlUrl also clears the template and calls
 * UserControlChanged. ID reads null while RenderControl runs. _loadUrl and SetAsync let callers
 * render the iframe with a blank source or skip the content entirely.
 */
using System;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Security.Permissions;
using System.Web.Security;
using System.Configuration.Provider;
using System.Globalization;

using Infragistics.Web;
using Infragistics.Web.UI;
using Infragistics.JavaScript;
using Infragistics.JavaScript.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	[PersistenceMode(PersistenceMode.InnerProperty),
		PersistChildren(false)]
	public class ContentPane : LayoutPane
	{
		/// <summary>
		/// String keys for values stored through GetValue/SetValue; ContentUrl uses numeric slot 4
		/// instead.
		/// </summary>
		internal const string FrameBorderID = "FB";
		private const string FrameScrollingID = "FS";
		private const string FrameTitleID = "FT";
		private const string UserControlUrlID = "UCU";
		private const string CssClassID = "C";

		/// <summary>
		/// True only while RenderControl runs; during that time ID reads null.
		/// </summary>
		private bool _renderTime;
		/// <summary>
		/// Set by SetAsync; RenderContents then writes only a placeholder in place of the template
		/// content.
		/// </summary>
		private bool _async;
		/// <summary>
		/// Set when ContentUrl, UserControlUrl or Template changes;
		/// AJAXContentPane.InstantiateTemplate clears it after rebuilding.
		/// </summary>
		internal bool _isContentModified;
		/// <summary>
		/// Records that the template was loaded from UserControlUrl. It is reset whenever the URL
		/// or template changes, so the next Template read loads again.
		/// </summary>
		private bool _userLoaded;
		/// <summary>
		/// When false, the iframe is rendered with an empty javascript source instead of
		/// ContentUrl.
		/// </summary>
		internal bool _loadUrl = true;
		
		#region public virtual properties

		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_ContentPane_P_ContentUrl")]
        [NotifyParentProperty(true), DefaultValue("")]
		public string ContentUrl
		{
			// Stored at numeric slot 4, within the PropCount of 5 declared below.
			get { return GetValue(4, string.Empty); }
			set {
					if (ContentUrl != value)
					_isContentModified = true;
						SetValue( 4, value ); 
				}
		}

        [LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_ContentPane_P_FrameBorder")]
        [DefaultValue(DefaultableBoolean.NotSet), NotifyParentProperty(true)]
		public virtual DefaultableBoolean FrameBorder
		{
			get { return (DefaultableBoolean)GetValue(FrameBorderID, 0); }
			set { SetValue(FrameBorderID, value); }
		}

        [LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_ContentPane_P_FrameScrolling")]
        [DefaultValue(DefaultableBoolean.NotSet), NotifyParentProperty(true)]
		public DefaultableBoolean FrameScrolling
		{
			get { return (DefaultableBoolean)GetValue(FrameScrollingID, 0); }
			set { SetValue(FrameScrollingID, value); }
		}

        [LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_ContentPane_P_UserControlUrl")]
        [DefaultValue(""), NotifyParentProperty(true)]
		public string UserControlUrl
		{
			get { return GetValue(UserControlUrlID, string.Empty); }
			set {
				// Null is stored as empty. The comparison ignores case, so changing 'A.ascx' to
				// 'a.ascx' counts as no change and triggers nothing.
				if (value == null) value = string.Empty;
				if (!this.UserControlUrl.ToLowerInvariant().Equals(value.ToLowerInvariant()))
				{
					// Clears the template through base, bypassing the override's setter, so the
					// next Template read loads the new user control.
					base.Template = null;
					_userLoaded = false;
					_isContentModified = true;
					SetValue(UserControlUrlID, value);
					this.UserControlChanged();
				}
			}
		}

        [LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_ContentPane_P_FrameTitle")]
        [DefaultValue("[Default]"), NotifyParentProperty(true)]
		public string FrameTitle
		{
			get { return GetValue(FrameTitleID, "[Default]"); }
			set { SetValue(FrameTitleID, value); }
		}

		[TemplateContainer(typeof(TemplateContainer))]
		[TemplateInstance(TemplateInstance.Single)]
		[DefaultValue((string)null)]
		public override ITemplate Template
		{
			get
			{
				// On first read, loads the template from UserControlUrl if one is set.
				EnsureUserControl();
				
				return base.Template;
			}

			set
			{
				if (base.Template != value)
				{
					_isContentModified = true;
					_userLoaded = false;
				}

				base.Template = value;
			}
		}

		#endregion public virtual properties

		#region overrides

		#region public

		#region hidden

		#region not implemented

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override Unit Height { get => base.Height; set => base.Height = value; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override Unit Width { get => base.Width; set => base.Width = value; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override short TabIndex { get => base.TabIndex; set => base.TabIndex = value; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool Enabled { get => base.Enabled; set => base.Enabled = value; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool EnableTheming { get => base.EnableTheming; set => base.EnableTheming = value; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool EnableViewState { get => base.EnableViewState; set => base.EnableViewState = value; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override string AccessKey { get => base.AccessKey; set => base.AccessKey = value; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override string SkinID { get => base.SkinID; set => base.SkinID = value; }
		
		#endregion
		#endregion

		/// <summary>
		/// Returns null while RenderControl runs, so code reading ID during rendering sees null;
		/// the stored ID is not changed.
		/// </summary>
		public override string ID
		{
			get
			{
				if (!_renderTime)
					return base.ID;
				return null;
			}
			set { base.ID = value; }
		}

		public override void RenderControl(HtmlTextWriter writer)
		{
			_renderTime = true;
			base.RenderControl(writer);
			_renderTime = false;
		}

		#endregion public

		#region protected

		/// <summary>
		/// Picks the first case that applies: an iframe for a ContentUrl of two or more characters,
		/// a placeholder when async, the children when there is a template or child controls, the
		/// template container, and otherwise a placeholder.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string url = ContentUrl;
			if (url.Length > 1)
			{
				// With _loadUrl false, the frame is kept but given an empty source.
				if (!_loadUrl)
					url = "javascript:''";

				writer.AddAttribute(HtmlTextWriterAttribute.Src, url);
				writer.AddAttribute("marginheight", "0");
				writer.AddAttribute("marginwidth", "0");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");

				DefaultableBoolean flag = FrameBorder;
				// NotSet writes no attribute and leaves the browser default; True and False map to
				// 1 and 0.
				if (flag != DefaultableBoolean.NotSet)
					writer.AddAttribute("frameborder", flag == DefaultableBoolean.True ? "1" : "0");

				flag = FrameScrolling;
				if (flag != DefaultableBoolean.NotSet)
					writer.AddAttribute("scrolling", flag == DefaultableBoolean.True ? "yes" : "no");

				string title = FrameTitle;
				// The '[Default]' sentinel makes the frame title the URL.
				if (title.Equals("[Default]"))
					title = url;
				writer.AddAttribute(HtmlTextWriterAttribute.Title, title);

				writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
				string text = SR.GetString("LS_ContentPane_IFrameContent");
				// Falls back to built-in English text when the resource string is missing or
				// empty.
				writer.Write(string.IsNullOrEmpty(text) ? "Your browser does not support inline frames" : text);
				writer.RenderEndTag();
				return;
			}

			if (_async)
			{
				writer.Write("&nbsp;");
				return;
			}

			// Reading Template here may load the user control.
			if (Template != null || this.HasControls())
			{
				this.RenderChildren(writer);
				return;
			}

			if (HasTemplate)
			{
				this.TemplateContainer.RenderControl(writer);
				return;
			}

			writer.Write("&nbsp;");
		}

		#endregion protected

		#endregion overrides

		#region public
		[LocalizedCategory("LC_Appearance"), LocalizedDescription("LD_P_CssClass")]
		[DefaultValue(""),NotifyParentProperty(true)]
		public string CssClass
		{
			get { return GetValue(CssClassID, string.Empty); }
			set
			{ SetValue(CssClassID, value); }
		}

		/// <summary>
		/// Searches descendants depth-first and returns the first match whose ID equals id or its
		/// last ':' or '$' segment.
		/// </summary>
		public Control FindChildControl(string id)
		{
			return FindControlRecursive(this, id);
		}
		#endregion

			#region protected
			/// <summary>
			/// Number of numeric property slots; LayoutPane uses slots 1 to 3 and ContentUrl uses
			/// slot 4.
			/// </summary>
			protected override int PropCount
		{
			get { return 5; }
		}

		/// <summary>
		/// Hook called after UserControlUrl changes. It is empty here and overridden by
		/// AJAXContentPane.
		/// </summary>
		protected internal virtual void UserControlChanged()
		{
		}
		#endregion protected

		#region private

		/// <summary>
		/// For each child, tries FindControl within that child's naming scope. A hit is accepted
		/// when the lower-cased id equals the hit's ID or ends with ':' or '$' plus it; for
		/// example, 'outer$btn' accepts a control with ID 'btn'. Otherwise the search recurses into
		/// the child.
		/// </summary>
		private Control FindControlRecursive(Control parent, string id)
		{
			if (parent == null || !parent.HasControls())
				return null;

			foreach (Control child in parent.Controls)
			{
				Control found = child.FindControl(id);
				if (found != null)
				{
					id = id.ToLower(CultureInfo.InvariantCulture);
					string foundID = found.ID.ToLower(CultureInfo.InvariantCulture);
					if (id.Equals(foundID) || id.EndsWith(":" + foundID) || id.EndsWith("$" + foundID))
						return found;
				}

				if ((found = FindControlRecursive(child, id)) != null)
					return found;
			}

			return null;
		}

		/// <summary>
		/// Loads the template from UserControlUrl once. It is skipped for URLs shorter than two
		/// characters, when there is no page, and in design mode. A failure of one of the three
		/// caught kinds leaves _userLoaded false, so the next Template read tries again.
		/// </summary>
		private void EnsureUserControl()
		{
			if (_userLoaded)
				return;

			string url = UserControlUrl;
			if (url.Length < 2 || this.Page == null || this.DesignMode)
				return;

			try
			{
				base.Template = this.Page.LoadTemplate(url);
				_userLoaded = true;
			}
			catch (NullReferenceException)
			{
			}
			catch (HttpException)
			{
			}
			catch (ArgumentException)
			{
			}
		}

		#endregion private

		#region internal

		internal void SetAsync()
		{
			_async = true;
		}

		/// <summary>
		/// Returns True for a content URL, False for a user-control URL and NotSet for neither;
		/// ContentUrl wins when both are set.
		/// </summary>
		internal DefaultableBoolean HasContentOrUserUrl()
		{
			if (ContentUrl.Length > 1)
				return DefaultableBoolean.True;
			if (UserControlUrl.Length > 1)
				return DefaultableBoolean.False;
			return DefaultableBoolean.NotSet;
		}

		/// <summary>
		/// Design-time label naming which URL is set, with the URL itself in a bold, underlined
		/// nested div; writes nothing when neither URL is set.
		/// </summary>
		internal void RenderDesignUrl(HtmlTextWriter writer)
		{
			DefaultableBoolean urlKind = HasContentOrUserUrl();
			if (urlKind == DefaultableBoolean.NotSet)
				return;

			writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, "10px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingTop, "10px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, "verdana");
			writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "11px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "#003090");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.Write(urlKind == DefaultableBoolean.True ? "ContentUrl:" : "UserControlUrl:");

			writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
			writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "underline");
			writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingTop, "4px");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.Write(urlKind == DefaultableBoolean.True ? ContentUrl : UserControlUrl);
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		#endregion internal
	}
}
