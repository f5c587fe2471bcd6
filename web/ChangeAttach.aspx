<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeAttach" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
    function DelFile(name) {
        document.getElementById('<%=textNameH.ClientID%>').value = name;
        document.getElementById('<%=dialogDelConfirm.ClientID%>').style.display = '';
    }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <x0:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false">
            <Columns>
                <x0:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><a href="javascript:DelFile('<%# HttpUtility.JavaScriptStringEncode(Eval("FileName").ToString()) %>')">Delete</a></ItemTemplate>
                </x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden">
            <ContentPane><Template>
                <asp:Label ID="lbDelMSG" runat="server" Text="Delete this attachment?" />
                <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
            </Template></ContentPane>
        </x1:WebDialogWindow>
        <asp:Label ID="Label1" runat="server" Text="File" />
        <asp:FileUpload ID="fuMain" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="btnUpload" runat="server" AlternateText="Upload" OnClick="btnUpload_Click" />
        <x1:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden" />
        <x1:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden">
            <ContentPane><Template><asp:TextBox ID="textNameH" runat="server" /></Template></ContentPane>
        </x1:WebDialogWindow>
    </form>
</body>
</html>
