<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeCallbackInfo" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:Label ID="lbChangeID" runat="server" />
        <iglist:WebDropDown ID="ddIntvl" runat="server"></iglist:WebDropDown>
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textID" runat="server" />
        <asp:TextBox ID="textChangeID" runat="server" />
        <igedit:WebDatePicker ID="dateCallback" runat="server" EditModeFormat="yyyy-MM-dd HH:mm"></igedit:WebDatePicker>
        <asp:TextBox ID="textUser" runat="server" />
        <asp:TextBox ID="sys_usernameH" runat="server" />
        <asp:CheckBox ID="chkReminder" runat="server" />
        <asp:TextBox ID="textNote" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
