<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditROField" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadColorPicker ID="cpField" runat="server" />
        <igl:WebDropDown ID="ddDispLinkField" runat="server" />
        <igl:WebDropDown ID="ddDispTableName" runat="server" OnValueChanged="ddDispTableName_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igl:WebDropDown ID="ddFieldName" runat="server" />
        <igl:WebDropDown ID="ddFont" runat="server" />
        <igl:WebDropDown ID="ddFontSize" runat="server" />
        <igl:WebDropDown ID="ddMasLinkField" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="imgBack" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="imgDel" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgDel_Click" />
        <asp:Label ID="lbDispTable" runat="server" />
        <asp:Label ID="lbMasTable" runat="server" />
        <asp:Label ID="lbTableName" runat="server" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textTop" runat="server" />
        <asp:TextBox ID="textWidth" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="imgSave" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
    </form>
</body>
</html>
