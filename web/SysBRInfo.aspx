<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysBRInfo" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:CheckBox ID="chkEnabled" runat="server" />
        <igl:WebDropDown ID="ddActionField" runat="server" OnValueChanged="ddActionField_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igl:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igl:WebDropDown ID="ddOp" runat="server" />
        <igl:WebDropDown ID="ddPriority" runat="server" />
        <igg:WebDataGrid ID="dgAction" runat="server" AutoGenerateColumns="true" />
        <igg:WebDataGrid ID="dgSel" runat="server" AutoGenerateColumns="true" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlActionSel" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:HyperLink ID="hlSelValue" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lblHours" runat="server" />
        <asp:RadioButton ID="radioAnd" runat="server" GroupName="logic" Text="AND" />
        <asp:TextBox ID="textActionValue" runat="server" />
        <asp:TextBox ID="textActionValueH" runat="server" />
        <asp:TextBox ID="textDesc" runat="server" />
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:TextBox ID="textSelActionH" runat="server" />
        <asp:TextBox ID="textValue" runat="server" />
        <asp:TextBox ID="textValueH" runat="server" />
        <igl:WebDropDown ID="ddlDateRngType" runat="server" OnValueChanged="ddlDateRngType_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igl:WebDropDown ID="ddlDateRngVal" runat="server" />
        <asp:RadioButton ID="radioOr" runat="server" GroupName="logic" Text="OR" />
        <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="btnDel" OnClick="btnDel_Click" />
        <asp:ImageButton ID="imgAddSel" runat="server" ImageUrl="Application_Images/16x16/imgAddSel.png" AlternateText="imgAddSel" OnClick="imgAddSel_Click" />
        <asp:ImageButton ID="imgAddAction" runat="server" ImageUrl="Application_Images/16x16/imgAddAction.png" AlternateText="imgAddAction" OnClick="imgAddAction_Click" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
