<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqCallbackInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.EditorControls" TagPrefix="x4" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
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
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></x1:WebDialogWindow>
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" /><br />
        ID <asp:TextBox ID="textID" runat="server" /><br />
        <asp:Label ID="lbReq" runat="server" /> <asp:TextBox ID="textReqID" runat="server" /><br />
        Date <x4:WebDatePicker ID="dateCallback" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
        User <asp:TextBox ID="textUser" runat="server" /> <a href="javascript:selectuser('textUser');">Select <%=Application["appuserterm"]%></a><br />
        Note <asp:TextBox ID="textNote" runat="server" /><br />
        <asp:CheckBox ID="chkReminder" runat="server" Text="Reminder" />
        Interval <x2:WebDropDown ID="ddIntvl" runat="server" /><br />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" AlternateText="Save" />
        <div style="display:none"><asp:TextBox ID="sys_usernameH" runat="server" /></div>
    </form>
</body>
</html>
