// Enums, string collections and localization of the WebHtmlEditor, written from their callers
// (BaseChildControl, HtmlBoxDialog, ExpandEffects and the property builder).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Web.Hosting;
using System.Xml;

namespace Infragistics.WebUI.WebHtmlEditor
{
    /// <summary>What a toolbar item or dialog does.</summary>
    public enum ActionType { None, Help, InternalWindow, InternalWindowWithTitlebar }

    /// <summary>The built-in dialogs.</summary>
    public enum InternalDialogType { NotSet, Text, FindReplace, InsertRule, InsertBookmark, InsertTable, ModifyTable, CellProperties, SpecialCharacterPicker }

    /// <summary>How a dialog window is shown.</summary>
    public enum DialogType { InternalWindow, InternalWindowWithTitlebar }

    /// <summary>Animation of a dropped-down element.</summary>
    public enum ExpandEffectsMode { None, Fast, Medium, Slow }

    /// <summary>Which view the editor opens in.</summary>
    public enum StartupMode { Design, HTML }

    /// <summary>What a browser without rich editing is given.</summary>
    public enum DownlevelMode { TextArea, Label }

    /// <summary>How toolbar buttons are drawn.</summary>
    public enum ButtonMode { Image, TwoStateImage, ThreeStateImage, HTML }

    /// <summary>Size of the color palette.</summary>
    public enum ColorPaletteSize { Small, Average, Large, VeryLarge, Extended }

    /// <summary>What a right click in the text window shows.</summary>
    public enum RightClickBehavior { HtmlBoxMenu, WindowsMenu, Nothing }

    /// <summary>Language of the editor's texts (the strings of other languages come from LocalizationFile).</summary>
    public enum LocalizationType { English, Custom }

    /// <summary>Named strings (key, value) in insertion order.</summary>
    [Serializable]
    [TypeConverter(typeof(StringValueCollectionConverter))]
    public class StringValueCollection : NameValueCollection
    {
        public StringValueCollection() : base(StringComparer.OrdinalIgnoreCase) { }

        public void Add(string name, object value) { base.Add(name, value == null ? null : value.ToString()); }
    }

    /// <summary>Shows a StringValueCollection as a summary in the property grid.</summary>
    public class StringValueCollectionConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            StringValueCollection c = value as StringValueCollection;
            if (destinationType == typeof(string) && c != null) return c.Count == 0 ? string.Empty : "(Collection)";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>Design-time editor of a StringValueCollection (edited in place through the property grid).</summary>
    public class StringsCollection : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.None; }
    }

    /// <summary>Looks up the editor's texts by key: from the localization file when given, else the key itself.</summary>
    public class LocalizationResolver
    {
        private readonly Hashtable strings = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public LocalizationResolver() { }

        /// <summary>Reads the strings of an XML file whose elements carry a key attribute and the text.</summary>
        public LocalizationResolver(string file)
        {
            if (string.IsNullOrEmpty(file)) return;
            string path = file;
            if (HostingEnvironment.IsHosted && (file.StartsWith("~") || file.StartsWith("/"))) path = HostingEnvironment.MapPath(file);
            if (path == null || !File.Exists(path)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlNode node in doc.SelectNodes("//*[@key]"))
                strings[node.Attributes["key"].Value] = node.InnerText;
        }

        public string this[string key]
        {
            get { string s = strings[key] as string; return s ?? key; }
        }
    }

    internal static class SR
    {
        internal static string GetString(string name) { return Infragistics.WebUI.Shared.SR.GetString(name); }
    }

    /// <summary>Helpers shared by the editor's parts.</summary>
    internal static class Shared
    {
        private static readonly LocalizationResolver dummy = new LocalizationResolver();

        /// <summary>The resolver used when no editor supplies one.</summary>
        internal static LocalizationResolver GetDummyResolver() { return dummy; }

        /// <summary>A string from the user's strings, else from the defaults, else empty.</summary>
        internal static string GetStr(string key, StringValueCollection strings, StringValueCollection defaults)
        {
            string s = strings != null ? strings[key] : null;
            if (s == null && defaults != null) s = defaults[key];
            return s ?? string.Empty;
        }
    }
}
