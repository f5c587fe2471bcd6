<%@ Page Language="C#" AutoEventWireup="true" Inherits="CostTransn" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igl:WebDropDown ID="ddCostItems" runat="server" OnSelectionChanged="ddCostItems_SelectionChanged" />
        <igl:WebDropDown ID="ddLabourUser" runat="server" OnSelectionChanged="ddLabourUser_SelectionChanged" />
        <igg:WebDataGrid ID="dgItem" runat="server" />
        <igg:WebDataGrid ID="dgLabour" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" />
        <ige:WebDatePicker ID="dpDate" runat="server" />
        <ige:WebDatePicker ID="dpLabourFinish" runat="server" />
        <ige:WebDatePicker ID="dpLabourStart" runat="server" OnValueChanged="dpLabourStart_ValueChanged" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:Image ID="imgItemCost" runat="server" />
        <asp:Image ID="imgRate" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbSummary" runat="server" />
        <asp:Label ID="lbTotal" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbUser" runat="server" />
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:TextBox ID="textItemCost" runat="server" />
        <asp:TextBox ID="textItemDesc" runat="server" />
        <asp:TextBox ID="textItemQty" runat="server" OnTextChanged="textItemQty_TextChanged" AutoPostBack="true" />
        <asp:TextBox ID="textItemTotal" runat="server" />
        <asp:TextBox ID="textLabourCost" runat="server" />
        <asp:TextBox ID="textLabourDesc" runat="server" />
        <asp:TextBox ID="textLabourTotal" runat="server" />
        <asp:TextBox ID="textSummary" runat="server" />
    </form>
</body>
</html>
