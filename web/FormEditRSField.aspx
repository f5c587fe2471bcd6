<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditRSField" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <asp:Label ID="lbTableName" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <x2:WebDropDown ID="ddDispTableName" runat="server" OnValueChanged="ddDispTableName_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <asp:Label ID="Label9" runat="server" />
        <x2:WebDropDown ID="ddDispFieldName" runat="server" />
        <asp:Label ID="lbMasTable" runat="server" />
        <x2:WebDropDown ID="ddMasLinkField" runat="server" />
        <asp:Label ID="lbDispTable" runat="server" />
        <x2:WebDropDown ID="ddDispLinkField" runat="server" />
        <asp:Panel ID="pnlDispLnk" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <x2:WebDropDown ID="ddFieldName" runat="server" />
        <asp:Panel ID="pnlNormal" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="textHeading" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <x2:WebDropDown ID="ddFont" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <x2:WebDropDown ID="ddFontSize" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <x3:RadColorPicker ID="cpField" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:TextBox ID="textWidth" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="textWidthP" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <x2:WebDropDown ID="ddAlign" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <x2:WebDropDown ID="ddHeaderAlign" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" />
        <asp:Label ID="lbInfo" runat="server" />
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textFieldH" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textGlobalH" runat="server" />
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
