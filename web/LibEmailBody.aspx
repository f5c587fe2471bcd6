<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibEmailBody" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igl:WebDropDown ID="ddReqestChgMu" runat="server" />
        <igl:WebDropDown ID="ddReqestOwnerChgMu" runat="server" />
        <igl:WebDropDown ID="ddAnalysGRPt" runat="server" />
        <asp:Label ID="label" runat="server" />
        <igl:WebDropDown ID="ddFields" runat="server" />
        <igl:WebDropDown ID="ddTables" runat="server" OnValueChanged="ddTables_ValueChanged" />
        <iggrid:WebDataGrid ID="dgMisc" runat="server" />
        <iggrid:WebDataGrid ID="dgReq" runat="server" />
        <ig:WebDialogWindow ID="dialogMailBody" runat="server" />
        <telerik:RadEditor ID="htmlBody" runat="server" />
        <asp:Panel ID="pnlField" runat="server" />
        <asp:TextBox ID="textEmailH" runat="server" />
        <asp:TextBox ID="textRPCH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textSubject" runat="server" />
        <asp:ImageButton ID="btnSaveBody" runat="server" AlternateText="btnSaveBody" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnSaveBody_Click" />
    </form>
</body>
</html>
