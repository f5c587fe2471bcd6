<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportUsers" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Report Users</h3>
        <asp:CheckBox ID="chkRestAccess" runat="server" Text="Restrict access to the users permitted below" />
        <igg:WebDataGrid ID="dgUsers" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_username">
            <Columns>
                <igg:BoundDataField Key="User" DataFieldName="sys_username"><Header Text="User" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbMsg" runat="server" ForeColor="Red" /><br />
        <asp:HyperLink ID="hlBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" Text="Back" />
        <asp:ImageButton ID="btnSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnSave_Click" />
    </form>
</body>
</html>
