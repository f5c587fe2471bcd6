namespace Infragistics.WebUI.UltraWebTab
{
    /// <summary>
    /// Enums defining Style Preset sets
    /// </summary>
    public enum StylePreset
    {
        /// <summary>
        /// All style categories keep the original values.
        /// </summary>
        NoChange,

        /// <summary>
        /// Set to the default values of the control.
        /// </summary>
        Default,

        /// <summary>
        /// Set to rounded tabs and uses the defaults from DefaultRounded plus the customization for images for flat appearance.
        /// </summary>
        DefaultRounded,

        /// <summary>
        /// Set like windows 2000 - does not change images.
        /// </summary>
        Windows2000,

        /// <summary>
        /// Set like windows XP rounded tab.<br></br>
        /// 
        /// Only total replaces the images for Default,FrameStyle and TABIMAGE;
        /// otherwise, backcolor and forecolor are set only in the existing styles.  
        /// 
        /// Tab4 for a desired color will not be set.
        /// </summary>
        WindowsXP	
    }
}
