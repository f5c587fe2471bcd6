<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCallbackInfo" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" />
        <asp:Label ID="lbProblemID" runat="server" />
        <igl:WebDropDown ID="ddIntvl" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textID" runat="server" />
        <asp:TextBox ID="textProblemID" runat="server" />
        <ige:WebDatePicker ID="dateCallback" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" />
        <asp:TextBox ID="textUser" runat="server" />
        <asp:TextBox ID="sys_usernameH" runat="server" />
        <asp:CheckBox ID="chkReminder" runat="server" />
        <asp:TextBox ID="textNote" runat="server" TextMode="MultiLine" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
