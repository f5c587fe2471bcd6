<%@ Page Language="C#" AutoEventWireup="true" Inherits="EChgCommtInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HiddenField ID="hdnSomeField" runat="server" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="lbChgId" runat="server" /> <asp:TextBox ID="textChgId" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Date" /> <asp:TextBox ID="textDate" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Subject" /> <asp:TextBox ID="textSubject" runat="server" /><br />
        <asp:Label ID="lbComment" runat="server" /> <asp:TextBox ID="textComments" runat="server" /> <x3:RadEditor ID="htmlComment" runat="server" /><br />
        <asp:Label ID="lbEUserAuthor" runat="server" /> <asp:TextBox ID="textEUserAuthor" runat="server" /><br />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" /> <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <div style="display:none">
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_userH" runat="server" />
            <asp:TextBox ID="sys_usergroupH" runat="server" />
        </div>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
