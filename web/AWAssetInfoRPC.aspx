<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetInfoRPC" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dgChg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField DataFieldName="sys_change_id" Key="sys_change_id"><Header Text="ID" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_change_summary" Key="sys_change_summary"><Header Text="Summary" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_change_type" Key="sys_change_type"><Header Text="Type" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <igg:WebDataGrid ID="dgProblem" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField DataFieldName="sys_problem_id" Key="sys_problem_id"><Header Text="ID" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_problem_summary" Key="sys_problem_summary"><Header Text="Summary" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_requesttype_id" Key="sys_requesttype_id"><Header Text="Type" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <igg:WebDataGrid ID="dgReq" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField DataFieldName="sys_request_id" Key="sys_request_id"><Header Text="ID" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_problemsummary" Key="sys_problemsummary"><Header Text="Summary" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_requesttype_id" Key="sys_requesttype_id"><Header Text="Type" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbCDKey" runat="server" />
        <asp:Label ID="lbDomain" runat="server" />
        <asp:Label ID="lbExtendedName" runat="server" />
        <asp:Label ID="lbFamily" runat="server" />
        <asp:Label ID="lbIPAddr" runat="server" />
        <asp:Label ID="lbLastAudit" runat="server" />
        <asp:Label ID="lbMacAddr" runat="server" />
        <asp:Label ID="lbMake" runat="server" />
        <asp:Label ID="lbModel" runat="server" />
        <asp:Label ID="lbProductID" runat="server" />
        <asp:Label ID="lbSN" runat="server" />
        <asp:Label ID="lbScannerType" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbTag" runat="server" />
        <asp:Label ID="lbType" runat="server" />
        <asp:Panel ID="pnlOSInfo" runat="server" />
        <ig:WebTab ID="tabAssetInfo" runat="server"><Tabs><ig:ContentTabItem Text="Asset" /><ig:ContentTabItem Text="Request History" /><ig:ContentTabItem Text="Problem History" /><ig:ContentTabItem Text="Change History" /></Tabs></ig:WebTab>
    </form>
</body>
</html>
