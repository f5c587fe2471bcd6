/*
 * Holds constant name strings: assembly-qualified names for designer and editor types, the base
 * name of a string resource, and manifest resource names for scripts, style sheets and images.
 */
using System;

namespace Infragistics.WebUI.WebSpellChecker
{
    internal class AssemblyRef
    {
        public const string WebSpellCheckerDesigner = "Infragistics.WebUI.WebSpellChecker.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
        public const string Design = "Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
        public const string BaseResourceName = "Infragistics.WebUI.WebSpellChecker.Strings";
        /// <summary>
        /// Appending Design's full assembly name after the type name gives an assembly-qualified
        /// type name, which lets the type be resolved by name.
        /// </summary>
        public const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, " + Design;
        internal const string ResJavaScriptDirectory = "Infragistics.WebUI.WebSpellChecker.Js.";
        /// <summary>
        /// Each resource name is a directory prefix plus a file name. The prefixes end with a dot,
        /// matching the dotted form of embedded resource names.
        /// </summary>
        internal const string ResWebSpellCheckerJavaScript = ResJavaScriptDirectory + "ig_spellchecker.js";
        internal const string ResWebSpellCheckerDialogJavaScript = ResJavaScriptDirectory + "ig_spellcheckerdialog.js";
        internal const string ResCssDefaultDirectory = "Infragistics.WebUI.WebSpellChecker.ResCss.";
        internal const string ResDialogCssDefault = ResCssDefaultDirectory + "ig_spellcheckerdialog.css";
        internal const string ResImageDirectory = "Infragistics.WebUI.WebSpellChecker.Images.";
        internal const string ResBackgroundImage = ResImageDirectory + "page_bg.jpg";
        internal const string ResButtonBackgroundImage = ResImageDirectory + "button_bg.jpg";
        internal const string ResButtonHoverImage = ResImageDirectory + "button_hover.jpg";
     }
}
