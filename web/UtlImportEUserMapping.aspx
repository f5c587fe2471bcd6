<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlImportEUserMapping" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hl" runat="server" Text="Flat Log File" Visible="false" />
        <asp:Label ID="lbInvalidFK" runat="server" />
        <asp:Label ID="lbInvalidPK" runat="server" />
        <asp:Label ID="lbLicense" runat="server" />
        <asp:Label ID="lbNullPK" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbTotal" runat="server" />
        <asp:Label ID="lbValid" runat="server" />
        <asp:Label ID="lbldetails" runat="server" />
        <asp:PlaceHolder ID="phMapping" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
