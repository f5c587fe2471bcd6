<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImpADUser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbOpMsg" runat="server" />
        <asp:ImageButton ID="imgSaveSel" runat="server" AlternateText="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSaveSel_Click" />
        <asp:ImageButton ID="imgImport" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgImport_Click" />
        <ignav:WebDataTree ID="treeADUsers" runat="server" CheckBoxMode="TriState" />
        <asp:Label ID="lbTotal" runat="server" />
        <asp:Label ID="lbValid" runat="server" />
        <asp:Label ID="lbNullPK" runat="server" />
        <asp:Label ID="lbInvalidPK" runat="server" />
        <asp:Label ID="lbFilterout" runat="server" />
        <asp:Label ID="lbLicense" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbMsg2" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:ImageButton ID="imgViewLog" runat="server" AlternateText="ViewLog" OnClick="imgViewLog_Click" />
    </form>
</body>
</html>
