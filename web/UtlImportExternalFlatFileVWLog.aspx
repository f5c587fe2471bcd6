<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportExternalFlatFileVWLog" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="btnDel" OnClick="btnDel_Click" />
    </form>
</body>
</html>
