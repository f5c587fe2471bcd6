<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserRequest" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <p>Filter <asp:DropDownList ID="ddFilter" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddFilter_SelectedIndexChanged">
            <asp:ListItem Value="" Text="" />
            <asp:ListItem Value="filter=myassignedopen" Text="My Assigned (Open)" />
            <asp:ListItem Value="filter=myownedopen" Text="My Owned (Open)" />
            <asp:ListItem Value="filter=unassigned" Text="Unassigned" />
            <asp:ListItem Value="filter=allopen" Text="All Open" />
            <asp:ListItem Value="filter=all" Text="All" />
            <asp:ListItem Value="status=closed" Text="Closed" />
            <asp:ListItem Value="filter=mysiteopen" Text="Open at My Sites" />
            <asp:ListItem Value="filter=mysiteall" Text="All at My Sites" />
            <asp:ListItem Value="filter=mygroupassginedall" Text="Assigned In My Group (All)" />
            <asp:ListItem Value="filter=mygroupunassginedall" Text="Unassigned In My Group (All)" />
            <asp:ListItem Value="filter=mygroupassginedopen" Text="Assigned In My Group (Open)" />
            <asp:ListItem Value="filter=mygroupunassginedopen" Text="Unassigned In My Group (Open)" />
            <asp:ListItem Value="filter=mygroupunassginedandmyassignedopen" Text="Unassigned In My Group (Open) &amp; My Assigned (Open)" />
            <asp:ListItem Value="filter=mygroupopenall" Text="All In My Group (Open)" />
            <asp:ListItem Value="filter=outsla" Text="Outside SLA" />
            <asp:ListItem Value="filter=escl1" Text="At Level 1" />
            <asp:ListItem Value="filter=escl2" Text="At Level 2" />
            <asp:ListItem Value="filter=escl3" Text="At Level 3" />
        </asp:DropDownList></p>
        <p><asp:Label ID="lbCount" runat="server" /></p>
        <asp:PlaceHolder ID="phList" runat="server" />
    </form>
</body>
</html>
