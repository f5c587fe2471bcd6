<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlExportReqXMLFormat" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:Table ID="tblTag" runat="server" EnableViewState="false" />
        <p>New tag: <asp:TextBox ID="tbxTag" runat="server" /> field <asp:DropDownList ID="ddField" runat="server" />
           <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></p>
        <p>Tag: <asp:DropDownList ID="ddTag" runat="server" />
           <asp:Button ID="btnDel" runat="server" Text="Remove" OnClick="btnDel_Click" /></p>
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
