<%@ Page Language="C#" AutoEventWireup="true" Inherits="LoginUser" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <style type="text/css">body { background-color: <%=strBackColor%>; background-image: url('<%=strBackImg%>'); }</style>
    <script type="text/javascript">
    function setClientTime() { document.getElementById('<%=HiddenFieldClientTime.ClientID%>').value = new Date().getTimezoneOffset(); }
</script>
</head>
<body onload="setClientTime()">
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HiddenField ID="HiddenFieldClientTime" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane>
                <Template>
                    <asp:Label ID="lbMsg" runat="server" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
