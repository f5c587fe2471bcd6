<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditPrv" %>
<%@ Import Namespace="System.Xml" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body style="background-color:<%= HttpUtility.HtmlAttributeEncode(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor")) %>;<%= string.IsNullOrEmpty(strBackImg) ? "" : "background-image:url(" + HttpUtility.HtmlAttributeEncode(strBackImg) + ");" %>">
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" ToolTip="Back" />
        <%
            // Where an element sits and how its text looks, from its attributes.
            Func<XmlNode, string> pos = n => n == null ? "" : "position:absolute;top:" + LayUtil.GetAttribute(n, "top") + "px;left:" + LayUtil.GetAttribute(n, "left") + "px;";
            Func<XmlNode, string> font = n => "font-family:" + LayUtil.GetAttribute(n, "font-family") + ";font-size:" + LayUtil.GetAttribute(n, "font-size") + "px;color:" + LayUtil.GetAttribute(n, "color") + ";"
                + (LayUtil.GetAttribute(n, "font-bold") == "true" ? "font-weight:bold;" : "");
            Func<string, string> width = w => "width:" + (LayUtil.IsNumeric(w) ? w : LayUtil.TextDefWidth) + "px;";
            Func<string, string> term = s => HttpUtility.HtmlEncode(LayUtil.RplTm(Application, s));
        %>
        <div style="position:relative">
        <% foreach (XmlNode n in xmlForm.DocumentElement.ChildNodes) {
               XmlElement x = n as XmlElement;
               // The HTML editors, the tree and the tab (with the fields on it) are the controls the code adds below.
               if (x == null || x.Name == "tree" || x.Name == "tab" || LayUtil.GetAttribute(x, "ontab") == "true" || LayUtil.GetAttribute(x, "htmleditor") == "true" || LayUtil.GetAttribute(x, "hide") == "true") continue;
               string style = pos(x) + font(x);
               string caption = LayUtil.GetAttribute(x, "caption");
               if (x.Name.StartsWith("label")) { %>
            <span id="prv_<%= x.Name %>" style="<%= HttpUtility.HtmlAttributeEncode(style) %>"><%= term(x.InnerText) %></span>
        <%     } else if (x.Name.StartsWith("hyperlink")) { %>
            <a id="prv_<%= x.Name %>" style="<%= HttpUtility.HtmlAttributeEncode(style) %>" href="<%= HttpUtility.HtmlAttributeEncode(LayUtil.GetAttribute(x, "url")) %>"><%= term(x.InnerText) %></a>
        <%     } else if (x.Name.StartsWith("image")) { %>
            <img id="prv_<%= x.Name %>" style="<%= HttpUtility.HtmlAttributeEncode(pos(x)) %>" src="<%= HttpUtility.HtmlAttributeEncode(x.InnerText) %>" width="<%= LayUtil.GetAttribute(x, "width") %>" height="<%= LayUtil.GetAttribute(x, "height") %>" alt="" />
        <%     } else if (x.Name.StartsWith("sys_button")) { %>
            <span id="prv_<%= x.Name %>" style="<%= HttpUtility.HtmlAttributeEncode(style) %>"><% if (LayUtil.GetAttribute(x, "image") != "") { %><img src="<%= HttpUtility.HtmlAttributeEncode(LayUtil.GetAttribute(x, "image")) %>" alt="<%= term(LayUtil.GetAttribute(x, "imagealt")) %>" title="<%= term(LayUtil.GetAttribute(x, "imagealt")) %>" /><% } else { %><%= term(x.InnerText) %><% } %></span>
        <%     } else if (x.Name.StartsWith("fieldc")) {
                   // A choice list shows the items of the list named in "values".
                   System.Data.DataSet items = LibComboDA.GetSubItemList(LayUtil.GetAttribute(x, "values")); %>
            <span id="prv_<%= x.Name %>" style="<%= HttpUtility.HtmlAttributeEncode(style) %>"><%= term(caption) %> <select title="<%= HttpUtility.HtmlAttributeEncode(x.InnerText) %>" style="<%= width(LayUtil.GetAttribute(x, "width")) %>"><option></option><% foreach (System.Data.DataRow dr in items.Tables[0].Rows) { %><option><%= HttpUtility.HtmlEncode(dr["listitem"].ToString()) %></option><% } %></select></span>
        <%     } else if (x.Name.StartsWith("sys_field") || x.Name.StartsWith("field") || x.Name.StartsWith("readonlyfield") || x.Name.StartsWith("displayfield")) {
                   string box = "style=\"" + width(LayUtil.GetAttribute(x, "width")) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(x.InnerText) + "\""; %>
            <span id="prv_<%= x.Name %>" style="<%= HttpUtility.HtmlAttributeEncode(style) %>"><%= term(caption) %>
            <% if (x.Name.StartsWith("displayfield")) { %><%= HttpUtility.HtmlEncode(x.InnerText) %><%
               } else if (IsDataField(x.InnerText)) { %><input type="text" <%= box %> /> - <input type="text" <%= box %> /><%
               } else if (LayUtil.IsNumeric(LayUtil.GetAttribute(x, "height"))) { %><textarea style="<%= width(LayUtil.GetAttribute(x, "width")) %>height:<%= LayUtil.GetAttribute(x, "height") %>px;" title="<%= HttpUtility.HtmlAttributeEncode(x.InnerText) %>"></textarea><%
               } else { %><input type="text" <%= box %> /><% } %></span>
        <%     } else { %>
            <span id="prv_<%= x.Name %>" style="<%= HttpUtility.HtmlAttributeEncode(style) %>"><%= term(x.InnerText) %></span>
        <%     }
           } %>
            <div style="<%= pos((XmlNode)htmlNodes["0"]) %>"><asp:PlaceHolder ID="phHtml0" runat="server" /></div>
            <div style="<%= pos((XmlNode)htmlNodes["1"]) %>"><asp:PlaceHolder ID="phHtml1" runat="server" /></div>
            <div style="<%= pos((XmlNode)htmlNodes["2"]) %>"><asp:PlaceHolder ID="phHtml2" runat="server" /></div>
            <div style="<%= pos((XmlNode)htmlNodes["3"]) %>"><asp:PlaceHolder ID="phHtml3" runat="server" /></div>
            <div style="<%= pos((XmlNode)htmlNodes["4"]) %>"><asp:PlaceHolder ID="phHtml4" runat="server" /></div>
            <div style="<%= pos(treeNode) %>"><asp:PlaceHolder ID="phTree" runat="server" /></div>
            <div style="<%= pos(tabNode) %>"><asp:PlaceHolder ID="phTab" runat="server" /></div>
        </div>
    </form>
</body>
</html>
