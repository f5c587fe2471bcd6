<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditComboField" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template><asp:Label ID="lbInfo" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelUser" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
        </div>
        Field <asp:Label ID="lbFieldName" runat="server" />
        <igl:WebDropDown ID="ddFieldName" runat="server" /><br />
        Drop Down List <igl:WebDropDown ID="ddCombo" runat="server" /><br />
        Caption <asp:TextBox ID="textCaption" runat="server" /><br />
        Left <asp:TextBox ID="textLeft" runat="server" /><br />
        Top <asp:TextBox ID="textTop" runat="server" /><br />
        Width <asp:TextBox ID="textWidth" runat="server" /><br />
        Font <igl:WebDropDown ID="ddFont" runat="server" /><br />
        Font Size <igl:WebDropDown ID="ddFontSize" runat="server" /><br />
        Color <asp:TextBox ID="textFieldColor" runat="server" />
        <tk:RadColorPicker ID="cpField" runat="server" /><br />
        Tab Index <asp:TextBox ID="textTabInd" runat="server" /><br />
        Required <asp:CheckBox ID="chkRequired" runat="server" /><br />
        <asp:Label ID="lbRngSrch" runat="server" Text="Range Search" />
        <igl:WebDropDown ID="ddRgnSrch" runat="server" /><br />
        <asp:Label ID="lbReqClose" runat="server" Text="Required to Close" />
        <asp:CheckBox ID="chkReqClose" runat="server" /><br />
        <asp:Label ID="lbReadOnly" runat="server" Text="Read Only" />
        <asp:CheckBox ID="chkReadOnly" runat="server" />
        <asp:Label ID="lbEditUser" runat="server" /><br />
        <asp:Label ID="lbIgnoreBRNew" runat="server" Text="Ignore Business Rules" />
        <asp:CheckBox ID="chkIgnoreBRNew" runat="server" />
        <asp:CheckBox ID="chkIgnoreBRUpd" runat="server" /><br />
        Keep Current Layer <asp:RadioButton ID="radioMTLayer" runat="server" GroupName="layer" Checked="true" /><br />
        <igg:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" ToolTip="Back" ImageUrl="Application_Images/24x24/back_icon_24px.png" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" ToolTip="Delete" OnClick="imgDel_Click" ImageUrl="Application_Images/16x16/delete_icon_16px.png" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
    </form>
</body>
</html>
