<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibReqTypeTaskTemplate" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server" />
        <iggrid:WebDataGrid ID="dgTaskTemplateList" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogSelDepend" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnDel_Click" />
    </form>
</body>
</html>
