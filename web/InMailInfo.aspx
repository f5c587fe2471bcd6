<%@ Page Language="C#" AutoEventWireup="true" Inherits="InMailInfo" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:Label ID="lbSelReq" runat="server" />
        <igl:WebDropDown ID="ddReqClass" runat="server" OnValueChanged="ddReqClass_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        <asp:Label ID="Label1" runat="server" Text="From" />
        <asp:Label ID="lbFromName" runat="server" />
        <asp:Label ID="lbFromEmail" runat="server" />
        <asp:Label ID="lbEUser" runat="server" />
        <asp:Label ID="lbNoEUser" runat="server" />
        <asp:HyperLink ID="hlHBEUser" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Date" />
        <asp:Label ID="lbDate" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Subject" />
        <asp:Label ID="lbSubject" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Message" />
        <telerik:RadEditor ID="edtMsg" runat="server" />
    </form>
</body>
</html>
