/*
 * Holds compile-time string constants: full assembly names of design-time assemblies, the manifest
 * resource names of the editor's embedded scripts and stub page, and the base name of its string
 * resources.
 */
using System;

namespace Infragistics.WebUI.WebHtmlEditor
{
    class AssemblyRef
    {
		/// <summary>
		/// These are full strong names with version, culture and public key token, so any change of
		/// assembly version has to be repeated in each of these strings.
		/// </summary>
		public const string WebHtmlDesigner	 = "Infragistics.WebUI.WebHtmlEditor.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		private const string AssemblyVersionString = "Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Each resource name is this prefix plus a file name, which is why it ends with a dot.
		/// ResWebHtmlEditorJS, for example, becomes
		/// "Infragistics.WebUI.WebHtmlEditor.Common.Scripts.ig_htmleditor.js".
		/// </summary>
		internal const string ResJavaScriptDirectory							= "Infragistics.WebUI.WebHtmlEditor.Common.Scripts.";
		internal const string ResWebHtmlEditorJS								= ResJavaScriptDirectory + "ig_htmleditor.js";
		internal const string ResWebHtmlEditorJS_IE								= ResJavaScriptDirectory + "ig_htmleditor_ie.js";
		internal const string ResWebHtmlEditorJS_IE_T							= ResJavaScriptDirectory + "ig_htmleditor_ie_t.js";
		internal const string ResWebHtmlEditorJS_MOZ							= ResJavaScriptDirectory + "ig_htmleditor_moz.js";
		internal const string ResWebHtmlEditorJS_MOZ_T							= ResJavaScriptDirectory + "ig_htmleditor_moz_t.js";
		internal const string ResWebHtmlEditorJS_Upload							= ResJavaScriptDirectory + "ig_htmleditor_upload.js";
		internal const string ResWebHtmlEditorHTM_sslstub						= ResJavaScriptDirectory + "ig_htmleditor_sslstub.htm";

		public const string Design  = "Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		public const string BaseResourceName	= "Infragistics.WebUI.WebHtmlEditor.Strings";
    }
}
