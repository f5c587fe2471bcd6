<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqCallbackInfo" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.EditorControls" TagPrefix="x4" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:CheckBox ID="chkReminder" runat="server" />
        <x4:WebDatePicker ID="dateCallback" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" />
        <x2:WebDropDown ID="ddIntvl" runat="server" />
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbReq" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="sys_usernameH" runat="server" />
        <asp:TextBox ID="textID" runat="server" />
        <asp:TextBox ID="textNote" runat="server" />
        <asp:TextBox ID="textReqID" runat="server" />
        <asp:TextBox ID="textUser" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" AlternateText="imgSave" />
    </form>
</body>
</html>
