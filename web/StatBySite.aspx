<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatBySite" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_assignedtoanalgroup', 'sys_company_id', 'sys_eclient_id', 'sys_assignedto'], arrClientID = ['tbGrp', 'tbComp', 'tbDept', 'tbAnalyst'];</script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        Group By <iglist:WebDropDown ID="ddGrpBy" runat="server" OnValueChanged="ddGrpBy_ValueChanged"></iglist:WebDropDown>
        <asp:Label ID="lbTTL" runat="server" />
        From <igedit:WebDatePicker ID="dpFrom" runat="server"></igedit:WebDatePicker>
        To <igedit:WebDatePicker ID="dpTo" runat="server"></igedit:WebDatePicker>
        <asp:Label ID="lbComp" runat="server" />
        <asp:TextBox ID="tbComp" runat="server" />
        <asp:PlaceHolder ID="phComp" runat="server"><a href="javascript:selectcom('tbComp');">Select <%=Application["appcompanyterm"]%></a></asp:PlaceHolder>
        <asp:Label ID="lbAnalyst" runat="server" />
        <asp:TextBox ID="tbAnalyst" runat="server" />
        <a href="javascript:selectuser('tbAnalyst');">Select <%=Application["appuserterm"]%></a>
        <div style="display:none">
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_eclient_idH" runat="server" />
        </div>
        <asp:Label ID="lbAnalGrp" runat="server" /> <asp:TextBox ID="tbGrp" runat="server" />
        <a href="javascript:selectanalgroup('tbGrp');">Select <%=Application["appuserterm"]%> Group</a>
        <asp:Label ID="lbDept" runat="server" /> <asp:TextBox ID="tbDept" runat="server" />
        <a href="javascript:selectdept('tbDept');">Select <%=Application["appeclientterm"]%></a>
        <igchart:UltraChart ID="chartReq" runat="server"></igchart:UltraChart>
        <telerik:RadGrid ID="dgResult" runat="server" OnColumnResized="dgResult_ColumnResized"></telerik:RadGrid>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
