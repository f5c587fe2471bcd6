<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqAttach" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
    function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
    function FileUp(a) { show('<%=dialogInfo.ClientID%>', true); }
    function CheckAllowed(a) { alert('The request is closed.'); }
    function DelFile(name) {
        document.getElementById('<%=textNameH.ClientID%>').value = name;
        show('<%=dialogDelConfirm.ClientID%>', true);
    }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" Text="Attachments" /></h3>
        <asp:HyperLink ID="h2Add" runat="server" NavigateUrl="javascript:void(0)" Text="Add" />
        <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><a href="javascript:DelFile('<%# HttpUtility.JavaScriptStringEncode(Eval("FileName").ToString()) %>')">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template>
                <asp:Label ID="lbDelMSG" runat="server" Text="Delete this attachment?" />
                <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="200px">
            <Header CaptionText="Add Attachment" />
            <ContentPane><Template>
                <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional">
                    <Triggers><asp:PostBackTrigger ControlID="btnUpload" /></Triggers>
                    <ContentTemplate>
                        <asp:Label ID="Label1" runat="server" Text="File" />
                        <asp:FileUpload ID="fuMain" runat="server" /><br />
                        <asp:Label ID="lbMSG" runat="server" ForeColor="Red" /><br />
                        <asp:ImageButton ID="btnUpload" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Upload" ToolTip="Upload" OnClick="btnUpload_Click" />
                    </ContentTemplate>
                </asp:UpdatePanel>
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none"><asp:TextBox ID="textNameH" runat="server" /></div>
    </form>
</body>
</html>
