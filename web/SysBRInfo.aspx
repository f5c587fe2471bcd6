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
        Name <asp:TextBox ID="textName" runat="server" /><br />
        Description <asp:TextBox ID="textDesc" runat="server" /><br />
        Priority <igl:WebDropDown ID="ddPriority" runat="server" /><br />
        <asp:CheckBox ID="chkEnabled" runat="server" Text="Enabled" /><br />
        Criteria <igl:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Condition <igl:WebDropDown ID="ddOp" runat="server" /><br />
        Date Range <igl:WebDropDown ID="ddlDateRngType" runat="server" OnValueChanged="ddlDateRngType_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Date Range Value <igl:WebDropDown ID="ddlDateRngVal" runat="server" /><br />
        Value <asp:TextBox ID="textValue" runat="server" /> <asp:HyperLink ID="hlSelValue" runat="server" Text="Select" />
        <asp:Label ID="lblHours" runat="server" Text="hours" /><br />
        <asp:RadioButton ID="radioAnd" runat="server" GroupName="logic" Text="AND" /> <asp:RadioButton ID="radioOr" runat="server" GroupName="logic" Text="OR" /><br />
        <asp:ImageButton ID="imgAddSel" runat="server" ImageUrl="Application_Images/16x16/imgAddSel.png" AlternateText="Add Criteria" OnClick="imgAddSel_Click" /><br />
        <igg:WebDataGrid ID="dgSel" runat="server" AutoGenerateColumns="true">
            <Columns>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textIDH.ClientID %>').value='<%# Eval("sys_brsel_id") %>';document.getElementById('<%= textSelActionH.ClientID %>').value='sel';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        Action <igl:WebDropDown ID="ddActionField" runat="server" OnValueChanged="ddActionField_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Action Value <asp:TextBox ID="textActionValue" runat="server" /> <asp:HyperLink ID="hlActionSel" runat="server" Text="Select" /><br />
        <asp:ImageButton ID="imgAddAction" runat="server" ImageUrl="Application_Images/16x16/imgAddAction.png" AlternateText="Add Action" OnClick="imgAddAction_Click" /><br />
        <igg:WebDataGrid ID="dgAction" runat="server" AutoGenerateColumns="true">
            <Columns>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textIDH.ClientID %>').value='<%# Eval("sys_braction_id") %>';document.getElementById('<%= textSelActionH.ClientID %>').value='action';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" /> <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textActionValueH" runat="server" />
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textSelActionH" runat="server" />
            <asp:TextBox ID="textValueH" runat="server" />
        </div>
    </form>
</body>
</html>
