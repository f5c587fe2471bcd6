// Stands in for Telerik.Web.UI's colour picker: a text box holding the colour as #RRGGBB, posted back
// as the selected colour.
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadColorPicker : WebControl, IPostBackDataHandler
    {
        public Color SelectedColor
        {
            get { object o = ViewState["SelectedColor"]; return o == null ? Color.Empty : (Color)o; }
            set { ViewState["SelectedColor"] = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter w)
        {
            Color c = SelectedColor;
            string v = c.IsEmpty ? "" : "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
            w.Write("<input type=\"text\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(v) + "\" />");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string v = postCollection[postDataKey];
            if (v == null) return false;
            v = v.Trim();
            try { SelectedColor = v == "" ? Color.Empty : ColorTranslator.FromHtml(v); }
            catch (Exception) { return false; }
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
