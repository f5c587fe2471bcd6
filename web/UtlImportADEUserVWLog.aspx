<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlImportADEUserVWLog" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <x0:WebDataGrid ID="dg" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" AlternateText="btnDel" />
    </form>
</body>
</html>
