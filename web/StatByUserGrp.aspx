<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatByUserGrp" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_company_id', 'sys_eclient_id', 'sys_siteid', 'sys_assignedto'], arrClientID = ['tbComp', 'tbDept', 'tbSite', 'tbAnalyst'];</script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="From" />
        <ige:WebDatePicker ID="dpFrom" runat="server" />
        <asp:Label ID="lbAnalyst" runat="server" />
        <asp:TextBox ID="tbAnalyst" runat="server" />
        <a href="javascript:selectuser('tbAnalyst');">Select <%=Application["appuserterm"]%></a>
        <asp:Label ID="Label2" runat="server" Text="To" />
        <ige:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbDept" runat="server" />
        <asp:TextBox ID="tbDept" runat="server" />
        <a href="javascript:selectdept('tbDept');">Select <%=Application["appeclientterm"]%></a>
        <asp:Label ID="lbSite" runat="server" />
        <asp:TextBox ID="tbSite" runat="server" />
        <a href="javascript:selectsite('tbSite');">Select <%=Application["appsiteterm"]%></a>
        <asp:Label ID="lbComp" runat="server" />
        <asp:TextBox ID="tbComp" runat="server" />
        <asp:PlaceHolder ID="phComp" runat="server"><a href="javascript:selectcom('tbComp');">Select <%=Application["appcompanyterm"]%></a></asp:PlaceHolder>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        Group By <igl:WebDropDown ID="ddGrpBy" runat="server" OnValueChanged="ddGrpBy_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igchart:UltraChart ID="chartReq" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_eclient_idH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
    </form>
</body>
</html>
