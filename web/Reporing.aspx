<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportMngFrm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ignav:WebExplorerBar ID="ebMain" runat="server" />
        <ig:WebSplitter ID="wsMain" runat="server" />
        <iframe name="ReportDetailFrm" src="<%=strURL%>" style="width: 100%; height: 600px; border: 0;"></iframe>
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" OnClick="btnDel_Click" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textIdH" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
