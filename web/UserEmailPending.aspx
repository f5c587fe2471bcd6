<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserEmailPending" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbMailMsg" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <div style="display:none">
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
            <asp:TextBox ID="textOP" runat="server" />
            <asp:TextBox ID="textNameH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
