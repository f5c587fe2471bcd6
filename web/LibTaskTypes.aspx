<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibTaskTypes" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnDeleteClient" runat="server" AlternateText="Delete" OnClick="btnDeleteClient_Click" />
        <ignav:WebDataTree ID="treeTaskTypes" runat="server" />
        <asp:Label ID="lbName" runat="server" />
        <asp:TextBox ID="textTypeName" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Update" OnClick="btnUpdate_Click" />
        <asp:Label ID="lbAddMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogDelete" runat="server"><ContentPane><Template>
            <asp:Label ID="lbPrompt" runat="server" />
            <asp:Label ID="lbMSG" runat="server" />
            <asp:ImageButton ID="btnDelete" runat="server" AlternateText="Delete" OnClick="btnDelete_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg2" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRootPrompt" runat="server"><ContentPane><Template>
            <asp:Label ID="lbRootTypeMSG" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
