<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibReqTemplateInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_asset_idH" runat="server" />
            <asp:TextBox ID="sys_asset_locationH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_ownedbyH" runat="server" />
            <asp:TextBox ID="sys_requestparent_idH" runat="server" />
            <asp:TextBox ID="sys_requesttype_idH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_solution_idH" runat="server" />
            <asp:TextBox ID="textTabCIdH" runat="server" />
        </div>
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <asp:ImageButton ID="sys_button1" runat="server" AlternateText="Save" OnClick="sys_button1_Click" />
    </form>
</body>
</html>
