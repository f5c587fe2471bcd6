// Stands in for Telerik.Web.UI's colour picker: a text box holding the colour as #rrggbb that posts
// back; SelectedColor round-trips through the post.
using System.Collections.Specialized;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadColorPicker : WebControl, IPostBackDataHandler
    {
        public RadColorPicker() : base(HtmlTextWriterTag.Input) { }

        public Color SelectedColor
        {
            get { object o = ViewState["SelectedColor"]; return o == null ? Color.Empty : (Color)o; }
            set { ViewState["SelectedColor"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedColor.IsEmpty ? "" : ColorTranslator.ToHtml(SelectedColor));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string v = postCollection[postDataKey];
            if (v == null) return false;
            try { SelectedColor = v == "" ? Color.Empty : ColorTranslator.FromHtml(v); } catch (System.Exception) { return false; }
            return true;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
