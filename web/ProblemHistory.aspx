<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemHistory" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <iggrid:WebDataGrid ID="dgHistory" runat="server"></iggrid:WebDataGrid>
        <iglist:WebDropDown ID="ddField" runat="server" OnValueChanged="ddField_ValueChanged"></iglist:WebDropDown>
    </form>
</body>
</html>
