<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImpADFilter" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:ImageButton ID="imgSaveSel" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSaveSel_Click" />
        <ignav:WebDataTree ID="treeADUsers" runat="server" CheckBoxMode="TriState" />
        <asp:Label ID="lbOpMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <asp:Label ID="lbTotal" runat="server" /><br />
            <asp:Label ID="lbValid" runat="server" /><br />
            <asp:Label ID="lbNullPK" runat="server" /><br />
            <asp:Label ID="lbInvalidPK" runat="server" /><br />
            <asp:Label ID="lbFilterout" runat="server" /><br />
            <asp:Label ID="lbLicense" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialoMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lblMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:ImageButton ID="imgViewLog" runat="server" AlternateText="View Log" ToolTip="View Log" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgViewLog_Click" />
    </form>
</body>
</html>
