<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysAppearance" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:SqlDataSource ID="SqlDataSource1" runat="server" />
        <asp:SqlDataSource ID="SqlDataSource2" runat="server" />
        <igl:WebDropDown ID="ddFont" runat="server" />
        <igl:WebDropDown ID="ddFontSize" runat="server" />
        <igl:WebDropDown ID="ddTTLFontSize" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:RadioButton ID="radioAppletini" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioCaribbean" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioClaymation" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioElectricBlue" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioHarvest" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioLucidDream" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioNautilus" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioOffice2007Black" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioOffice2007Blue" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioOffice2007Silver" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioPear" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioRedPlanet" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioRenralio" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioRubberBlack" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioTrendy" runat="server" GroupName="grp" />
        <asp:TextBox ID="textFontColor" runat="server" />
        <asp:TextBox ID="textTTLFontColor" runat="server" />
        <ig:WebTab ID="wtSetting" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="imgSave" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="imgBack" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgBack_Click" />
    </form>
</body>
</html>
