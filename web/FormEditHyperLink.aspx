<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditHyperLink" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="textCaption" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <igl:WebDropDown ID="ddFont" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <igl:WebDropDown ID="ddFontSize" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:TextBox ID="textTop" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <igl:WebDropDown ID="ddHLTar" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="textURL" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <tk:RadColorPicker ID="cpField" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="textHLImg" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="textHLImgTxt" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" />
        <asp:ImageButton ID="imgDel" runat="server" OnClick="imgDel_Click" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="imgDel" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" />
        <asp:Label ID="lbInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textFieldH" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textBrandH" runat="server" />
        <asp:TextBox ID="textImgID" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <tk:RadWindow ID="ExplorerWindow" runat="server" />
    </form>
</body>
</html>
