// Missing progress bar enums written from their callers.
namespace Infragistics.Web.UI.DisplayControls
{
	public enum ProgressBarLabelAlignment { LeftOrTop = 0, Center = 1, RightOrBottom = 2 }
	public enum ProgressBarFillMode { Auto = 0, Expose = 1, Stretch = 2 }
	public enum ProgressBarFillDirection { Normal = 0, FromLeftOrTop = 1, FromRightOrBottom = 2 }
}

namespace Infragistics.Web.UI.DisplayControls
{
	/// <summary>Orientation values of the progress bar (its Orientation property is the web controls' Orientation).</summary>
	public static class ProgressBarOrientation
	{
		public const System.Web.UI.WebControls.Orientation Horizontal = System.Web.UI.WebControls.Orientation.Horizontal;
		public const System.Web.UI.WebControls.Orientation Vertical = System.Web.UI.WebControls.Orientation.Vertical;
	}

	/// <summary>Style roles of the progress bar, in the order of its role table.</summary>
	public enum ProgressBarRoles { Control = 0, Container, InnerDiv, BaseLabel, ForegroundLabel, BackgroundLabel, Fill_Horiz, Fill_Vert, Background_Horiz, Background_Vert }
}
