<%@ Control Language="C#" AutoEventWireup="true" Inherits="CustomPager" %>
<bx:PagerControl ID="PageControl" runat="server" OnCommand="PageControl_Command" />
Page size <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_SelectedIndexChanged">
    <asp:ListItem Value="0">Page size</asp:ListItem>
    <asp:ListItem>10</asp:ListItem>
    <asp:ListItem>20</asp:ListItem>
    <asp:ListItem>50</asp:ListItem>
    <asp:ListItem>100</asp:ListItem>
</asp:DropDownList>
