<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReqLink" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Linked Problems and Changes</h3>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <p>Search: <iglist:WebDropDown ID="ddProbfield" runat="server" OnSelectionChanged="Filter_ValueChanged" AutoPostBackFlags-SelectionChanged="On"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddChgfield" runat="server" OnSelectionChanged="Filter_ValueChanged1" AutoPostBackFlags-SelectionChanged="On"></iglist:WebDropDown>
        Value <asp:TextBox ID="txtdatafield" runat="server" /> <asp:HyperLink ID="hl" runat="server" Text="Select" />
        <asp:ImageButton ID="imgBtnSrch" runat="server" AlternateText="Search" OnClick="imgBtnSrch_Click" /></p>
        <ig:WebTab ID="WebTab1" runat="server" OnSelectedIndexChanged="igWebTab1_SelectedIndexChanged">
            <Tabs>
                <ig:ContentTabItem runat="server" Text="Problems"></ig:ContentTabItem>
                <ig:ContentTabItem runat="server" Text="Changes"></ig:ContentTabItem>
            </Tabs>
        </ig:WebTab>
        <iggrid:WebDataGrid ID="dgProblem" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:BoundDataField Key="sys_problem_id" DataFieldName="sys_problem_id"><Header Text="ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_problemdate" DataFieldName="sys_problemdate"><Header Text="Date" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_requesttype_id" DataFieldName="sys_requesttype_id"><Header Text="Type" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_priority" DataFieldName="sys_priority"><Header Text="Priority" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_problem_summary" DataFieldName="sys_problem_summary"><Header Text="Summary" /></iggrid:BoundDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <iggrid:WebDataGrid ID="dgChange" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:BoundDataField Key="sys_change_id" DataFieldName="sys_change_id"><Header Text="ID" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="sys_change_summary" DataFieldName="sys_change_summary"><Header Text="Summary" /></iggrid:BoundDataField>
            </Columns>
        </iggrid:WebDataGrid>
    </form>
</body>
</html>
