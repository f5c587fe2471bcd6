<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditRSPrv" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="aspnetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        Filter <igl:WebDropDown ID="ddFilter" runat="server" />
        <iggrid:WebDataGrid ID="dgResult" runat="server" AutoGenerateColumns="false" OnColumnResized="dgResult_ColumnResized" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" ToolTip="Back" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" />
        <div style="display:none">
            <asp:TextBox ID="textColNameH" runat="server" />
            <asp:TextBox ID="textColWidthH" runat="server" />
            <asp:TextBox ID="textGlobalH" runat="server" />
            <asp:TextBox ID="textMoveColH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textTargetIndexH" runat="server" />
        </div>
    </form>
</body>
</html>
