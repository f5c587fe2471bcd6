<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_eclient_idH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <style id="StyleArea" runat="server" type="text/css"></style>
    </form>
</body>
</html>
