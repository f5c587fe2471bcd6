<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibTaskTypes" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="btnDelete" runat="server" OnClick="btnDelete_Click" />
        <ig:WebDialogWindow ID="dialogDelete" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRootPrompt" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbAddMsg" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:Label ID="lbMsg2" runat="server" />
        <asp:Label ID="lbName" runat="server" />
        <asp:Label ID="lbPrompt" runat="server" />
        <asp:Label ID="lbRootTypeMSG" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textTypeName" runat="server" />
        <ignav:WebDataTree ID="treeTaskTypes" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Update" OnClick="btnUpdate_Click" />
        <asp:ImageButton ID="btnDeleteClient" runat="server" AlternateText="DeleteClient" OnClick="btnDeleteClient_Click" />
    </form>
</body>
</html>
