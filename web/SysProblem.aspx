<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysProblem" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <iglist:WebDropDown ID="ddLoggedByDef" runat="server"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddAssgnDef" runat="server"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddDefStatus" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbDefPriority" runat="server" />
        <iglist:WebDropDown ID="ddDefPriority" runat="server"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddDefUrgency" runat="server"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddDefImpact" runat="server"></iglist:WebDropDown>
        <asp:TextBox ID="textLoggedBySpf" runat="server" />
        <asp:TextBox ID="sys_loggedbyH" runat="server" />
        <asp:TextBox ID="textAssgnSpf" runat="server" />
        <asp:TextBox ID="sys_assignedtoH" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="imgSave" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="imgBack" OnClick="imgBack_Click" />
    </form>
</body>
</html>
