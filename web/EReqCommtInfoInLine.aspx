<%@ Page Language="C#" AutoEventWireup="true" Inherits="EReqCommtInfo" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <telerik:RadEditor ID="htmlComment" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" />
        <asp:Label ID="lbComment" runat="server" />
        <asp:Label ID="lbEUserAuthor" runat="server" />
        <asp:Label ID="lbReqId" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="sys_eusernameH" runat="server" />
        <asp:TextBox ID="sys_usergroupH" runat="server" />
        <asp:TextBox ID="sys_userH" runat="server" />
        <asp:TextBox ID="textComments" runat="server" />
        <asp:TextBox ID="textDate" runat="server" />
        <asp:TextBox ID="textEUserAuthor" runat="server" />
        <asp:TextBox ID="textReqId" runat="server" />
        <asp:TextBox ID="textSubject" runat="server" />
    </form>
</body>
</html>
