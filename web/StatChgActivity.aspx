<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.StatChgActivity" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="To" />
        <ige:WebDatePicker ID="dpFrom" runat="server" />
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
        <asp:Label ID="Label2" runat="server" Text="Band 1" />
        <asp:TextBox ID="tbBand1" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:Label ID="Label4" runat="server" Text="Band 2" />
        <asp:TextBox ID="tbBand2" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <asp:Label ID="Label6" runat="server" Text="Band 3" />
        <asp:TextBox ID="tbBand3" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:Label ID="Label8" runat="server" Text="Band 4" />
        <asp:TextBox ID="tbBand4" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <asp:Label ID="Label10" runat="server" Text="Band 5" />
        <asp:TextBox ID="tbBand5" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:Label ID="Label12" runat="server" Text="Band 6" />
        <asp:TextBox ID="tbBand6" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:Label ID="Label14" runat="server" Text="Band 7" />
        <asp:TextBox ID="tbBand7" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <telerik:RadGrid ID="dgResult" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_eclient_idH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
    </form>
</body>
</html>
