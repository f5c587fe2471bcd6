<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserTask" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <div id="StyleArea" runat="server"></div>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></x1:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textColNameH" runat="server" />
            <asp:TextBox ID="textColWidthH" runat="server" />
            <asp:TextBox ID="textMoveColH" runat="server" />
            <asp:TextBox ID="textTargetIndexH" runat="server" />
            <asp:TextBox ID="textNameH" runat="server" />
            <asp:TextBox ID="textHeightH" runat="server" />
            <asp:TextBox ID="textWidthH" runat="server" />
        </div>
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
