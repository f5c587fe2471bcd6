<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskInfo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        ID <asp:Label ID="lbId" runat="server" /> <asp:Label ID="lbStatus" runat="server" /><br />
        <%=Application["apprequestterm"]%> ID <asp:TextBox ID="tbxReqId" runat="server" /><br />
        Problem ID <asp:TextBox ID="tbxProblemId" runat="server" /><br />
        Type <asp:DropDownList ID="ddType" runat="server" /><br />
        Assigned To <asp:DropDownList ID="ddUser" runat="server" /><br />
        Description <asp:TextBox ID="tbxDesc" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /><br />
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnComplete" runat="server" Text="Complete" OnClick="btnComplete_Click" />
        <p><asp:Label ID="lbMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
