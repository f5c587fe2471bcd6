<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemAttach" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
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
        <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><a href="javascript:DelFile('<%# HttpUtility.JavaScriptStringEncode(Eval("FileName").ToString()) %>')">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden">
            <ContentPane><Template>
                Delete this attachment?
                <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        File <asp:FileUpload ID="fuMain" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <div style="display:none"><asp:TextBox ID="textNameH" runat="server" /></div>
        <asp:ImageButton ID="btnUpload" runat="server" ImageUrl="Application_Images/16x16/btnUpload.png" AlternateText="Upload" OnClick="btnUpload_Click" />
    </form>
</body>
</html>
