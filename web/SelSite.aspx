<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelSite" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.ListControls" TagPrefix="x2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ImgAdd" runat="server" OnClick="ImgAdd_Click" AlternateText="Add" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="lbCompany" runat="server" /> <x2:WebDropDown ID="ddCom" runat="server" OnValueChanged="ddCom_ValueChanged" />
        <x0:WebDataGrid ID="dg" runat="server" />
        <asp:HyperLink ID="hlClear" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lblsearch" runat="server" />
        <asp:Label ID="lblsite" runat="server"><%=Application["appsiteterm"]%></asp:Label>
        <asp:TextBox ID="txtsite" runat="server" />
        <asp:ImageButton ID="imgbtnsearchprv" runat="server" OnClick="imgbtnsearchprv_Click" AlternateText="Search" />
    </form>
</body>
</html>
