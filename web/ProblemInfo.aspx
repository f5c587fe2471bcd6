<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemInfo" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
    <asp:Literal ID="txtArray" runat="server" />
    function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
    function DelItem(item, id) {
        document.getElementById('<%=textItemH.ClientID%>').value = item;
        document.getElementById('<%=textIdH.ClientID%>').value = id;
        show('<%=dialogDelConfirm.ClientID%>', true);
    }
    function CompleteTask(id) {
        document.getElementById('<%=textIdH.ClientID%>').value = id;
        show('<%=dialogComComfirm.ClientID%>', true);
    }
    </script>
</head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:PlaceHolder ID="phDG" runat="server">
            <igg:WebDataGrid ID="dgTask" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Task"><Header Text="Task" />
                        <ItemTemplate><a href='<%# GetTaskUrl(Eval("sys_action_id")) %>'><%# Eval("sys_action_id") %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="Date" DataFieldName="sys_actiondate"><Header Text="Date" /></igg:BoundDataField>
                    <igg:TemplateDataField Key="Status"><Header Text="Status" />
                        <ItemTemplate><%# GetTaskStatus(Eval("sys_actionstatus")) %></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="FileName"><Header Text="File" />
                        <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# GetAttachUrl(Eval("FileName")) %>' Text='<%# Eval("FileName") %>' /></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="AttachDate" DataFieldName="AttachDate"><Header Text="Date" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgReq" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Request"><Header Text="Request" />
                        <ItemTemplate><a href='<%# GetReqUrl(Eval("sys_request_id")) %>'><%# Eval("sys_request_id") %></a></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgChange" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Change"><Header Text="Change" />
                        <ItemTemplate><a href='<%# GetChangeUrl(Eval("sys_change_id")) %>'><%# Eval("sys_change_id") %></a></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgCommt" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Subject"><Header Text="Subject" />
                        <ItemTemplate><a href='<%# GetCommntUrl(Eval("sys_comment_id")) %>'><%# Eval("sys_commentsubject") %></a></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgCallback" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Callback"><Header Text="Callback" />
                        <ItemTemplate><a href='<%# GetCallbackUrl(Eval("sys_callback_id")) %>'><%# Eval("sys_callback_datetime") %></a></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgCost" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Cost"><Header Text="Cost" />
                        <ItemTemplate><a href='<%# GetCostTransactionUrl(Eval("sys_cost_id")) %>'><%# Eval("sys_cost_id") %></a></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgHistory" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:BoundDataField Key="sys_field" DataFieldName="sys_field"><Header Text="Field" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
            <ig:WebTab ID="tabLink" runat="server" Visible="false" />
        </asp:PlaceHolder>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogEsc" runat="server" Modal="true" Width="400px" Height="240px">
            <Header CaptionText="Escalation" />
            <ContentPane>
                <Template>
                    Escalation 1 <ige:WebDateTimeEditor ID="dpEsc1" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
                    Escalation 2 <ige:WebDateTimeEditor ID="dpEsc2" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
                    Escalation 3 <ige:WebDateTimeEditor ID="dpEsc3" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
                    Expire <ige:WebDateTimeEditor ID="dpExpire" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
                    <asp:ImageButton ID="imgLdDefEsc" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Load Default" ToolTip="Load Default" OnClick="imgLdDefEsc_Click" />
                    <asp:ImageButton ID="imgSaveEsc" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSaveEsc_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogComComfirm" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template>Complete this task?
                <asp:ImageButton ID="btnCompltTask" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Complete" ToolTip="Complete" OnClick="btnCompltTask_Click" /></Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template>Delete this item?
                <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" /></Template></ContentPane>
        </ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="sys_requesttype_idH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_loggedbyH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_solution_idH" runat="server" />
            <asp:TextBox ID="textIdH" runat="server" />
            <asp:TextBox ID="textItemH" runat="server" />
            <asp:TextBox ID="textTabCIdH" runat="server" />
            <asp:TextBox ID="ele_tabsize" runat="server" />
            <asp:TextBox ID="textChgAllowed" runat="server" />
        </div>
    </form>
</body>
</html>
