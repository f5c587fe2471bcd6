<%@ Page Language="C#" AutoEventWireup="true" Inherits="QAItems" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <telerik:RadListBox ID="RadListBoxSource" runat="server" TransferToID="RadListBoxDestination" Height="300px" />
        <telerik:RadListBox ID="RadListBoxDestination" runat="server" Height="300px" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
