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
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" />
        <asp:Label ID="lbProblemId" runat="server" />
        <asp:TextBox ID="textProblemId" runat="server" />
        <asp:ImageButton ID="imgSelProblemId" runat="server" OnClientClick="return selectproblem('textProblemId');" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="textDate" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="textSubject" runat="server" />
        <asp:Label ID="lbComment" runat="server" />
        <telerik:RadEditor ID="htmlComment" runat="server" />
        <asp:Label ID="lbAuthor" runat="server" />
        <asp:TextBox ID="textAuthor" runat="server" />
        <asp:ImageButton ID="imgSelUser" runat="server" OnClientClick="return selectuser('textAuthor');" />
        <asp:Label ID="lbUserNotification" runat="server" />
        <telerik:RadListBox ID="rlbUserNotification" runat="server" />
        <asp:Label ID="lbResGrp" runat="server" />
        <asp:TextBox ID="textResGrp" runat="server" />
        <asp:ImageButton ID="imgSelGrp" runat="server" OnClientClick="return selectanalgroup('textResGrp');" />
        <asp:Label ID="lbSelUser" runat="server" />
        <asp:HyperLink ID="hlSelUser" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="lbSelEUser" runat="server" />
        <asp:HyperLink ID="hlSelEUser" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="lbFreeInputEmail" runat="server" />
        <asp:TextBox ID="tbFreeInputEmail" runat="server" />
        <asp:ImageButton ID="imgAddFreeInputEmail" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" />
        <asp:TextBox ID="sys_eusernameH" runat="server" />
        <asp:TextBox ID="sys_userH" runat="server" />
        <asp:TextBox ID="sys_usergroupH" runat="server" />
        <asp:TextBox ID="sys_problem_idH" runat="server" />
        <asp:TextBox ID="UserFieldH" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
    </form>
</body>
</html>
