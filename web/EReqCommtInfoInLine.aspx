<%@ Page Language="C#" AutoEventWireup="true" Inherits="EReqCommtInfo" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="lbReqId" runat="server" /> <asp:TextBox ID="textReqId" runat="server" /><br />
        Date <asp:TextBox ID="textDate" runat="server" /><br />
        Subject <asp:TextBox ID="textSubject" runat="server" /><br />
        <asp:Label ID="lbComment" runat="server" /> <asp:TextBox ID="textComments" runat="server" /> <telerik:RadEditor ID="htmlComment" runat="server" /><br />
        <asp:Label ID="lbEUserAuthor" runat="server" /> <asp:TextBox ID="textEUserAuthor" runat="server" /><br />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" /> <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <div style="display:none">
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_usergroupH" runat="server" />
            <asp:TextBox ID="sys_userH" runat="server" />
        </div>
    </form>
</body>
</html>
