/*
 * Image buttons for dialog chrome. DialogButton adds its rendered alt text to the client-only
 * properties under key 'a'. RestoreDialogButton adds a second, restore look made of its own alt
 * text plus normal, hover and pressed images. The look is chosen per render: Render(writer,
 * isRestore) stores the flag, and the overridden state, alt-text and image lookups read it while
 * the base render runs. The client-only properties carry the restore set alongside the base set,
 * and default image names come from SetupRestoreDefaultImages.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using Infragistics.JavaScript;
using Infragistics.JavaScript.Framework;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	#region public class DialogButton
	public class DialogButton : Infragistics.Web.UI.Framework.ImageButton
	{
		public DialogButton(RunBot runBot, string name, string defaultAltText)
			: base(runBot, name, defaultAltText)
		{
		}

		protected override void SaveClientOnlyProperties()
		{
			base.SaveClientOnlyProperties();
			this.WriteClientOnlyProperty("a", GetRenderAltText());
		}
	}
	#endregion public class DialogButton

	#region public class RestoreDialogButton
	public class RestoreDialogButton : DialogButton
	{
		/// <summary>
		/// Keys for the restore properties, used both in storage and as client-only property names.
		/// </summary>
		protected const string RestoreImageUrlID = "r";
		protected const string RestoreImageHoverUrlID = "rh";
		protected const string RestoreImagePressedUrlID = "rp";
		protected const string RestoreAltTextID = "ra";

		#region private
		private string _defaultImageName;
		private string _defaultHoverName;
		private string _defaultPressedName;
		private string _defaultRestoreAltText;

		/// <summary>
		/// Set by Render(writer, bool) and read by the overrides during the base render; it keeps
		/// its last value afterwards.
		/// </summary>
		private bool isRestore;
		#endregion private

		#region public constructor

		public RestoreDialogButton(RunBot runbot, string mkrName, string defaultAltText, 
		    string defaultRestoreAltText)
			: base(runbot, mkrName, defaultAltText)
		{
			_defaultRestoreAltText = defaultRestoreAltText;
			isRestore = false;
		}

		#endregion public constructor

		#region public properties

		[DefaultValue("[Default]"), NotifyParentProperty(true),
		LocalizedDescription("LD_DialogButton_P_RestoreAltText")]
		public virtual string RestoreAltText
		{
			// DEFAULTALTTEXT marks the text as unset; GetRenderAltText(true) then substitutes the
			// constructor's default restore text.
			get { return this.GetValue(RestoreAltTextID, DEFAULTALTTEXT); }
			set { this.SetValue(RestoreAltTextID, value); }
		}

        [LocalizedDescription("LD_DialogButton_P_RestoreImageUrl")]
        [DefaultValue(""), NotifyParentProperty(true)]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
		public virtual string RestoreImageUrl
		{
			get { return this.GetValue(RestoreImageUrlID, string.Empty); }
			set { this.SetValue(RestoreImageUrlID, value); }
		}

        [LocalizedDescription("LD_DialogButton_P_RestoreImageHoverUrl")]
        [DefaultValue(""), NotifyParentProperty(true)]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
		public virtual string RestoreImageHoverUrl
		{
			get 
			{
				return this.GetValue(RestoreImageHoverUrlID, string.Empty); 
			}
			set { this.SetValue(RestoreImageHoverUrlID, value); }
		}

		[LocalizedDescription("LD_DialogButton_P_RestoreImageMouseDownUrl")]
        [DefaultValue(""), NotifyParentProperty(true)]
		[Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor))]
		public virtual string RestoreImagePressedUrl
		{
			get { return this.GetValue(RestoreImagePressedUrlID, string.Empty); }
			set { this.SetValue(RestoreImagePressedUrlID, value); }
		}

		#endregion public properties

		#region Base class overrides

		#region public

		[DefaultValue(false), NotifyParentProperty(true),
		LocalizedDescription("LD_DialogButton_P_Visible")]
		public override bool Visible
		{
			// Hidden unless set; the false default agrees with ResolveVisibleDefault.
			get { return GetValue("v", false); }
			set { SetValue("v", value); }
		}

		/// <summary>
		/// Empty only when the base is empty and every restore property still holds its default.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return base.IsEmpty
					&& DEFAULTALTTEXT.Equals(RestoreAltText)
					&& this.RestoreImageUrl.Length == 0
					&& this.RestoreImageHoverUrl.Length == 0
					&& this.RestoreImagePressedUrl.Length == 0;
			}
		}
		#endregion public

		#region protected
		/// <summary>
		/// Writes the restore alt text and three image URLs whatever the current flag is, each URL
		/// falling back to its default image name.
		/// </summary>
		protected override void SaveClientOnlyProperties()
		{
			base.SaveClientOnlyProperties();

			WriteClientOnlyProperty(RestoreAltTextID, GetRenderAltText(true));
			WriteClientOnlyProperty(RestoreImageUrlID, ResolveImageUrl(this.RestoreImageUrl, this._defaultImageName));
			WriteClientOnlyProperty(RestoreImagePressedUrlID, ResolveImageUrl(this.RestoreImagePressedUrl, this._defaultPressedName));
			WriteClientOnlyProperty(RestoreImageHoverUrlID, ResolveImageUrl(this.RestoreImageHoverUrl, this._defaultHoverName));
		}

		protected override bool ResolveVisibleDefault()
		{
			return false;
		}

		/// <summary>
		/// 'r' marks the restore state; otherwise the base state is used.
		/// </summary>
		protected override string GetCurrentState()
		{
			if (isRestore) return "r";
			return base.GetCurrentState();
		}

		protected override string GetRenderAltText()
		{
			return GetRenderAltText(isRestore);
		}

		/// <summary>
		/// With restore true, returns RestoreAltText, or the default restore text while the marker
		/// is still stored; with false, returns the normal alt text.
		/// </summary>
		public string GetRenderAltText(bool restore)
		{
			if (restore)
			{
				if (DEFAULTALTTEXT.Equals(RestoreAltText))
					return _defaultRestoreAltText;

				return RestoreAltText;
			}
			return base.GetRenderAltText();
		}
		
		/// <summary>
		/// Only the normal restore image is swapped here; the hover and pressed restore images
		/// reach the client through the client-only properties.
		/// </summary>
		protected override string GetRenderImageUrl()
		{
			if (isRestore)
				return ResolveImageUrl(RestoreImageUrl, this._defaultImageName);
			return base.GetRenderImageUrl();
		}
		#endregion protected
		#endregion Base class overrides

		#region public EditorBrowsable(EditorBrowsableState.Never)
		public void SetupRestoreDefaultImages(string imageName, string hoverName, string pressedName)
		{
			this._defaultHoverName = hoverName;
			this._defaultImageName = imageName;
			this._defaultPressedName = pressedName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Render(HtmlTextWriter writer)
		{
			// Plain Render always draws the normal look.
			Render(writer, false);
		}

		public virtual void Render(HtmlTextWriter writer, bool isRestore)
		{
			// Set before base rendering so the overrides pick the restore or the normal look.
			this.isRestore = isRestore;
			base.Render(writer);
		}
		#endregion public EditorBrowsable(EditorBrowsableState.Never)
	}
	#endregion RestoreDialogButton
}
