<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysChg" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igl:WebDropDown ID="ddRequestedByDef" runat="server" />
        <igl:WebDropDown ID="ddAssgnDef" runat="server" />
        <igl:WebDropDown ID="ddDefStatus" runat="server" />
        <igl:WebDropDown ID="ddDefUrgency" runat="server" />
        <igl:WebDropDown ID="ddDefImpact" runat="server" />
        <igl:WebDropDown ID="ddApprove" runat="server" />
        <igl:WebDropDown ID="ddReject" runat="server" />
        <igl:WebDropDown ID="ddStopWF" runat="server" />
        <igl:WebDropDown ID="ddConfirmApprovalTemp" runat="server" />
        <igl:WebDropDown ID="ddCabTemplatePriority" runat="server" />
        <asp:TextBox ID="textRequestedBySpf" runat="server" />
        <asp:TextBox ID="sys_requestedbyH" runat="server" />
        <asp:TextBox ID="textAssgnSpf" runat="server" />
        <asp:TextBox ID="sys_assignedtoH" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" OnClick="imgBack_Click" />
    </form>
</body>
</html>
