<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatByReqTypeParent" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_siteid'], arrClientID = ['tbSite'];</script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igchart:UltraChart ID="chartReq" runat="server" />
        <asp:Label ID="lblReqTypeDepth" runat="server" /> <igl:WebDropDown ID="ddTop" runat="server" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        From <igedit:WebDatePicker ID="dpFrom" runat="server" />
        To <igedit:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_requesttype_idH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
        </div>
        <asp:Label ID="lbSite" runat="server" /> <asp:TextBox ID="tbSite" runat="server" />
        <a href="javascript:selectsite('tbSite');">Select <%=Application["appsiteterm"]%></a>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
