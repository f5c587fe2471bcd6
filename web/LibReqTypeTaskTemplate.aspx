<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibReqTypeTaskTemplate" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function delItem(id) {
    document.getElementById('<%= textIDH.ClientID %>').value = id;
    document.getElementById('dialogDelConfirm').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_action_id">
            <Columns>
                <iggrid:TemplateDataField Key="ID">
                    <Header Text="ID" />
                    <ItemTemplate>
                        <asp:HyperLink ID="hlTask" runat="server" NavigateUrl='<%# ((LibReqTypeTaskTemplate)Page).GetURL(DataBinder.Eval(Container, "DataItem.sys_action_id")) %>' Text='<%# DataBinder.Eval(Container, "DataItem.sys_action_id") %>' />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="Type" DataFieldName="sys_actiontype_id"><Header Text="Type" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="User" DataFieldName="sys_username"><Header Text="Assigned To" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Depend">
                    <Header Text="Depends On" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnDependency" runat="server" Text='<%# ((LibReqTypeTaskTemplate)Page).GetDependency(DataBinder.Eval(Container, "DataItem.sys_action_id")) %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_action_id") %>' OnClick="btnDependencyClick" />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Del">
                    <Header Text="" />
                    <ItemTemplate>
                        <a href="javascript:delItem('<%# DataBinder.Eval(Container, "DataItem.sys_action_id") %>');">Delete</a>
                    </ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <a href="LibReqTypeTaskTemplateTaskInfo.aspx?sys_requesttype_id=<%= Server.UrlEncode(Convert.ToString(ViewState["sys_requesttype_id"])) %>">Add</a>
        <ig:WebDialogWindow ID="dialogSelDepend" runat="server" Modal="true" Width="400px" Height="300px">
            <Header CaptionText="Depends On" />
            <ContentPane>
                <Template>
                    <iggrid:WebDataGrid ID="dgTaskTemplateList" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_action_id">
                        <Columns>
                            <iggrid:BoundDataField Key="ID" DataFieldName="sys_action_id"><Header Text="ID" /></iggrid:BoundDataField>
                            <iggrid:TemplateDataField Key="Depend"><Header Text="Depends" /></iggrid:TemplateDataField>
                        </Columns>
                    </iggrid:WebDataGrid>
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="300px" Height="140px">
            <Header CaptionText="Delete" />
            <ContentPane>
                <Template>
                    <p>Are you sure you want to delete this task?</p>
                    <p><asp:Label ID="lbDelMSG" runat="server" ForeColor="Red" /></p>
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Delete_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane>
                <Template>
                    <asp:TextBox ID="textIDH" runat="server" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
