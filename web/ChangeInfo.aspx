<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeInfo" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
    // The save button is disabled once its postback has gone, so a second click cannot save twice.
    function disablebuttonaftersavee(btn) { setTimeout(function () { btn.disabled = true; }, 0); }
    // Buttons of a change the analyst may not edit only say so.
    function CheckAllowed(btn) { alert('You are not allowed to change this Change.'); }
</script>
</head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <asp:HiddenField ID="hdnSomeField" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogApplyApproval" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbApprvMsg" runat="server" />
            <asp:ImageButton ID="btnApplyApprvl" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="btnApplyApprvl_Click" />
            <asp:ImageButton ID="btnCloseApplyApprvl" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="No" ToolTip="No" OnClick="btnCloseApplyApprvl_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textChgAllowed" runat="server" />
            <asp:TextBox ID="sys_asset_idH" runat="server" />
            <asp:TextBox ID="sys_asset_locationH" runat="server" />
            <asp:TextBox ID="sys_change_requesttypeH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_requestedbyH" runat="server" />
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_assignedtocabgroupH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="ele_tabsize" runat="server" />
            <asp:TextBox ID="textItemH" runat="server" />
            <asp:TextBox ID="textIdH" runat="server" />
            <asp:TextBox ID="textTabCIdH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <igg:WebHierarchicalDataGrid ID="hdgCommntData" runat="server" />
        <igds:DataView ID="dvMain" runat="server" />
        <igds:DataView ID="dvDetail" runat="server" />
        <igds:WebHierarchicalDataSource ID="hdsCommnt" runat="server" />
        <asp:PlaceHolder ID="phDG" runat="server">
            <igg:WebDataGrid ID="dgTask" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Task"><Header Text="Task" />
                        <ItemTemplate><a href='<%# GetItemUrl("TaskInfo.aspx?from=change&sys_action_id=", "task", Eval("sys_action_id")) %>'><%# Eval("sys_action_id") %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="Date" DataFieldName="sys_actiondate"><Header Text="Date" /></igg:BoundDataField>
                    <igg:BoundDataField Key="Description" DataFieldName="actiondesc"><Header Text="Description" /></igg:BoundDataField>
                    <igg:TemplateDataField Key="Status"><Header Text="Status" />
                        <ItemTemplate><%# Eval("sys_actionstatus").ToString() == "0" ? "Scheduled" : "Complete" %></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgHistory" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:BoundDataField Key="sys_timestamp" DataFieldName="sys_timestamp"><Header Text="Date" /></igg:BoundDataField>
                    <igg:BoundDataField Key="sys_user" DataFieldName="sys_user"><Header Text="User" /></igg:BoundDataField>
                    <igg:BoundDataField Key="sys_changedfield" DataFieldName="sys_changedfield"><Header Text="Field" /></igg:BoundDataField>
                    <igg:TemplateDataField Key="sys_changedfrom"><Header Text="From" /></igg:TemplateDataField>
                    <igg:TemplateDataField Key="sys_changedto"><Header Text="To" /></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="FileName"><Header Text="File" />
                        <ItemTemplate><a href='<%# GetItemUrl("GetAttachment.aspx?fn=", "attach", Eval("FileName")) %>'><%# HttpUtility.HtmlEncode(Eval("FileName")) %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="AttachDate" DataFieldName="AttachDate"><Header Text="Date" /></igg:BoundDataField>
                    <igg:TemplateDataField Key="Delete"><Header Text="Delete" />
                        <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('textItemH').value='attach';document.getElementById('textIdH').value=this.getAttribute('data-file');__doPostBack('<%# btnDel.UniqueID %>','');" data-file='<%# HttpUtility.HtmlAttributeEncode(Eval("FileName").ToString()) %>'>Delete</a></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgCallback" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Callback"><Header Text="Callback" />
                        <ItemTemplate><a href='<%# GetItemUrl("ChangeCallbackInfo.aspx?sys_callback_id=", "callback", Eval("sys_callback_id")) %>'><%# Eval("sys_callback_datetime") %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="Note" DataFieldName="sys_callback_note"><Header Text="Note" /></igg:BoundDataField>
                    <igg:TemplateDataField Key="Reminder"><Header Text="Reminder" />
                        <ItemTemplate><%# Eval("sys_enablereminder").ToString().ToLower() == "true" ? "Enabled" : "Disabled" %></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgCost" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Date"><Header Text="Date" />
                        <ItemTemplate><a href='<%# GetItemUrl("CostTransn.aspx?back=Change&sys_cost_id=", "cost", Eval("sys_cost_id")) %>'><%# Eval("sys_cost_date") %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="Description" DataFieldName="sys_cost_description"><Header Text="Description" /></igg:BoundDataField>
                    <igg:BoundDataField Key="Value" DataFieldName="sys_cost_value"><Header Text="Value" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
            <ig:WebTab ID="tabLink" runat="server" Visible="false" EnableViewState="false" />
            <igg:WebDataGrid ID="dgReq" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Request"><Header Text="Request" />
                        <ItemTemplate><a href='<%# GetItemUrl("ReqInfo.aspx?sys_request_id=", "link", Eval("sys_request_id")) %>'><%# Eval("sys_request_id") %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="Summary" DataFieldName="sys_problemsummary"><Header Text="Summary" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgProblem" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Problem"><Header Text="Problem" />
                        <ItemTemplate><a href='<%# GetItemUrl("ProblemInfo.aspx?sys_problem_id=", "link", Eval("sys_problem_id")) %>'><%# Eval("sys_problem_id") %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:BoundDataField Key="Summary" DataFieldName="sys_problem_summary"><Header Text="Summary" /></igg:BoundDataField>
                </Columns>
            </igg:WebDataGrid>
            <igg:WebDataGrid ID="dgApproval" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <igg:TemplateDataField Key="Approver"><Header Text="Approver" />
                        <ItemTemplate><a href='<%# GetItemUrl("ChangeApproval.aspx?sys_changeapproval_id=", "approval", Eval("sys_changeapproval_id")) %>'><%# Eval("sys_username") %><%# Eval("sys_cab") %></a></ItemTemplate></igg:TemplateDataField>
                    <igg:TemplateDataField Key="State"><Header Text="State" />
                        <ItemTemplate><%# new[] { "Not Yet Requested", "Requested", "Approved", "Rejected" }[Convert.ToInt32("0" + Eval("sys_approval_state"))] %></ItemTemplate></igg:TemplateDataField>
                </Columns>
            </igg:WebDataGrid>
        </asp:PlaceHolder>
        <ig:WebDialogWindow ID="dialogComComfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbComplt" runat="server" />
            <asp:ImageButton ID="btnCompltTask" runat="server" ImageUrl="Application_Images/16x16/btnCompltTask.png" AlternateText="Complete task" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogTaskTemplate" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbTaskTemplateMsg" runat="server" />
            <asp:ImageButton ID="btnApplyTaskTemplate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="btnApplyTaskTemplate_Click" />
            <asp:HyperLink ID="hlNoTaskTemplate" runat="server" Text="No" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
        <asp:Label ID="lbCost" runat="server" />
    </form>
</body>
</html>
