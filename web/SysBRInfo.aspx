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
        <asp:CheckBox ID="chkEnabled" runat="server" Text="Enabled" /><br />
        Action <igl:WebDropDown ID="ddActionField" runat="server" OnValueChanged="ddActionField_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Criteria <igl:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Condition <igl:WebDropDown ID="ddOp" runat="server" /><br />
        Priority <igl:WebDropDown ID="ddPriority" runat="server" /><br />
        <igg:WebDataGrid ID="dgAction" runat="server" AutoGenerateColumns="true" />
        <igg:WebDataGrid ID="dgSel" runat="server" AutoGenerateColumns="true" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <asp:HyperLink ID="hlActionSel" runat="server" Text="Select" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:HyperLink ID="hlSelValue" runat="server" Text="Select" />
        <asp:RadioButton ID="radioAnd" runat="server" GroupName="logic" Text="AND" /><br />
        Action Value <asp:TextBox ID="textActionValue" runat="server" /><br />
        Description <asp:TextBox ID="textDesc" runat="server" /><br />
        Name <asp:TextBox ID="textName" runat="server" /><br />
        Value <asp:TextBox ID="textValue" runat="server" />
        <asp:Label ID="lblHours" runat="server" Text="hours" /><br />
        <div style="display:none">
            <asp:TextBox ID="textActionValueH" runat="server" />
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textSelActionH" runat="server" />
            <asp:TextBox ID="textValueH" runat="server" />
        </div>
        Date Range <igl:WebDropDown ID="ddlDateRngType" runat="server" OnValueChanged="ddlDateRngType_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Date Range Value <igl:WebDropDown ID="ddlDateRngVal" runat="server" /><br />
        <asp:RadioButton ID="radioOr" runat="server" GroupName="logic" Text="OR" />
        <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
        <asp:ImageButton ID="imgAddSel" runat="server" ImageUrl="Application_Images/16x16/imgAddSel.png" AlternateText="Add Criteria" OnClick="imgAddSel_Click" />
        <asp:ImageButton ID="imgAddAction" runat="server" ImageUrl="Application_Images/16x16/imgAddAction.png" AlternateText="Add Action" OnClick="imgAddAction_Click" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
