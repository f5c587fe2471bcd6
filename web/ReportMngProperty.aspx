<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportMngProperty" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>Name</td><td><asp:TextBox ID="textName" runat="server" /></td></tr>
            <tr><td>Group</td><td><asp:DropDownList ID="ddGroup" runat="server" /></td></tr>
            <tr><td>Type</td><td><asp:DropDownList ID="ddType" runat="server" /></td></tr>
            <tr><td>Table</td><td><asp:DropDownList ID="ddTable" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddTable_SelectedIndexChanged" /></td></tr>
            <tr><td>Fields (grid)</td><td><asp:ListBox ID="lbFields" runat="server" SelectionMode="Multiple" Rows="10" /></td></tr>
            <tr><td>Group by (chart) / date (trend)</td><td><asp:DropDownList ID="ddGroupBy" runat="server" /></td></tr>
            <tr><td>Time period (trend)</td><td><asp:DropDownList ID="ddTimePeriod" runat="server"><asp:ListItem>Year</asp:ListItem><asp:ListItem>Quarter</asp:ListItem><asp:ListItem Selected="True">Month</asp:ListItem><asp:ListItem>Week</asp:ListItem><asp:ListItem Value="DW">Day of week</asp:ListItem><asp:ListItem>Hour</asp:ListItem></asp:DropDownList></td></tr>
            <tr><td>Date range (trend)</td><td><asp:DropDownList ID="ddDateRange" runat="server"><asp:ListItem>on / within</asp:ListItem><asp:ListItem>between</asp:ListItem></asp:DropDownList>
                <asp:TextBox ID="textDateRange1" runat="server" Text="Last Year" /> and <asp:TextBox ID="textDateRange2" runat="server" /> (a date, or Last Year, Last 90 days, Last Month, ...)</td></tr>
            <tr><td>Filters</td><td><asp:ListBox ID="lbFilters" runat="server" Rows="4" /> <asp:Button ID="btnDelFilter" runat="server" Text="Remove" OnClick="btnDelFilter_Click" /></td></tr>
            <tr><td>New filter</td><td><asp:DropDownList ID="ddAndOr" runat="server"><asp:ListItem>AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:DropDownList>
                Field <asp:DropDownList ID="ddFilterField" runat="server" /> Operator <asp:DropDownList ID="ddOperator" runat="server" />
                Value <asp:TextBox ID="textFilterVal1" runat="server" /> and <asp:TextBox ID="textFilterVal2" runat="server" />
                <asp:CheckBox ID="cbAsk" runat="server" Text="Ask at run time as" /> Label <asp:TextBox ID="textAskLabel" runat="server" />
                <asp:Button ID="btnAddFilter" runat="server" Text="Add" OnClick="btnAddFilter_Click" /></td></tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Label ID="lbMsg" runat="server" />
        <p><asp:HyperLink ID="hlRun" runat="server" Text="Run" /> <asp:HyperLink ID="hlLayout" runat="server" Text="Design Layout" /> <asp:HyperLink ID="hlUsers" runat="server" Text="Users" /></p>
    </form>
</body>
</html>
