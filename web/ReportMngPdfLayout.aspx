<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportMngPdfLayout" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogUpdConfirm" runat="server" />
        <asp:ImageButton ID="imgGridSwitch4" runat="server" AlternateText="Snap to Grid" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        <igchart:UltraChart ID="radChartResults" runat="server" />
        <telerik:RadGrid ID="radGridResults" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textColNameH" runat="server" />
            <asp:TextBox ID="textColWidthH" runat="server" />
            <asp:TextBox ID="textHeightH" runat="server" />
            <asp:TextBox ID="textMoveColH" runat="server" />
            <asp:TextBox ID="textTargetIndexH" runat="server" />
            <asp:TextBox ID="textWidthH" runat="server" />
        </div>
        <%-- The positions the layout's client script posts back: the toolbox's, each header item's and the grid's "top,left". --%>
        <input type="hidden" name="ele_toolbox" value="<%= xmlForm.DocumentElement.GetAttribute("toolboxtop") %>,<%= xmlForm.DocumentElement.GetAttribute("toolboxleft") %>" />
        <% if (dgHeader != null) foreach (System.Xml.XmlNode n in dgHeader.ChildNodes) { System.Xml.XmlElement x = n as System.Xml.XmlElement; if (x == null) continue; %>
        <input type="hidden" name="ele_<%= x.Name %>" value="<%= x.GetAttribute("top") %>,<%= x.GetAttribute("left") %>" />
        <% } %>
        <% if (dgNode != null) { %><input type="hidden" name="ele_<%= dgNode.Name %>" value="<%= dgNode.GetAttribute("top") %>,<%= dgNode.GetAttribute("left") %>" /><% } %>
        <input type="submit" name="btnSave" value="Save" />
        <asp:ImageButton ID="btnUpd" runat="server" AlternateText="Update" ToolTip="Update" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnUpd_Click" />
    </form>
</body>
</html>
