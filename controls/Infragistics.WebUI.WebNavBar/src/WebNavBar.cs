// The WebNavBar control, written from its caller (ClientSideEvents.cs): a record navigation bar whose
// buttons (to start, backward, previous, next, forward, to end, insert, delete) post back through
// ASP.NET and raise ButtonClicked on the server.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebNavBar
{
    /// <summary>The buttons of the bar.</summary>
    public enum NavBarButton
    {
        /// <summary>
        /// The order matters: each value's number indexes captions, and RenderContents draws the
        /// buttons in this order.
        /// </summary>
        MoveToStart, MoveBackward, MovePrev, MoveNext, MoveForward, MoveToEnd, InsertRow, DeleteRow
    }

    public class NavBarButtonEventArgs : EventArgs
    {
        public NavBarButtonEventArgs(NavBarButton button) { Button = button; }
        public NavBarButton Button { get; private set; }
    }

    public delegate void NavBarButtonEventHandler(object sender, NavBarButtonEventArgs e);

    [ToolboxData("<{0}:WebNavBar runat=server></{0}:WebNavBar>")]
    [ParseChildren(true), PersistChildren(false)]
    public class WebNavBar : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// Caption i belongs to the button whose enum value is i, so the two lists must stay
        /// aligned.
        /// </summary>
        private static readonly string[] captions = { "|<", "<<", "<", ">", ">>", ">|", "+", "x" };
        private ClientSideEvents clientSideEvents;

        public WebNavBar() : base(HtmlTextWriterTag.Div) { }

        public event NavBarButtonEventHandler ButtonClicked;

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClientSideEvents ClientSideEvents
        {
            // Created on first access and given this control, whose view state it reads through
            // GetVS.
            get { if (clientSideEvents == null) clientSideEvents = new ClientSideEvents(this); return clientSideEvents; }
        }

        /// <summary>The control's view state, shared with its ClientSideEvents.</summary>
        internal StateBag GetVS() { return ViewState; }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            NavBarButton button;
            // Enum.TryParse accepts the case-sensitive button names written by RenderContents, and
            // it also accepts numeric strings. Arguments it can't parse are ignored, and so is any
            // click when nothing is subscribed.
            if (Enum.TryParse(eventArgument, out button) && ButtonClicked != null)
                ButtonClicked(this, new NavBarButtonEventArgs(button));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (NavBarButton b in Enum.GetValues(typeof(NavBarButton)))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                writer.AddAttribute(HtmlTextWriterAttribute.Title, b.ToString());
                // The post-back argument is the button's name, which RaisePostBackEvent parses
                // back into the enum.
                if (Page != null && Enabled)
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, Page.ClientScript.GetPostBackEventReference(this, b.ToString()));
                // A disabled bar gets disabled buttons with no onclick.
                if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                writer.RenderBeginTag(HtmlTextWriterTag.Button);
                writer.WriteEncodedText(captions[(int)b]);
                writer.RenderEndTag();
            }
        }
    }
}
