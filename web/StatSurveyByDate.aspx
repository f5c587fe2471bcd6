<%@ Page Language="C#" AutoEventWireup="true" Inherits="StatSurveyByDate" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igchart:UltraChart ID="chartReq" runat="server" />
        <igl:WebDropDown ID="ddPeriod" runat="server" OnValueChanged="ddPeriod_ValueChanged" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        <ige:WebDatePicker ID="dpFrom" runat="server" />
        <ige:WebDatePicker ID="dpTo" runat="server" />
        <asp:Label ID="lbComp" runat="server" />
        <asp:Label ID="lbDept" runat="server" />
        <asp:Label ID="lbSite" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:PlaceHolder ID="phComp" runat="server" />
        <asp:TextBox ID="sys_company_idH" runat="server" />
        <asp:TextBox ID="sys_eclient_idH" runat="server" />
        <asp:TextBox ID="sys_siteidH" runat="server" />
        <asp:TextBox ID="tbComp" runat="server" />
        <asp:TextBox ID="tbDept" runat="server" />
        <asp:TextBox ID="tbSite" runat="server" />
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" OnClick="imgRun_Click" />
    </form>
</body>
</html>
