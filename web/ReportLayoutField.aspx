<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutField" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="Label1" runat="server" Text="Field" />
        <asp:Label ID="lbFieldName" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Heading" />
        <asp:TextBox ID="textHeading" runat="server" /><br />
        <asp:Label ID="Label5" runat="server" Text="Font" />
        <x2:WebDropDown ID="ddFont" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" Text="Font Size" />
        <x2:WebDropDown ID="ddFontSize" runat="server" /><br />
        <asp:Label ID="Label7" runat="server" Text="Color" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <x3:RadColorPicker ID="cpField" runat="server" /><br />
        <asp:Label ID="Label11" runat="server" Text="Width" />
        <asp:TextBox ID="textWidth" runat="server" />
        <asp:Label ID="Label8" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Align" />
        <x2:WebDropDown ID="ddAlign" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Heading Align" />
        <x2:WebDropDown ID="ddHeaderAlign" runat="server" /><br />
        <asp:Label ID="Label9" runat="server" Text="Show Filter" />
        <asp:CheckBox ID="chkFilter" runat="server" /><br />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:Label ID="lbInfo" runat="server" />
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden" />
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFieldH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textGlobalH" runat="server" />
        </div>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
