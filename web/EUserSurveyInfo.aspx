<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserSurveyInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <style id="StyleArea" runat="server" type="text/css"></style>
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textChgAllowed" runat="server" />
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_asset_locationH" runat="server" />
            <asp:TextBox ID="sys_usernameH" runat="server" />
            <asp:TextBox ID="sys_actiontype_idH" runat="server" />
            <asp:TextBox ID="sys_request_idH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
