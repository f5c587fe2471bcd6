<%@ Page Language="C#" AutoEventWireup="true" Inherits="SchedulingTaskList" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <igg:WebDataGrid ID="dgTaskTemplateList" runat="server" />
        <ig:WebDialogWindow ID="dialogSelDepend" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textIDH" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
