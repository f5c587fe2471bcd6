<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysPendingOutEmails" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
    function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
    function DelMail(id) {
        document.getElementById('<%=textNameH.ClientID%>').value = id;
        show('<%=dialogDelConfirm.ClientID%>', true);
    }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Pending Outgoing E-mails</h3>
        <asp:Button ID="btnDeleteSelected" runat="server" Text="Delete Selected" OnClick="btnDeleteSelected_Click" />
        <asp:Button ID="btnRetry" runat="server" Text="Resend Selected" OnClick="btnRetry_Click" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_mail_id">
            <Columns>
                <igg:TemplateDataField Key="Select"><Header Text="" />
                    <ItemTemplate><asp:CheckBox ID="chkMail" runat="server" /><asp:HiddenField ID="hdnMailID" runat="server" Value='<%# Eval("sys_mail_id") %>' /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete"><Header Text="Delete" />
                    <ItemTemplate><a href="javascript:DelMail('<%# Eval("sys_mail_id") %>')">Delete</a></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_mail_to" DataFieldName="sys_mail_to"><Header Text="To" /></igg:BoundDataField>
                <igg:TemplateDataField Key="sys_mail_subject"><Header Text="Subject" /></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_mail_creationtime" DataFieldName="sys_mail_creationtime"><Header Text="Created" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_mail_tried" DataFieldName="sys_mail_tried"><Header Text="Tried" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_mail_status" DataFieldName="sys_mail_status"><Header Text="Status" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_mail_siteid" DataFieldName="sys_mail_siteid"><Header Text="Site Id" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template>Delete this e-mail?
                <asp:ImageButton ID="btnDel" runat="server" ToolTip="Delete" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" OnClick="btnDel_Click" /></Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane><Template><asp:TextBox ID="textNameH" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
