<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReqLink" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebTab ID="WebTab1" runat="server"></ig:WebTab>
        <iglist:WebDropDown ID="ddProbfield" runat="server"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddChgfield" runat="server"></iglist:WebDropDown>
        <iggrid:WebDataGrid ID="dgProblem" runat="server"></iggrid:WebDataGrid>
        <asp:HyperLink ID="hl" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:TextBox ID="txtdatafield" runat="server" />
        <iggrid:WebDataGrid ID="dgChange" runat="server"></iggrid:WebDataGrid>
        <asp:ImageButton ID="imgBtnSrch" runat="server" AlternateText="imgBtnSrch" OnClick="imgBtnSrch_Click" />
    </form>
</body>
</html>
