<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeCommtInfo" %>
<%@ Register TagPrefix="x576" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="x695" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">
        // The picked author and group are kept in the boxes that the save reads.
        var arrCtrlID = ['sys_user', 'sys_usergroup'], arrClientID = ['textAuthor', 'textResGrp'];
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="lbChangeId" runat="server" /> <asp:TextBox ID="textChangeId" runat="server" /><br />
        Date <asp:TextBox ID="textDate" runat="server" /><br />
        Subject <asp:TextBox ID="textSubject" runat="server" /><br />
        <asp:Label ID="lbAuthor" runat="server" /> <asp:TextBox ID="textAuthor" runat="server" /> <asp:ImageButton ID="imgSelUser" runat="server" OnClientClick="return selectuser('textAuthor');" /><br />
        <asp:Label ID="lbResGrp" runat="server" /> <asp:TextBox ID="textResGrp" runat="server" /> <asp:ImageButton ID="imgSelGrp" runat="server" OnClientClick="return selectanalgroup('textResGrp');" /><br />
        <asp:Label ID="lbEUserAuthor" runat="server" /> <asp:TextBox ID="textEUserAuthor" runat="server" /><br />
        Visible <x576:WebDropDown ID="ddPublic" runat="server" /><br />
        <asp:Label ID="lbComment" runat="server" /> <x695:RadEditor ID="htmlComment" runat="server" /><br />
        <asp:Label ID="lbUserNotification" runat="server" Text="Notify" /> <x695:RadListBox ID="rlbUserNotification" runat="server" />
        <asp:Label ID="lbSelUser" runat="server" /> <asp:HyperLink ID="hlSelUser" runat="server" Text="Select users to notify" />
        <asp:Label ID="lbSelEUser" runat="server" /> <asp:HyperLink ID="hlSelEUser" runat="server" Text="Select end users to notify" /><br />
        <asp:Label ID="lbFreeInputEmail" runat="server" Text="Email address" /> <asp:TextBox ID="tbFreeInputEmail" runat="server" /> <asp:ImageButton ID="imgAddFreeInputEmail" runat="server" AlternateText="Add" /><br />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" /> <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <div style="display:none">
            <asp:TextBox ID="sys_change_idH" runat="server" />
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_userH" runat="server" />
            <asp:TextBox ID="sys_usergroupH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
