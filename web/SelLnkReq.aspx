<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelLnkReq" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:HyperLink ID="hlDLnk" runat="server" Text="Remove Link" />
        <asp:Panel ID="pnlList" runat="server">
            <p><asp:Label ID="lbLnkReq" runat="server" /></p>
            <igg:WebDataGrid ID="dgResLnk" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <igg:BoundDataField Key="Summary" DataFieldName="sys_problemsummary"><Header Text="Summary" /></igg:BoundDataField>
                    <igg:BoundDataField Key="Type" DataFieldName="sys_requesttype_id"><Header Text="Request Type" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
            <p><asp:Label ID="lbNLnkReq" runat="server" /></p>
            <igg:WebDataGrid ID="dgNResLnk" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <igg:BoundDataField Key="Summary" DataFieldName="sys_problemsummary"><Header Text="Summary" /></igg:BoundDataField>
                    <igg:BoundDataField Key="Type" DataFieldName="sys_requesttype_id"><Header Text="Request Type" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
        </asp:Panel>
        <asp:Panel ID="pnlMsg" runat="server"><asp:Label ID="lbMsg" runat="server" /></asp:Panel>
    </form>
</body>
</html>
