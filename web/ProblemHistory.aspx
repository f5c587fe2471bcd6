<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemHistory" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        Field: <iglist:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged" AutoPostBackFlags-ValueChanged="On"></iglist:WebDropDown>
        <iggrid:WebDataGrid ID="dgHistory" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:BoundDataField Key="sys_timestamp" DataFieldName="sys_timestamp"><Header Text="Date" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_user" DataFieldName="sys_user"><Header Text="User" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_changedfield" DataFieldName="sys_changedfield"><Header Text="Field" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_changedfrom" DataFieldName="sys_changedfrom"><Header Text="From" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_changedto" DataFieldName="sys_changedto"><Header Text="To" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_changesummary" DataFieldName="sys_changesummary"><Header Text="Summary" /></iggrid:BoundDataField>
            </Columns>
        </iggrid:WebDataGrid>
    </form>
</body>
</html>
