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
        <asp:HyperLink ID="hlBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" Text="Back" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        Date <ige:WebDatePicker ID="dpDate" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
        Summary <asp:TextBox ID="textSummary" runat="server" /> <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" /> <asp:Label ID="lbSummary" runat="server" /><br />
        <asp:Label ID="lbTotal" runat="server" /><br />
        <asp:Label ID="lbUser" runat="server" /> <igl:WebDropDown ID="ddLabourUser" runat="server" OnSelectionChanged="ddLabourUser_SelectionChanged" AutoPostBackFlags-SelectionChanged="On" /><br />
        Labour Description <asp:TextBox ID="textLabourDesc" runat="server" /><br />
        Start <ige:WebDatePicker ID="dpLabourStart" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" OnValueChanged="dpLabourStart_ValueChanged" /> Finish <ige:WebDatePicker ID="dpLabourFinish" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
        Rate <asp:TextBox ID="textLabourCost" runat="server" /> <asp:Image ID="imgRate" runat="server" /> Labour Total <asp:TextBox ID="textLabourTotal" runat="server" /> <asp:ImageButton ID="btnAddLabour" runat="server" AlternateText="Add labour" OnClick="btnAddLabour_Clicked" />
        <igg:WebDataGrid ID="dgLabour" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="user"><Header Text="User" /><ItemTemplate><asp:LinkButton ID="btnEditLabourPre" runat="server" Text='<%# Eval("sys_costtransaction") %>' CommandArgument='<%# Eval("sys_costtransaction_id") %>' OnClick="btnEditLabourPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="desc" DataFieldName="sys_costtransaction_description"><Header Text="Description" /></igg:BoundDataField>
                <igg:BoundDataField Key="start" DataFieldName="sys_costtransaction_starttime"><Header Text="Start" /></igg:BoundDataField>
                <igg:BoundDataField Key="finish" DataFieldName="sys_costtransaction_finishtime"><Header Text="Finish" /></igg:BoundDataField>
                <igg:BoundDataField Key="value" DataFieldName="sys_costtransaction_value"><Header Text="Rate" /></igg:BoundDataField>
                <igg:BoundDataField Key="total" DataFieldName="sys_costtransaction_total"><Header Text="Total" /></igg:BoundDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textIDH').value='<%# Eval("sys_costtransaction_id") %>';document.getElementById('btnDel').click();">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        Item <igl:WebDropDown ID="ddCostItems" runat="server" OnSelectionChanged="ddCostItems_SelectionChanged" AutoPostBackFlags-SelectionChanged="On" /><br />
        Item Description <asp:TextBox ID="textItemDesc" runat="server" /><br />
        Cost <asp:TextBox ID="textItemCost" runat="server" /> <asp:Image ID="imgItemCost" runat="server" /> Quantity <asp:TextBox ID="textItemQty" runat="server" OnTextChanged="textItemQty_TextChanged" AutoPostBack="true" /> Item Total <asp:TextBox ID="textItemTotal" runat="server" /> <asp:ImageButton ID="btnAddItem" runat="server" AlternateText="Add item" OnClick="btnAddItem_Clicked" />
        <igg:WebDataGrid ID="dgItem" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="item"><Header Text="Item" /><ItemTemplate><asp:LinkButton ID="btnEditItemPre" runat="server" Text='<%# Eval("sys_costtransaction") %>' CommandArgument='<%# Eval("sys_costtransaction_id") %>' OnClick="btnEditItemPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="desc" DataFieldName="sys_costtransaction_description"><Header Text="Description" /></igg:BoundDataField>
                <igg:BoundDataField Key="value" DataFieldName="sys_costtransaction_value"><Header Text="Cost" /></igg:BoundDataField>
                <igg:BoundDataField Key="qty" DataFieldName="sys_costtransaction_quantity"><Header Text="Quantity" /></igg:BoundDataField>
                <igg:BoundDataField Key="total" DataFieldName="sys_costtransaction_total"><Header Text="Total" /></igg:BoundDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textIDH').value='<%# Eval("sys_costtransaction_id") %>';document.getElementById('btnDel').click();">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textIDH" runat="server" ClientIDMode="Static" style="display:none" />
        <asp:ImageButton ID="btnDel" runat="server" ClientIDMode="Static" AlternateText="Delete" OnClick="btnDel_Click" style="display:none;" />
    </form>
</body>
</html>
