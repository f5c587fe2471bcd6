<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeCommtInfo" %>
<%@ Register TagPrefix="x576" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="x695" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x576:WebDropDown ID="ddPublic" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:HyperLink ID="hlSelEUser" runat="server" />
        <asp:HyperLink ID="hlSelUser" runat="server" />
        <x695:RadEditor ID="htmlComment" runat="server" />
        <asp:ImageButton ID="imgAddFreeInputEmail" runat="server" />
        <asp:ImageButton ID="imgSelGrp" runat="server" />
        <asp:ImageButton ID="imgSelUser" runat="server" />
        <asp:Label ID="lbAuthor" runat="server" />
        <asp:Label ID="lbChangeId" runat="server" />
        <asp:Label ID="lbComment" runat="server" />
        <asp:Label ID="lbEUserAuthor" runat="server" />
        <asp:Label ID="lbFreeInputEmail" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbResGrp" runat="server" />
        <asp:Label ID="lbSelEUser" runat="server" />
        <asp:Label ID="lbSelUser" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbUserNotification" runat="server" />
        <x695:RadListBox ID="rlbUserNotification" runat="server" />
        <asp:TextBox ID="sys_change_idH" runat="server" />
        <asp:TextBox ID="sys_eusernameH" runat="server" />
        <asp:TextBox ID="sys_userH" runat="server" />
        <asp:TextBox ID="sys_usergroupH" runat="server" />
        <asp:TextBox ID="tbFreeInputEmail" runat="server" />
        <asp:TextBox ID="textAuthor" runat="server" />
        <asp:TextBox ID="textChangeId" runat="server" />
        <asp:TextBox ID="textDate" runat="server" />
        <asp:TextBox ID="textEUserAuthor" runat="server" />
        <asp:TextBox ID="textResGrp" runat="server" />
        <asp:TextBox ID="textSubject" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
