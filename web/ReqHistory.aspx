<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqHistory" %>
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
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        Field <igl:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igg:WebDataGrid ID="dgHistory" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField Key="sys_Timestamp" DataFieldName="sys_Timestamp"><Header Text="Date" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_user" DataFieldName="sys_user"><Header Text="User" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_enduser" DataFieldName="sys_enduser"><Header Text="End User" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_changedfield" DataFieldName="sys_changedfield"><Header Text="Field" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_changedfrom" DataFieldName="sys_changedfrom"><Header Text="From" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_changedto" DataFieldName="sys_changedto"><Header Text="To" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_changesummary" DataFieldName="sys_changesummary"><Header Text="Summary" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
