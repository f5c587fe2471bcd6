<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatByCom" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_assignedtoanalgroup', 'sys_siteid', 'sys_assignedto'], arrClientID = ['tbGrp', 'tbSite', 'tbAnalyst'];</script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="From" />
        <igedit:WebDatePicker ID="dpFrom" runat="server" />
        <asp:Label ID="lbAnalyst" runat="server" />
        <asp:TextBox ID="tbAnalyst" runat="server" />
        <a href="javascript:selectuser('tbAnalyst');">Select <%=Application["appuserterm"]%></a>
        <asp:Label ID="Label2" runat="server" Text="To" />
        <igedit:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbAnalGrp" runat="server" />
        <asp:TextBox ID="tbGrp" runat="server" />
        <a href="javascript:selectanalgroup('tbGrp');">Select <%=Application["appuserterm"]%> Group</a>
        <asp:Label ID="lbSite" runat="server" />
        <asp:TextBox ID="tbSite" runat="server" />
        <a href="javascript:selectsite('tbSite');">Select <%=Application["appsiteterm"]%></a>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        Group By <igl:WebDropDown ID="ddGrpBy" runat="server" OnValueChanged="ddGrpBy_ValueChanged" />
        <igchart:UltraChart ID="chartReq" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
