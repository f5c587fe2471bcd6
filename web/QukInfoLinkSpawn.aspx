<%@ Page Language="C#" AutoEventWireup="true" Inherits="QukInfoLinkSpawn" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x0:WebDataGrid ID="dgResLnk" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_request_id">
            <Columns>
                <x0:TemplateDataField Key="sys_request_id"><Header Text="Id" /></x0:TemplateDataField>
                <x0:BoundDataField Key="sys_requesttype_id" DataFieldName="sys_requesttype_id" />
                <x0:BoundDataField Key="sys_problemsummary" DataFieldName="sys_problemsummary"><Header Text="Summary" /></x0:BoundDataField>
            </Columns>
        </x0:WebDataGrid>
        <asp:HyperLink ID="hlParent" runat="server" />
        <asp:Label ID="lbParentType" runat="server" />
    </form>
</body>
</html>
