<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserChange" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textColNameH" runat="server" />
            <asp:TextBox ID="textColWidthH" runat="server" />
            <asp:TextBox ID="textMoveColH" runat="server" />
            <asp:TextBox ID="textTargetIndexH" runat="server" />
            <asp:TextBox ID="textHeightH" runat="server" />
            <asp:TextBox ID="textWidthH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        Filter <igl:WebDropDown ID="ddFilter" runat="server" OnValueChanged="Filter_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <div id="StyleArea" runat="server"></div>
    </form>
</body>
</html>
