<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCommtInfo" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">
        // The picked problem, author and group are kept in the boxes that the save reads.
        var arrCtrlID = ['sys_problem_id', 'sys_user', 'sys_usergroup'], arrClientID = ['textProblemId', 'textAuthor', 'textResGrp'];
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" /><br />
        <asp:Label ID="lbProblemId" runat="server" />
        <asp:TextBox ID="textProblemId" runat="server" />
        <asp:ImageButton ID="imgSelProblemId" runat="server" AlternateText="Select Problem" OnClientClick="return selectproblem('textProblemId');" /><br />
        <asp:Label ID="Label1" runat="server" Text="Date" />
        <asp:TextBox ID="textDate" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Subject" />
        <asp:TextBox ID="textSubject" runat="server" /><br />
        <asp:Label ID="lbComment" runat="server" />
        <telerik:RadEditor ID="htmlComment" runat="server" /><br />
        <asp:Label ID="lbAuthor" runat="server" />
        <asp:TextBox ID="textAuthor" runat="server" />
        <asp:ImageButton ID="imgSelUser" runat="server" OnClientClick="return selectuser('textAuthor');" /><br />
        <asp:Label ID="lbUserNotification" runat="server" Text="Notify" />
        <telerik:RadListBox ID="rlbUserNotification" runat="server" /><br />
        <asp:Label ID="lbResGrp" runat="server" />
        <asp:TextBox ID="textResGrp" runat="server" />
        <asp:ImageButton ID="imgSelGrp" runat="server" OnClientClick="return selectanalgroup('textResGrp');" /><br />
        <asp:Label ID="lbSelUser" runat="server" />
        <asp:HyperLink ID="hlSelUser" runat="server" Text="Select users to notify" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="lbSelEUser" runat="server" />
        <asp:HyperLink ID="hlSelEUser" runat="server" Text="Select end users to notify" />
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="Label6" runat="server" /><br />
        <asp:Label ID="lbFreeInputEmail" runat="server" Text="Email" />
        <asp:TextBox ID="tbFreeInputEmail" runat="server" />
        <asp:ImageButton ID="imgAddFreeInputEmail" runat="server" AlternateText="Add" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_userH" runat="server" />
            <asp:TextBox ID="sys_usergroupH" runat="server" />
            <asp:TextBox ID="sys_problem_idH" runat="server" />
            <asp:TextBox ID="UserFieldH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
