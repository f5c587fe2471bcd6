<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_PriorityDetail" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <style type="text/css">body { background-image: url('<%=strBackImg%>'); }</style>
</head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
