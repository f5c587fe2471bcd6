<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemCost" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="lbCostTotal" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlCostAdd" runat="server" />
    </form>
</body>
</html>
