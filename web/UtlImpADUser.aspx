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
        <asp:ImageButton ID="imgSaveSel" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSaveSel_Click" />
        <asp:ImageButton ID="imgImport" runat="server" AlternateText="Import" ToolTip="Import" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgImport_Click" />
        <ignav:WebDataTree ID="treeADUsers" runat="server" CheckBoxMode="TriState" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <asp:Label ID="lbTotal" runat="server" /><br />
            <asp:Label ID="lbValid" runat="server" /><br />
            <asp:Label ID="lbNullPK" runat="server" /><br />
            <asp:Label ID="lbInvalidPK" runat="server" /><br />
            <asp:Label ID="lbFilterout" runat="server" /><br />
            <asp:Label ID="lbLicense" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg2" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:ImageButton ID="imgViewLog" runat="server" AlternateText="View Log" OnClick="imgViewLog_Click" />
    </form>
</body>
</html>
