<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeCallbackInfo" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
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
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        Callback ID <asp:TextBox ID="textID" runat="server" /><br />
        <asp:Label ID="lbChangeID" runat="server" /> <asp:TextBox ID="textChangeID" runat="server" /><br />
        Callback Date <igedit:WebDatePicker ID="dateCallback" runat="server" EditModeFormat="yyyy-MM-dd HH:mm"></igedit:WebDatePicker><br />
        User to remind <asp:TextBox ID="textUser" runat="server" /> <a href="javascript:selectuser('textUser');">Select <%=Application["appuserterm"]%></a><br />
        <div style="display:none"><asp:TextBox ID="sys_usernameH" runat="server" /></div>
        <asp:CheckBox ID="chkReminder" runat="server" Text="Reminder" /> <iglist:WebDropDown ID="ddIntvl" runat="server"></iglist:WebDropDown><br />
        Note <asp:TextBox ID="textNote" runat="server" /><br />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
