<%@ Page Language="C#" AutoEventWireup="true" Inherits="QAItems" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <telerik:RadListBox ID="RadListBoxDestination" runat="server" />
        <telerik:RadListBox ID="RadListBoxSource" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
