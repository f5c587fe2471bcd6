/*
 * Holds the script file and resource folder names that RatingBot passes to ResolveScriptReference
 * for the rating control's scripts.
 */
namespace Infragistics.Web.UI.EditorControls
{
    internal class WebRatingAssemblyRef
    {
        internal const string WebRating = "igWebRating.js";
        internal const string WebRatingEx = "igWebRatingEx.js";
        internal const string WebRatingFolder = "Infragistics.Web.UI.EditorControls.WebRating.js";
        internal const string WebRatingFolder_release = "Infragistics.Web.UI.EditorControls.WebRating.js_obf";
    }
}
