<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeLink" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <iglist:WebDropDown ID="ddReqfield" runat="server"></iglist:WebDropDown>
        <iglist:WebDropDown ID="ddProbfield" runat="server"></iglist:WebDropDown>
        <asp:HyperLink ID="hl" runat="server" />
        <asp:TextBox ID="txtdatafield" runat="server" />
        <ig:WebTab ID="WebTab1" runat="server"></ig:WebTab>
        <iggrid:WebDataGrid ID="dgReq" runat="server"></iggrid:WebDataGrid>
        <iggrid:WebDataGrid ID="dgProblem" runat="server"></iggrid:WebDataGrid>
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:ImageButton ID="imgBtnSrch" runat="server" AlternateText="imgBtnSrch" OnClick="imgBtnSrch_Click" />
    </form>
</body>
</html>
