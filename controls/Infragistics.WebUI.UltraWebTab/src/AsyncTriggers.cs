namespace Infragistics.WebUI.UltraWebTab
{
    using System;

    /// <summary>
    /// The AsyncTriggers enumeration specifies the events that result in a 
    /// postback when the enableAsyncPostback or enableAsyncContentPostback
    /// Web Tab properties are set to true. 
    /// </summary>
    /// <remarks>
    /// <b>Note:</b> The onclick event of a tab anchor tag within the tabstrip cannot be hooked, although the 
    /// selected tab changed event triggers an asynchronous postback by default.
    /// </remarks>
    [Flags]
    public enum AsyncTriggers
    {
        /// <summary>
        /// The selected tab is changed, either on the client or the server, in the 
        /// event of an asynchronous postback.
        /// </summary>
        SelectedTabChanged = 0x01,

        /// <summary>
        /// A postback is triggered from content in a tab in an attempt to change 
        /// the client UI on that tab.  Note that the content cannot change the 
        /// selected tab.
        /// </summary>
        /// <remarks>
        /// <b>Note:</b> The css class client identification only works for text in a Label control.  LinkButton and buttons 
        /// won't work.  LinkButton and buttons work in HTML anchor and input button controls, although these types of 
        /// postbacks do not invoke an asynchronous postback when the onclick event is effected in turn by scripts. Thus,
        /// In addition, in the case of HTML anchor and input button controls, the onclick event must be set as an 
        /// attribute so the postback does not occur asynchronously.  These scripts <b>must</b> return true when they 
        /// perform a postback.  If the postback is defined through a LinkButton or a Button control, the return statement
        /// is unecessary, although it can be added in the intellibar at designtime if desired.
        /// </remarks>
        ContentInitiatedPostback = 0x02,

        /// <summary>
        /// The default value of AsyncTrigger.
        /// All of the available Trigger options are enabled.
        /// </summary>
        Default = SelectedTabChanged | ContentInitiatedPostback
    }
}
