<%@ Page Language="C#" AutoEventWireup="true" Inherits="Banner" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title><%=Application["apptitle"]%></title>
    <style type="text/css">body { margin: 0; background-color: <%=strBackColor%>; background-image: url('<%=strBackImg%>'); }</style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <div style="position: absolute; bottom: 0; left: 0; width: 100%; white-space: nowrap; color: <%=strTickerColor%>;">
            <asp:Label ID="lbWBLeft" runat="server" style="display: inline-block;" /><marquee scrolldelay="<%=strWBScrollDelay%>" scrollamount="<%=strWBScrollStep%>"><%=strWB%></marquee>
        </div>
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
