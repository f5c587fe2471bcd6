<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysDBConn" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogConfirm" runat="server" />
        <asp:Label ID="lblDataBaseValue" runat="server" />
        <asp:Label ID="lblServerValue" runat="server" />
        <asp:Label ID="lblUserValue" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        Backup Path <asp:TextBox ID="textBackupPath" runat="server" /><br />
        Server <asp:TextBox ID="textDBConn" runat="server" /><br />
        Database <asp:TextBox ID="textDBName" runat="server" /><br />
        Password <asp:TextBox ID="textDBPass" runat="server" TextMode="Password" /><br />
        User <asp:TextBox ID="textDBUser" runat="server" /><br />
        <asp:ImageButton ID="btnSave" runat="server" AlternateText="Save" OnClick="btnSave_Click" />
        <asp:ImageButton ID="imgBackupDB" runat="server" AlternateText="Backup" OnClick="imgBackupDB_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
