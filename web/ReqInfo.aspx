<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqInfo" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igtab" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogTemplate" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogEuserConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogComComfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogAttachInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbAttachMsg" runat="server" />
            <asp:FileUpload ID="fuMain" runat="server" />
            <asp:ImageButton ID="btnUpload" runat="server" AlternateText="Upload" OnClick="btnUpload_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogTaskTemplate" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbTaskTemplateMsg" runat="server" />
            <asp:HyperLink ID="hlNoTaskTemplate" runat="server" Text="No" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogEsc" runat="server" WindowState="Hidden"><ContentPane><Template>
            Escalation 1 <igedit:WebDatePicker ID="dpEsc1" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            Escalation 2 <igedit:WebDatePicker ID="dpEsc2" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            Escalation 3 <igedit:WebDatePicker ID="dpEsc3" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            Expire <igedit:WebDatePicker ID="dpExpire" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            <asp:ImageButton ID="imgLdDefEsc" runat="server" AlternateText="Load Default" OnClick="imgLdDefEsc_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogPriorityChgExplanation" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbPriorityExplanation" runat="server" />
            <asp:Label ID="lbExplanationMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_company_idH" runat="server" />
            <asp:TextBox ID="sys_requesttype_idH" runat="server" />
            <asp:TextBox ID="sys_solution_idH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="sys_requestparent_idH" runat="server" />
            <asp:TextBox ID="sys_ownedbyH" runat="server" />
            <asp:TextBox ID="ele_tabsize" runat="server" />
            <asp:TextBox ID="textItemH" runat="server" />
            <asp:TextBox ID="textIdH" runat="server" />
            <asp:TextBox ID="textTabCIdH" runat="server" />
            <%-- Posted by name from a list row's delete (page script and the attachment tab), so it stands outside the dialogs. --%>
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </div>
        <igtab:WebTab ID="tabLink" runat="server" Visible="false"></igtab:WebTab>
        <igds:DataView ID="dvDetail" runat="server"></igds:DataView>
        <asp:PlaceHolder ID="phDG" runat="server">
            <iggrid:WebDataGrid ID="dgTask" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <iggrid:TemplateDataField Key="Task"><Header Text="Task" />
                        <ItemTemplate><a href='<%# GetTaskUrl(Eval("sys_action_id")) %>'><%# Eval("sys_action_id") %></a></ItemTemplate></iggrid:TemplateDataField>
                    <iggrid:BoundDataField Key="Date" DataFieldName="sys_actiondate"><Header Text="Date" /></iggrid:BoundDataField>
                    <iggrid:BoundDataField Key="Description" DataFieldName="actiondesc"><Header Text="Description" /></iggrid:BoundDataField>
                    <iggrid:TemplateDataField Key="Status"><Header Text="Status" />
                        <ItemTemplate><%# GetTaskStatus(Eval("sys_actionstatus")) %></ItemTemplate></iggrid:TemplateDataField>
                </Columns>
            </iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <iggrid:TemplateDataField Key="FileName"><Header Text="File" />
                        <ItemTemplate><asp:HyperLink runat="server" NavigateUrl='<%# GetAttachUrl(Eval("FileName")) %>' Text='<%# Eval("FileName") %>' /></ItemTemplate></iggrid:TemplateDataField>
                    <iggrid:BoundDataField Key="AttachDate" DataFieldName="AttachDate"><Header Text="Date" /></iggrid:BoundDataField>
                    <iggrid:TemplateDataField Key="Delete"><Header Text="Delete" />
                        <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('textItemH').value='attach';document.getElementById('textIdH').value=this.getAttribute('data-file');__doPostBack('btnDel','');" data-file='<%# Eval("FileName") %>'>Delete</a></ItemTemplate></iggrid:TemplateDataField>
                </Columns>
            </iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgCallback" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <iggrid:TemplateDataField Key="Callback"><Header Text="Callback" />
                        <ItemTemplate><a href='<%# GetCallbackUrl(Eval("sys_callback_id")) %>'><%# Eval("sys_callback_datetime") %></a></ItemTemplate></iggrid:TemplateDataField>
                    <iggrid:BoundDataField Key="Note" DataFieldName="sys_callback_note"><Header Text="Note" /></iggrid:BoundDataField>
                    <iggrid:TemplateDataField Key="Reminder"><Header Text="Reminder" />
                        <ItemTemplate><%# GetCallbackStatus(Eval("sys_enablereminder")) %></ItemTemplate></iggrid:TemplateDataField>
                </Columns>
            </iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgCost" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <iggrid:TemplateDataField Key="Date"><Header Text="Date" />
                        <ItemTemplate><a href='<%# GetCostTransactionUrl(Eval("sys_cost_id")) %>'><%# Eval("sys_cost_date") %></a></ItemTemplate></iggrid:TemplateDataField>
                    <iggrid:BoundDataField Key="Description" DataFieldName="sys_cost_description"><Header Text="Description" /></iggrid:BoundDataField>
                    <iggrid:BoundDataField Key="Value" DataFieldName="sys_cost_value"><Header Text="Value" /></iggrid:BoundDataField>
                </Columns>
            </iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgHistory" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <iggrid:BoundDataField Key="sys_timestamp" DataFieldName="sys_timestamp"><Header Text="Date" /></iggrid:BoundDataField>
                    <iggrid:BoundDataField Key="sys_user" DataFieldName="sys_user"><Header Text="User" /></iggrid:BoundDataField>
                    <iggrid:BoundDataField Key="sys_changedfield" DataFieldName="sys_changedfield"><Header Text="Field" /></iggrid:BoundDataField>
                    <iggrid:TemplateDataField Key="sys_changedfrom"><Header Text="From" /></iggrid:TemplateDataField>
                    <iggrid:TemplateDataField Key="sys_changedto"><Header Text="To" /></iggrid:TemplateDataField>
                </Columns>
            </iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgProblem" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <iggrid:TemplateDataField Key="Problem"><Header Text="Problem" />
                        <ItemTemplate><a href='<%# GetProblemUrl(Eval("sys_problem_id")) %>'><%# Eval("sys_problem_id") %></a></ItemTemplate></iggrid:TemplateDataField>
                    <iggrid:BoundDataField Key="Summary" DataFieldName="sys_problem_summary"><Header Text="Summary" /></iggrid:BoundDataField>
                </Columns>
            </iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgChange" runat="server" AutoGenerateColumns="false" Visible="false" EnableViewState="false">
                <Columns>
                    <iggrid:TemplateDataField Key="Change"><Header Text="Change" />
                        <ItemTemplate><a href='<%# GetChangeUrl(Eval("sys_change_id")) %>'><%# Eval("sys_change_id") %></a></ItemTemplate></iggrid:TemplateDataField>
                    <iggrid:BoundDataField Key="Summary" DataFieldName="sys_change_summary"><Header Text="Summary" /></iggrid:BoundDataField>
                </Columns>
            </iggrid:WebDataGrid>
        </asp:PlaceHolder>
    </form>
</body>
</html>
