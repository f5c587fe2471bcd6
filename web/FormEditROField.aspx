<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditROField" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textSrchFormH" runat="server" />
        </div>
        Table <asp:Label ID="lbTableName" runat="server" /><br />
        Display Table <igl:WebDropDown ID="ddDispTableName" runat="server" OnValueChanged="ddDispTableName_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Field <igl:WebDropDown ID="ddFieldName" runat="server" /><br />
        <asp:Label ID="lbMasTable" runat="server" Text="Master Table Link" />
        <igl:WebDropDown ID="ddMasLinkField" runat="server" /><br />
        <asp:Label ID="lbDispTable" runat="server" Text="Display Table Link" />
        <igl:WebDropDown ID="ddDispLinkField" runat="server" /><br />
        Left <asp:TextBox ID="textLeft" runat="server" /><br />
        Top <asp:TextBox ID="textTop" runat="server" /><br />
        Width <asp:TextBox ID="textWidth" runat="server" /><br />
        Font <igl:WebDropDown ID="ddFont" runat="server" /><br />
        Font Size <igl:WebDropDown ID="ddFontSize" runat="server" /><br />
        Color <asp:TextBox ID="textFieldColor" runat="server" />
        <telerik:RadColorPicker ID="cpField" runat="server" /><br />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" ToolTip="Back" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" ToolTip="Delete" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
    </form>
</body>
</html>
