<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeHistory" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="EPrev" runat="server" />
        <asp:HyperLink ID="Prev" runat="server" />
        Field <igl:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igg:WebDataGrid ID="dgHistory" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField DataFieldName="sys_timestamp" Key="sys_timestamp"><Header Text="Date" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_user" Key="sys_user"><Header Text="User" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_changedfield" Key="sys_changedfield"><Header Text="Field" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_changedfrom" Key="sys_changedfrom"><Header Text="From" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_changedto" Key="sys_changedto"><Header Text="To" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_changesummary" Key="sys_changesummary"><Header Text="Summary" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
