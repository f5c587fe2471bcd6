<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportMngFrm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ignav:WebExplorerBar ID="ebMain" runat="server">
            <Groups>
                <ignav:ExplorerBarGroup Text="Statistics"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phStat" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Request reports"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phRequest" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Problem reports"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phProblem" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Change reports"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phChange" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Task reports"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phTask" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Priority / SLA reports"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phPriority" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Miscellaneous reports"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phMisc" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
                <ignav:ExplorerBarGroup Text="Custom reports"><Items><ignav:ExplorerBarItem><Template><asp:PlaceHolder ID="phCustom" runat="server" /></Template></ignav:ExplorerBarItem></Items></ignav:ExplorerBarGroup>
            </Groups>
        </ignav:WebExplorerBar>
        <ig:WebSplitter ID="wsMain" runat="server" Width="100%" Height="600px">
            <Panes>
                <ig:SplitterPane Size="320px"><Template></Template></ig:SplitterPane>
                <ig:SplitterPane><Template><iframe name="ReportDetailFrm" src="<%=strURL%>" style="width: 100%; height: 580px; border: 0;"></iframe></Template></ig:SplitterPane>
            </Panes>
        </ig:WebSplitter>
        <asp:Label ID="lbDelMSG" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <%-- A report row's delete posts these by name (page script), so they stand outside the dialogs. --%>
        <div style="display:none">
            <asp:TextBox ID="textIdH" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
