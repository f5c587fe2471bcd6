<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatFirstResolution" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_assignedtoanalgroup', 'sys_company_id', 'sys_eclient_id', 'sys_siteid'], arrClientID = ['tbGrp', 'tbComp', 'tbDept', 'tbSite'];</script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        From <igedit:WebDatePicker ID="dpFrom" runat="server"></igedit:WebDatePicker>
        To <igedit:WebDatePicker ID="dpTo" runat="server"></igedit:WebDatePicker>
        <asp:Label ID="lbComp" runat="server" />
        <asp:TextBox ID="tbComp" runat="server" />
        <asp:PlaceHolder ID="phComp" runat="server"><a href="javascript:selectcom('tbComp');">Select <%=Application["appcompanyterm"]%></a></asp:PlaceHolder>
        <asp:Label ID="lbAnalGrp" runat="server" /> <asp:TextBox ID="tbGrp" runat="server" />
        <a href="javascript:selectanalgroup('tbGrp');">Select <%=Application["appuserterm"]%> Group</a>
        <div style="display:none">
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_eclient_idH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
        </div>
        <asp:Label ID="lbDept" runat="server" /> <asp:TextBox ID="tbDept" runat="server" />
        <a href="javascript:selectdept('tbDept');">Select <%=Application["appeclientterm"]%></a>
        <asp:Label ID="lbSite" runat="server" /> <asp:TextBox ID="tbSite" runat="server" />
        <a href="javascript:selectsite('tbSite');">Select <%=Application["appsiteterm"]%></a>
        <telerik:RadGrid ID="dgResult" runat="server" OnColumnResized="dgResult_ColumnResized"></telerik:RadGrid>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
