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
        Font <igl:WebDropDown ID="ddFont" runat="server" /><br />
        Font Size <igl:WebDropDown ID="ddFontSize" runat="server" /><br />
        Title Font Size <igl:WebDropDown ID="ddTTLFontSize" runat="server" /><br />
        <asp:Label ID="lbMsg" runat="server" />
        Theme <asp:RadioButton ID="radioAppletini" runat="server" Text="Appletini" GroupName="grp" />
        <asp:RadioButton ID="radioCaribbean" runat="server" Text="Caribbean" GroupName="grp" />
        <asp:RadioButton ID="radioClaymation" runat="server" Text="Claymation" GroupName="grp" />
        <asp:RadioButton ID="radioElectricBlue" runat="server" Text="ElectricBlue" GroupName="grp" />
        <asp:RadioButton ID="radioHarvest" runat="server" Text="Harvest" GroupName="grp" />
        <asp:RadioButton ID="radioLucidDream" runat="server" Text="LucidDream" GroupName="grp" />
        <asp:RadioButton ID="radioNautilus" runat="server" Text="Nautilus" GroupName="grp" />
        <asp:RadioButton ID="radioOffice2007Black" runat="server" Text="Office2007Black" GroupName="grp" />
        <asp:RadioButton ID="radioOffice2007Blue" runat="server" Text="Office2007Blue" GroupName="grp" />
        <asp:RadioButton ID="radioOffice2007Silver" runat="server" Text="Office2007Silver" GroupName="grp" />
        <asp:RadioButton ID="radioPear" runat="server" Text="Pear" GroupName="grp" />
        <asp:RadioButton ID="radioRedPlanet" runat="server" Text="RedPlanet" GroupName="grp" />
        <asp:RadioButton ID="radioRenralio" runat="server" Text="Renralio" GroupName="grp" />
        <asp:RadioButton ID="radioRubberBlack" runat="server" Text="RubberBlack" GroupName="grp" />
        <asp:RadioButton ID="radioTrendy" runat="server" Text="Trendy" GroupName="grp" /><br />
        Font Color <asp:TextBox ID="textFontColor" runat="server" /><br />
        Title Font Color <asp:TextBox ID="textTTLFontColor" runat="server" /><br />
        <ig:WebTab ID="wtSetting" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ToolTip="Save" AlternateText="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" ToolTip="Back" AlternateText="Back" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgBack_Click" />
    </form>
</body>
</html>
