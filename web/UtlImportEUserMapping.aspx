<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlImportEUserMapping" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <asp:Label ID="lbTotal" runat="server" /><br />
            <asp:Label ID="lbValid" runat="server" /><br />
            <asp:Label ID="lbNullPK" runat="server" /><br />
            <asp:Label ID="lbInvalidPK" runat="server" /><br />
            <asp:Label ID="lbInvalidFK" runat="server" /><br />
            <asp:Label ID="lbLicense" runat="server" /><br />
            <asp:Label ID="lbldetails" runat="server" /><br />
            <asp:HyperLink ID="hl" runat="server" Text="Flat Log File" Visible="false" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbTTL" runat="server" />
        <asp:PlaceHolder ID="phMapping" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
