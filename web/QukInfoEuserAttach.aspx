<%@ Page Language="C#" AutoEventWireup="true" Inherits="QukInfoEuserAttach" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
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
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="lbTTL" runat="server" />
        <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><a href="javascript:DelFile('<%# HttpUtility.JavaScriptStringEncode(Eval("FileName").ToString()) %>')">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server">
            <ContentPane><Template>
                <asp:Label ID="lbDelMSG" runat="server" Text="Delete this attachment?" />
                <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none"><asp:TextBox ID="textNameH" runat="server" /></div>
    </form>
</body>
</html>
