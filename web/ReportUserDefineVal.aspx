<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportUserDefineVal" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbTTL" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:ImageButton ID="imgRun" runat="server" AlternateText="Run" ToolTip="Run" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRun_Click" />
    </form>
</body>
</html>
