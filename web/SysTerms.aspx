<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysTerms" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <% if (bRefresh) { %><script type="text/javascript">if (window.parent && window.parent.frames["banner"]) window.parent.frames["banner"].location.reload();</script><% } %>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Terms</h3>
        <table>
            <tr><td>Analyst</td><td><asp:TextBox ID="textUserTerm" runat="server" /></td></tr>
            <tr><td>Request</td><td><asp:TextBox ID="textReqTerm" runat="server" /></td></tr>
            <tr><td>End User</td><td><asp:TextBox ID="textEUserTerm" runat="server" /></td></tr>
            <tr><td>Request Type</td><td><asp:TextBox ID="textReqTypeTerm" runat="server" /></td></tr>
            <tr><td>Department</td><td><asp:TextBox ID="textDeptTerm" runat="server" /></td></tr>
            <tr><td>Task</td><td><asp:TextBox ID="textActTerm" runat="server" /></td></tr>
            <tr><td>Site</td><td><asp:TextBox ID="textSiteTerm" runat="server" /></td></tr>
            <tr><td>Task Type</td><td><asp:TextBox ID="textActTypeTerm" runat="server" /></td></tr>
            <tr><td>Company</td><td><asp:TextBox ID="textComTerm" runat="server" /></td></tr>
            <tr><td>Comment</td><td><asp:TextBox ID="textCommTerm" runat="server" /></td></tr>
            <tr><td>Priority</td><td><asp:TextBox ID="textPriorityTerm" runat="server" /></td></tr>
            <tr><td>Survey</td><td><asp:TextBox ID="textSurTerm" runat="server" /></td></tr>
            <tr><td>Solution</td><td><asp:TextBox ID="textSoluTerm" runat="server" /></td></tr>
            <tr><td>Self Service</td><td><asp:TextBox ID="tbSelfServiceTerm" runat="server" /></td></tr>
        </table>
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" /><br />
        <asp:ImageButton ID="imgBack" runat="server" ToolTip="Back" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" OnClick="imgBack_Click" />
        <asp:ImageButton ID="imgSave" runat="server" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
