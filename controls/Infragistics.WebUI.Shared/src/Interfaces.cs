// Interfaces the Infragistics.WebUI.* controls implement so that shared code (app styling, style
// sheets, client events, design-time html, preset serialization) can work with any of them.
using System.Xml;

namespace Infragistics.WebUI.Shared
{
    /// <summary>A control that takes part in application styling (style sets).</summary>
    public interface IProvideAppStyling
    {
        DefaultableBoolean EnableAppStyling { get; set; }
        bool EnableAppStylingResolved { get; }
        string StyleSetName { get; set; }
        string StyleSetPath { get; set; }
        string StyleSetPathResolved { get; }
        string StyleSheetFileName { get; set; }
        string StylePrefix { get; set; }
        ParsedStyleCollection ParsedStyles { get; set; }
        void DesignRefresh(bool enableAppStyling, string styleSetName, string styleSetPath);
        string ResolveImageUrl(string url);
        void InitializeStyles();
    }

    /// <summary>A control whose styles come from a CSS style sheet.</summary>
    public interface IProvideStyleSheet
    {
        string StyleSheetDirectory { get; set; }
        string StyleSheetFileName { get; set; }
        ParsedStyleCollection ParsedStyles { get; set; }
        string GetResourceCssInternal(string cssStyleSheetName);
    }

    /// <summary>A control that resolves image urls against its image directory.</summary>
    public interface IProvideImageDirectoryResolution
    {
        string ImageDirectory { get; }
        string ImageDirectoryResolved { get; }
        string ResolveImageUrl(string url);
    }

    /// <summary>A control with client-side event handlers.</summary>
    public interface IGetClientSideEvents
    {
        object GetClientSideEvents();
        string GetClientSideControlName();
    }

    /// <summary>A control that renders its own design-time html.</summary>
    public interface IProvideDesignTimeHtml
    {
        string GetDesignTimeHtml();
    }

    /// <summary>A control that fills in default style settings when dropped on a form.</summary>
    public interface IProvideDefaultStyles
    {
        void SetDefaultStyleSettings();
    }
}

namespace Infragistics.WebUI.Util.Serialization
{
    /// <summary>An object whose settings can be saved as a preset; the filter document names the saved properties.</summary>
    public interface ISupportPresetSerialization
    {
        XmlDocument FilterDocument { get; }
    }
}
