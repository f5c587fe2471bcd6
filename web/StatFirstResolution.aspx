<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatFirstResolution" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igedit:WebDatePicker ID="dpFrom" runat="server"></igedit:WebDatePicker>
        <igedit:WebDatePicker ID="dpTo" runat="server"></igedit:WebDatePicker>
        <asp:Label ID="lbAnalGrp" runat="server" />
        <asp:Label ID="lbComp" runat="server" />
        <asp:TextBox ID="tbComp" runat="server" />
        <asp:PlaceHolder ID="phComp" runat="server" />
        <asp:Label ID="lbDept" runat="server" />
        <asp:Label ID="lbSite" runat="server" />
        <asp:TextBox ID="tbGrp" runat="server" />
        <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
        <asp:TextBox ID="sys_company_idH" runat="server" />
        <asp:TextBox ID="tbDept" runat="server" />
        <asp:TextBox ID="sys_eclient_idH" runat="server" />
        <asp:TextBox ID="tbSite" runat="server" />
        <asp:TextBox ID="sys_siteidH" runat="server" />
        <telerik:RadGrid ID="dgResult" runat="server" OnColumnResized="dgResult_ColumnResized"></telerik:RadGrid>
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="imgRun" OnClick="imgRun_Click" />
    </form>
</body>
</html>
