// Design-time and localization attributes shared by the Infragistics.WebUI.* controls, and the string
// resource loader behind the localized attributes.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Infragistics.WebUI.Resources
{
    /// <summary>The string resources of the controls: a name with no resource string is returned as given.</summary>
    public static class ResourceStrings
    {
        private static readonly ResourceManager resources = new ResourceManager("Infragistics.WebUI.Shared.Strings", typeof(ResourceStrings).Assembly);

        public static string GetString(CultureInfo culture, string name)
        {
            string s = null;
            try { s = resources.GetString(name, culture); }
            catch (MissingManifestResourceException) { }
            return s ?? name;
        }
    }
}

namespace Infragistics.WebUI.Shared
{
    /// <summary>Loads strings of the shared resources; a name with no resource string is returned as given.</summary>
    public sealed class SR
    {
        public static string GetString(string name)
        {
            return GetString(null, name, null);
        }

        public static string GetString(string name, params object[] args)
        {
            return GetString(null, name, args);
        }

        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            string format = Infragistics.WebUI.Resources.ResourceStrings.GetString(culture, name);
            if (args != null && args.Length > 0)
                format = string.Format(format, args);
            return format;
        }
    }
}

namespace Infragistics.WebUI
{
    /// <summary>Category attribute whose name is a resource key, replaced by its localized string.</summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string category) : base(category) { }

        protected override string GetLocalizedString(string value)
        {
            return Infragistics.WebUI.Shared.SR.GetString(value);
        }
    }

    /// <summary>Description attribute whose text is a resource key, replaced by its localized string on first read.</summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private bool replaced;

        public LocalizedDescriptionAttribute(string description) : base(description) { }

        public override string Description
        {
            get
            {
                if (!replaced)
                {
                    replaced = true;
                    DescriptionValue = Infragistics.WebUI.Shared.SR.GetString(base.Description);
                }
                return base.Description;
            }
        }
    }
}

namespace Infragistics.WebUI.Design
{
    /// <summary>Names the arguments a client-side event handler receives.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ClientSideEventArgumentsAttribute : Attribute
    {
        private string[] arguments;

        public ClientSideEventArgumentsAttribute(params string[] args)
        {
            arguments = args;
        }

        public string[] Arguments { get { return arguments; } }
    }

    /// <summary>The XML namespace that markup intellisense uses for a control.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class IntellisenseTargetNamespaceAttribute : Attribute
    {
        private string targetNamespace;

        public IntellisenseTargetNamespaceAttribute(string targetNamespace)
        {
            this.targetNamespace = targetNamespace;
        }

        public string TargetNamespace { get { return targetNamespace; } }
    }

    /// <summary>Tells the designer whether to switch to design view after the property changes.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SwitchToDesignViewAttribute : Attribute
    {
        private bool automatically;

        public SwitchToDesignViewAttribute(bool automatically)
        {
            this.automatically = automatically;
        }

        public bool Automatically { get { return automatically; } }
    }

    /// <summary>Kinds of file a file path property names (chooses the design-time file editor).</summary>
    public enum FileTypes
    {
        Image
    }

    /// <summary>Tells the design-time file path editor which kind of file the property names.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FileEditorTypeAttribute : Attribute
    {
        public FileEditorTypeAttribute(FileTypes fileType) { FileType = fileType; }

        public FileTypes FileType { get; private set; }
    }
}

namespace Infragistics.Shared
{
    /// <summary>Description attribute whose text is a resource key of the shared resources.</summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private bool replaced;

        public LocalizedDescriptionAttribute(string description) : base(description) { }

        public override string Description
        {
            get
            {
                if (!replaced)
                {
                    replaced = true;
                    DescriptionValue = Infragistics.WebUI.Resources.ResourceStrings.GetString(null, base.Description);
                }
                return base.Description;
            }
        }
    }

    /// <summary>Strings of the shared resources; a name with no resource string is returned as given.</summary>
    public static class SR
    {
        public static string GetString(string name)
        {
            return Infragistics.WebUI.Resources.ResourceStrings.GetString(null, name);
        }
    }
}
