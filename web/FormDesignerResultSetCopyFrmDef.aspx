<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormDesignerResultSetCopyFrmDef" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igg:WebDataGrid ID="dgUser" runat="server" AutoGenerateColumns="false"><Columns><igg:BoundDataField DataFieldName="sys_username" Key="sys_username"><Header Text="User" /></igg:BoundDataField></Columns></igg:WebDataGrid>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
