/*
 * Holds two internal constant resource names, each pointing to a GIF image embedded under the
 * video player's namespace.
 */
namespace Infragistics.Web.UI.DisplayControls
{
	internal class WebVideoPlayerAssemblyRef
	{
		internal const string WebVideoPlayerDesignImageUrl = "Infragistics.Web.UI.DisplayControls.WebVideoPlayer.WebVideoPlayer.gif";
		internal const string WebVideoPlayerDesignImageUrlJP = "Infragistics.Web.UI.DisplayControls.WebVideoPlayer.WebVideoPlayer-jp.gif";
	}
}
