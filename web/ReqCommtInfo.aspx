<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqCommtInfo" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">
        // The picked author, end user and group are kept in the boxes that the save reads.
        var arrCtrlID = ['sys_user', 'sys_eusername', 'sys_usergroup'], arrClientID = ['textAuthor', 'textEUserAuthor', 'textResGrp'];
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" /><br />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbReqId" runat="server" /> <asp:TextBox ID="textReqId" runat="server" /><br />
        Date <asp:TextBox ID="textDate" runat="server" /><br />
        Subject <asp:TextBox ID="textSubject" runat="server" /><br />
        <asp:Label ID="lbComment" runat="server" /> <asp:TextBox ID="textComments" runat="server" />
        <telerik:RadEditor ID="htmlComment" runat="server" /><br />
        <asp:Label ID="lbAuthor" runat="server" /> <asp:TextBox ID="textAuthor" runat="server" />
        <asp:ImageButton ID="imgSelUser" runat="server" OnClientClick="return selectuser('textAuthor');" AlternateText="imgSelUser" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" /><br />
        <asp:Label ID="lbEUserAuthor" runat="server" /> <asp:TextBox ID="textEUserAuthor" runat="server" />
        <asp:ImageButton ID="imgSelEUser" runat="server" OnClientClick="return selectenduser('textEUserAuthor');" AlternateText="imgSelEUser" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" /><br />
        <asp:Label ID="lbResGrp" runat="server" /> <asp:TextBox ID="textResGrp" runat="server" />
        <asp:ImageButton ID="imgSelGrp" runat="server" OnClientClick="return selectanalgroup('textResGrp');" AlternateText="imgSelGrp" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" /><br />
        Private/Public <igl:WebDropDown ID="ddPublic" runat="server" /><br />
        <asp:Label ID="lbUserNotification" runat="server" Text="Notify" /> <telerik:RadListBox ID="rlbUserNotification" runat="server" />
        <asp:Label ID="lbSelUser" runat="server" /> <asp:HyperLink ID="hlSelUser" runat="server" Text="Select users to notify" />
        <asp:Label ID="lbSelEUser" runat="server" /> <asp:HyperLink ID="hlSelEUser" runat="server" Text="Select end users to notify" /><br />
        <asp:Label ID="lbFreeInputEmail" runat="server" Text="Email" /> <asp:TextBox ID="tbFreeInputEmail" runat="server" />
        <asp:ImageButton ID="imgAddFreeInputEmail" runat="server" AlternateText="Add" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" /><br />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
        <div style="display:none">
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_request_idH" runat="server" />
            <asp:TextBox ID="sys_userH" runat="server" />
            <asp:TextBox ID="sys_usergroupH" runat="server" />
        </div>
    </form>
</body>
</html>
