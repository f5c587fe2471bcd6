<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCallbackInfo" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">
        // The picked user is kept in the box that the save reads.
        var arrCtrlID = ['sys_username'], arrClientID = ['textUser'];
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" /><br />
        ID <asp:TextBox ID="textID" runat="server" /><br />
        <asp:Label ID="lbProblemID" runat="server" /> <asp:TextBox ID="textProblemID" runat="server" /><br />
        Date <ige:WebDatePicker ID="dateCallback" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
        User <asp:TextBox ID="textUser" runat="server" /> <a href="javascript:selectuser('textUser');">Select <%=Application["appuserterm"]%></a><br />
        Note <asp:TextBox ID="textNote" runat="server" TextMode="MultiLine" /><br />
        <asp:CheckBox ID="chkReminder" runat="server" Text="Reminder" />
        Interval <igl:WebDropDown ID="ddIntvl" runat="server" /><br />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <div style="display:none"><asp:TextBox ID="sys_usernameH" runat="server" /></div>
    </form>
</body>
</html>
