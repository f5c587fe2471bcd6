<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormDesignerResultSet" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <%-- The toolbox's editors, opened through FormDesignerRSSave as the designer's client script would. --%>
        <% string rs = "resultset=" + HttpUtility.UrlEncode(Request["resultset"] ?? "") + "&global=" + HttpUtility.UrlEncode(Request["global"] ?? ""); %>
        <p><a href="FormDesignerRSSave.aspx?toelementtype=resultset&amp;<%= HttpUtility.HtmlAttributeEncode(rs) %>&amp;toelement=resultset">Result Set</a> |
            <a href="FormDesignerRSSave.aspx?toelementtype=preview&amp;<%= HttpUtility.HtmlAttributeEncode(rs) %>&amp;toelement=">Preview</a> |
            <% foreach (System.Xml.XmlNode n in xmlForm.DocumentElement.ChildNodes) if (n.Name.StartsWith("filter")) { %><a href="FormDesignerRSSave.aspx?toelementtype=filter&amp;<%= HttpUtility.HtmlAttributeEncode(rs) %>&amp;toelement=<%= n.Name %>">Filter</a> | <% } %>
            Add: <a href="FormEditRSField.aspx?<%= HttpUtility.HtmlAttributeEncode(rs) %>&amp;element=">Column</a></p>
        <iggrid:WebDataGrid ID="dgResult" runat="server" AutoGenerateColumns="false" OnColumnResized="dgResult_ColumnResized" />
        <asp:ImageButton ID="imgGridSwitch4" runat="server" AlternateText="Snap to Grid" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        <div style="display:none">
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textGlobalH" runat="server" />
            <asp:TextBox ID="textColNameH" runat="server" />
            <asp:TextBox ID="textColWidthH" runat="server" />
            <asp:TextBox ID="textMoveColH" runat="server" />
            <asp:TextBox ID="textTargetIndexH" runat="server" />
            <asp:TextBox ID="textHeightH" runat="server" />
            <asp:TextBox ID="textWidthH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <%-- The positions the designer's client script posts back: the toolbox's and each element's "top,left". --%>
        <input type="hidden" name="ele_toolbox" value="<%= xmlForm.DocumentElement.GetAttribute("toolboxtop") %>,<%= xmlForm.DocumentElement.GetAttribute("toolboxleft") %>" />
        <% foreach (System.Xml.XmlNode n in xmlForm.DocumentElement.ChildNodes) { System.Xml.XmlElement x = n as System.Xml.XmlElement; if (x == null) continue; %>
        <input type="hidden" name="ele_<%= x.Name %>" value="<%= x.GetAttribute("top") %>,<%= x.GetAttribute("left") %>" />
        <% } %>
        <input type="submit" name="btnSave" value="Save" />
    </form>
</body>
</html>
