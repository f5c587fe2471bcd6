<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGAnalGroup" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.Web.UI.NavigationControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" />
        <asp:CheckBox ID="chkAAISite" runat="server" />
        <asp:CheckBox ID="chkBlkEmail" runat="server" />
        <igl:WebDropDown ID="ddMailGrp" runat="server" />
        <igl:WebDropDown ID="ddMailGrpEvry" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <igg:WebDataGrid ID="dgSiteList" runat="server" />
        <igg:WebDataGrid ID="dgSiteListWithoutCom" runat="server" />
        <igg:WebDataGrid ID="dgUserList" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogRequestTypes" runat="server" />
        <ig:WebDialogWindow ID="dialogSelSite" runat="server" />
        <ig:WebDialogWindow ID="dialogSelUser" runat="server" />
        <asp:Label ID="lbAAISite" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:Label ID="lbMailGrp" runat="server" />
        <asp:Label ID="lbMailGrpEvry" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:Label ID="lbName" runat="server" />
        <asp:Label ID="lbResNotfGrp" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textEsc1" runat="server" />
        <asp:TextBox ID="textEsc2" runat="server" />
        <asp:TextBox ID="textEsc3" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:TextBox ID="textNameH" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:TextBox ID="textReqOver" runat="server" />
        <asp:TextBox ID="textRes" runat="server" />
        <ignav:WebDataTree ID="treeRequestTypes" runat="server" />
    </form>
</body>
</html>
