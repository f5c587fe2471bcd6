<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditSysField" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogSelUser" runat="server" />
        <asp:CheckBox ID="chkIgnoreBRNew" runat="server" />
        <asp:CheckBox ID="chkIgnoreBRUpd" runat="server" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:Label ID="lbOnTab" runat="server" />
        <asp:CheckBox ID="chkOnTab" runat="server" />
        <asp:Label ID="lbFieldName" runat="server" />
        <igl:WebDropDown ID="ddFieldName" runat="server" OnValueChanged="ddFieldName_ValueChanged" />
        <asp:TextBox ID="textCaption" runat="server" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:TextBox ID="textTop" runat="server" />
        <igl:WebDropDown ID="ddFont" runat="server" />
        <igl:WebDropDown ID="ddFontSize" runat="server" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <tk:RadColorPicker ID="cpField" runat="server" />
        <asp:TextBox ID="textPlainWidth" runat="server" />
        <asp:TextBox ID="textPlainHeight" runat="server" />
        <asp:RadioButton ID="radioHtml" runat="server" GroupName="edittype" OnCheckedChanged="radioHtml_CheckedChanged" />
        <asp:RadioButton ID="radioPlain" runat="server" GroupName="edittype" OnCheckedChanged="radioPlain_CheckedChanged" />
        <asp:TextBox ID="textHTMLHeight" runat="server" />
        <asp:TextBox ID="textHTMLWidth" runat="server" />
        <asp:TextBox ID="textTabInd" runat="server" />
        <asp:CheckBox ID="chkRequired" runat="server" />
        <asp:Label ID="lbRngSrch" runat="server" />
        <igl:WebDropDown ID="ddRgnSrch" runat="server" />
        <asp:Label ID="lbReqClose" runat="server" />
        <asp:CheckBox ID="chkReqClose" runat="server" />
        <asp:Label ID="lbReadOnly" runat="server" />
        <asp:CheckBox ID="chkReadOnly" runat="server" />
        <asp:Label ID="lbEditUser" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" OnClick="imgDel_Click" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="imgDel" />
        <asp:Label ID="lbIgnoreBRNew" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" />
        <igg:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false" />
        <asp:Label ID="lbHtmlWidth" runat="server" />
        <asp:Label ID="lbHtmlHeight" runat="server" />
        <asp:Label ID="lbHtmlWidthP" runat="server" />
        <asp:Label ID="lbHtmlHeightP" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:Label ID="lbInfo" runat="server" />
        <asp:RadioButton ID="radioSDBack" runat="server" GroupName="layer" />
        <asp:RadioButton ID="radioMTLayer" runat="server" GroupName="layer" Checked="true" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
