<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImpADFilter" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:ImageButton ID="imgSaveSel" runat="server" AlternateText="imgSaveSel" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSaveSel_Click" />
        <ignav:WebDataTree ID="treeADUsers" runat="server" CheckBoxMode="TriState" />
        <asp:Label ID="lbOpMsg" runat="server" />
        <asp:Label ID="lbTotal" runat="server" />
        <asp:Label ID="lbValid" runat="server" />
        <asp:Label ID="lbNullPK" runat="server" />
        <asp:Label ID="lbInvalidPK" runat="server" />
        <asp:Label ID="lbFilterout" runat="server" />
        <asp:Label ID="lbLicense" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:Label ID="lblMsg" runat="server" />
        <ig:WebDialogWindow ID="dialoMsg" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:ImageButton ID="imgViewLog" runat="server" AlternateText="imgViewLog" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgViewLog_Click" />
    </form>
</body>
</html>
