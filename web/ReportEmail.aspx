<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportEmail" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Report E-mail</h3>
        <table>
            <tr><td>Send to</td><td><asp:TextBox ID="textSentto" runat="server" Width="400px" /></td></tr>
            <tr><td>Subject</td><td><asp:TextBox ID="textSubject" runat="server" Width="400px" /></td></tr>
            <tr><td>Body</td><td><telerik:RadEditor ID="htmlBody" runat="server" Width="500px" Height="200px" /></td></tr>
        </table>
        <asp:Label ID="lbEmailMsg" runat="server" ForeColor="Red" /><br />
        <asp:ImageButton ID="btnSaveBody" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnSaveBody_Click" />
    </form>
</body>
</html>
