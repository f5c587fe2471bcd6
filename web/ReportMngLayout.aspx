<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportMngLayout" %>
<%@ Register Assembly="Infragistics.WebUI.UltraWebChart" Namespace="Infragistics.WebUI.UltraWebChart" TagPrefix="x8" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <%-- The layout's menu, opened through ReportMngLayoutSave as the designer's client script would: each header
             label and image, a new one, the page, the result set or chart, the PDF settings and the PDF. --%>
        <% string lnk = "ReportMngLayoutSave.aspx?view=screen&global=&sys_report_id=" + ViewState["sys_report_id"] + "&toelementtype="; %>
        <% if (dgHeader != null) foreach (System.Xml.XmlNode n in dgHeader.ChildNodes) { System.Xml.XmlElement x = n as System.Xml.XmlElement; if (x == null) continue; %>
        <p><a href="<%= HttpUtility.HtmlAttributeEncode(lnk + (x.Name.StartsWith("image") ? "image" : "label") + "&toelement=" + x.Name) %>"><%= HttpUtility.HtmlEncode(x.Name + ": " + x.InnerText) %></a></p>
        <% } %>
        <p><a href="<%= HttpUtility.HtmlAttributeEncode(lnk + "label&toelement=") %>">New Label</a> <a href="<%= HttpUtility.HtmlAttributeEncode(lnk + "image&toelement=") %>">New Image</a> <a href="<%= HttpUtility.HtmlAttributeEncode(lnk + "page&toelement=page") %>">Page</a>
        <% if (dgNode != null && (gReport.Type == "Grid" || gReport.ShowSummaryGrid)) { %><a href="<%= HttpUtility.HtmlAttributeEncode(lnk + "resultset&toelement=" + dgNode.Name) %>">Result Set</a><% } %>
        <% if (dgNode != null && gReport.Type != "Grid") { %><a href="<%= HttpUtility.HtmlAttributeEncode(lnk + "chart&toelement=" + dgNode.Name) %>">Chart</a><% } %>
        <a href="<%= HttpUtility.HtmlAttributeEncode(lnk + "pdfsettings&toelement=pdf") %>">PDF Settings</a> <a href="<%= HttpUtility.HtmlAttributeEncode(lnk + "viewpdf&toelement=") %>" target="_blank">View PDF</a></p>
        <asp:ImageButton ID="imgGridSwitch4" runat="server" AlternateText="Snap to Grid" />
        <x8:UltraChart ID="radChartResults" runat="server" />
        <x3:RadGrid ID="radGridResults" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textColNameH" runat="server" />
            <asp:TextBox ID="textColWidthH" runat="server" />
            <asp:TextBox ID="textHeightH" runat="server" />
            <asp:TextBox ID="textMoveColH" runat="server" />
            <asp:TextBox ID="textTargetIndexH" runat="server" />
            <asp:TextBox ID="textWidthH" runat="server" />
        </div>
        <%-- The positions the layout's client script posts back: the toolbox's, each header item's, the grid's and the chart's "top,left". --%>
        <input type="hidden" name="ele_toolbox" value="<%= xmlForm.DocumentElement.GetAttribute("toolboxtop") %>,<%= xmlForm.DocumentElement.GetAttribute("toolboxleft") %>" />
        <% if (dgHeader != null) foreach (System.Xml.XmlNode n in dgHeader.ChildNodes) { System.Xml.XmlElement x = n as System.Xml.XmlElement; if (x == null) continue; %>
        <input type="hidden" name="ele_<%= x.Name %>" value="<%= x.GetAttribute("top") %>,<%= x.GetAttribute("left") %>" />
        <% } %>
        <% if (dgNode != null) { %><input type="hidden" name="ele_<%= dgNode.Name %>" value="<%= dgNode.GetAttribute("top") %>,<%= dgNode.GetAttribute("left") %>" />
        <input type="hidden" name="ele_<%= dgNode.Name %>_chart" value="<%= dgNode.GetAttribute("charttop") %>,<%= dgNode.GetAttribute("chartleft") %>" /><% } %>
        <input type="submit" name="btnSave" value="Save" />
    </form>
</body>
</html>
