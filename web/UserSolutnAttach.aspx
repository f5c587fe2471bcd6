<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserSolutnAttach" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dgAttach" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:FileUpload ID="fuMain" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:TextBox ID="textNameH" runat="server" />
    </form>
</body>
</html>
