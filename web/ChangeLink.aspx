<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeLink" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <p>Search: <iglist:WebDropDown ID="ddReqfield" runat="server" OnSelectionChanged="Filter_ValueChanged" AutoPostBackFlags-SelectionChanged="On"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddProbfield" runat="server" OnSelectionChanged="Filter_ValueChanged1" AutoPostBackFlags-SelectionChanged="On"></iglist:WebDropDown>
        Value <asp:TextBox ID="txtdatafield" runat="server" /> <asp:HyperLink ID="hl" runat="server" Text="Select" />
        <asp:ImageButton ID="imgBtnSrch" runat="server" AlternateText="Search" OnClick="imgBtnSrch_Click" /></p>
        <ig:WebTab ID="WebTab1" runat="server" OnSelectedIndexChanged="igWebTab1_SelectedIndexChanged">
            <Tabs>
                <ig:ContentTabItem runat="server" Text="Requests"></ig:ContentTabItem>
                <ig:ContentTabItem runat="server" Text="Problems"></ig:ContentTabItem>
            </Tabs>
        </ig:WebTab>
        <iggrid:WebDataGrid ID="dgReq" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:BoundDataField Key="sys_request_id" DataFieldName="sys_request_id"><Header Text="ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_requestdate" DataFieldName="sys_requestdate"><Header Text="Date" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_requesttype_id" DataFieldName="sys_requesttype_id"><Header Text="Type" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_requestpriority" DataFieldName="sys_requestpriority"><Header Text="Priority" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_problemsummary" DataFieldName="sys_problemsummary"><Header Text="Summary" /></iggrid:BoundDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <iggrid:WebDataGrid ID="dgProblem" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:BoundDataField Key="sys_problem_id" DataFieldName="sys_problem_id"><Header Text="ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_problemdate" DataFieldName="sys_problemdate"><Header Text="Date" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_requesttype_id" DataFieldName="sys_requesttype_id"><Header Text="Type" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_priority" DataFieldName="sys_priority"><Header Text="Priority" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_problem_summary" DataFieldName="sys_problem_summary"><Header Text="Summary" /></iggrid:BoundDataField>
            </Columns>
        </iggrid:WebDataGrid>
    </form>
</body>
</html>
