<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlClearDB" %>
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
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Clear Database" OnClick="imgSave_Click" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbWarning1" runat="server" Text="Clearing down the database restores the system back to a fresh install." />
        <asp:Label ID="lbWarning2" runat="server" />
        <asp:Label ID="lbWarning3" runat="server" />
        <asp:Label ID="lbWarning4" runat="server" />
        <asp:Label ID="lbSeed" runat="server" Text="Reset ID" />
        <asp:TextBox ID="txtSeed" runat="server" />
    </form>
</body>
</html>
