<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormDesigner" %>
<%@ Import Namespace="System.Xml" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="imgGridSwitch1" runat="server" AlternateText="Snap to Grid" />
        <asp:ImageButton ID="imgGridSwitch2" runat="server" AlternateText="Snap to Grid" />
        <asp:ImageButton ID="imgGridSwitch3" runat="server" AlternateText="Snap to Grid" />
        <asp:ImageButton ID="imgGridSwitch4" runat="server" AlternateText="Snap to Grid" />
        <%
            string q = "form=" + HttpUtility.UrlEncode(Request["form"] ?? "") + "&reqclass=" + HttpUtility.UrlEncode(Request["reqclass"] ?? "") + "&brand=" + HttpUtility.UrlEncode(Request["brand"] ?? "");
        %>
        <p>
            <a href="FormEditPage.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Page</a> |
            <a href="FormEditPrv.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Preview</a> |
            Add: <a href="FormEditSysField.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Field</a>
            <a href="FormEditHyperLink.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Hyperlink</a>
            <a href="FormEditImage.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Image</a>
            <a href="FormEditComboField.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Combo Field</a>
            <a href="FormEditLabel.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Label</a>
            <a href="FormEditUsrField.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">User Field</a>
            <a href="FormEditROField.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Read-only Field</a>
            <a href="FormEditTab.aspx?<%= HttpUtility.HtmlAttributeEncode(q) %>">Tab</a> |
            <a href="FormEditImageBrowser.aspx">Images</a>
        </p>
        <input type="hidden" name="ele_toolbox" value="<%= xmlForm.DocumentElement.GetAttribute("toolboxtop") + "," + xmlForm.DocumentElement.GetAttribute("toolboxleft") %>" />
        <table>
            <tr><th>Element</th><th>Shows</th><th>Top,Left</th></tr>
        <% foreach (XmlNode n in xmlForm.DocumentElement.ChildNodes) {
               XmlElement x = n as XmlElement;
               if (x == null) continue;
               string editor = x.Name.StartsWith("sys_field") ? "FormEditSysField.aspx" : x.Name.StartsWith("hyperlink") ? "FormEditHyperLink.aspx" : x.Name.StartsWith("image") ? "FormEditImage.aspx"
                   : x.Name.StartsWith("sys_button_inlinecomments") ? "FormEditInline.aspx" : x.Name.StartsWith("sys_button") ? "FormEditBtn.aspx" : x.Name.StartsWith("label") ? "FormEditLabel.aspx"
                   : x.Name.StartsWith("fieldcombo") ? "FormEditComboField.aspx" : x.Name.StartsWith("readonlyfield") ? "FormEditROField.aspx" : x.Name.StartsWith("field") ? "FormEditUsrField.aspx" : x.Name == "tree" ? "FormEditTree.aspx" : x.Name == "tab" ? "FormEditTab.aspx" : null; %>
            <tr>
                <td><% if (editor != null) { %><a href="<%= editor %>?<%= HttpUtility.HtmlAttributeEncode(q) %>&amp;element=<%= x.Name %>"><%= x.Name %></a><% } else { %><%= x.Name %><% } %></td>
                <td><%= HttpUtility.HtmlEncode(x.InnerText) %></td>
                <td><% if (x.GetAttribute("ontab") != "true") { %><input type="text" name="ele_<%= x.Name %>" value="<%= x.GetAttribute("top") + "," + x.GetAttribute("left") %>" /><% } %></td>
            </tr>
        <% } %>
        </table>
        <input type="hidden" name="ele_tabsize" value="" />
        <asp:PlaceHolder ID="phHtml0" runat="server" />
        <asp:PlaceHolder ID="phHtml1" runat="server" />
        <asp:PlaceHolder ID="phHtml2" runat="server" />
        <asp:PlaceHolder ID="phHtml3" runat="server" />
        <asp:PlaceHolder ID="phHtml4" runat="server" />
        <asp:PlaceHolder ID="phTree" runat="server" />
        <asp:PlaceHolder ID="phTab" runat="server" />
        <input type="submit" name="btnSave" value="Save" />
    </form>
</body>
</html>
