<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_SysGlobalCP" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ige:WebDatePicker ID="dateEnd" runat="server" />
        <ige:WebDatePicker ID="dateStart" runat="server" />
        <igg:WebDataGrid ID="dgCPList" runat="server" />
        <ig:WebDialogWindow ID="dialogCPInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbCPMSG" runat="server" />
        <asp:TextBox ID="textCPSusIdH" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:ImageButton ID="btnCPSave" runat="server" AlternateText="btnCPSave" OnClick="btnCPSave_Click" />
        <asp:ImageButton ID="btnSusDel" runat="server" AlternateText="btnSusDel" OnClick="btnSusDel_Click" />
    </form>
</body>
</html>
