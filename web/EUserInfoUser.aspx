<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserInfoUser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <style id="StyleArea" runat="server" type="text/css"></style>
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_eclient_idH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_eusername_idH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:Label ID="Label1" runat="server" Text="File" />
        <asp:FileUpload ID="fuMain" runat="server" />
        <asp:Label ID="lbMSGAttach" runat="server" />
        <asp:ImageButton ID="btnUpload" runat="server" AlternateText="Upload" OnClick="btnUpload_Click" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
    </form>
</body>
</html>
