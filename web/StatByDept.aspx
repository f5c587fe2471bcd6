<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatByDept" %>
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
    <script type="text/javascript">var arrCtrlID = ['sys_assignedtoanalgroup', 'sys_company_id', 'sys_siteid', 'sys_assignedto'], arrClientID = ['tbGrp', 'tbComp', 'tbSite', 'tbAnalyst'];</script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igchart:UltraChart ID="chartReq" runat="server" />
        Group By <igl:WebDropDown ID="ddGrpBy" runat="server" OnValueChanged="ddGrpBy_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        From <ige:WebDatePicker ID="dpFrom" runat="server" />
        To <ige:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
        </div>
        <asp:Label ID="lbAnalyst" runat="server" /> <asp:TextBox ID="tbAnalyst" runat="server" /> <a href="javascript:selectuser('tbAnalyst');">Select <%=Application["appuserterm"]%></a>
        <asp:Label ID="lbComp" runat="server" /> <asp:TextBox ID="tbComp" runat="server" />
        <asp:PlaceHolder ID="phComp" runat="server"><a href="javascript:selectcom('tbComp');">Select <%=Application["appcompanyterm"]%></a></asp:PlaceHolder>
        <asp:Label ID="lbAnalGrp" runat="server" /> <asp:TextBox ID="tbGrp" runat="server" />
        <a href="javascript:selectanalgroup('tbGrp');">Select <%=Application["appuserterm"]%> Group</a>
        <asp:Label ID="lbSite" runat="server" /> <asp:TextBox ID="tbSite" runat="server" />
        <a href="javascript:selectsite('tbSite');">Select <%=Application["appsiteterm"]%></a>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
