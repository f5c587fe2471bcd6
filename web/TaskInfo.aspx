<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>ID</td><td><asp:Label ID="lbId" runat="server" /> <asp:Label ID="lbStatus" runat="server" /></td></tr>
            <tr><td><%=Application["apprequestterm"]%> ID</td><td><asp:TextBox ID="tbxReqId" runat="server" /></td></tr>
            <tr><td>Problem ID</td><td><asp:TextBox ID="tbxProblemId" runat="server" /></td></tr>
            <tr><td>Type</td><td><asp:DropDownList ID="ddType" runat="server" /></td></tr>
            <tr><td>Assigned To</td><td><asp:DropDownList ID="ddUser" runat="server" /></td></tr>
            <tr><td>Description</td><td><asp:TextBox ID="tbxDesc" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnComplete" runat="server" Text="Complete" OnClick="btnComplete_Click" />
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
