<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibChgStatus" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:ImageButton ID="btnAddPre" runat="server" ImageUrl="Application_Images/16x16/add_icon_16px.png" AlternateText="Add" ToolTip="Add" OnClientClick="return addPre();" />
        <script type="text/javascript">
            function addPre() {
                document.getElementById('<%= textOP.ClientID %>').value = 'Add';
                document.getElementById('<%= textStatus.ClientID %>').value = '';
                document.getElementById('<%= dialogInfo.ClientID %>').style.display = '';
                return false;
            }
            function delPre(id) {
                document.getElementById('<%= textStatusIDH.ClientID %>').value = id;
                document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display = '';
                return false;
            }
            function closeDialog(id) { document.getElementById(id).style.display = 'none'; return false; }
        </script>
        <igg:WebDataGrid ID="dgChangeStatus" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_change_status_id">
            <Columns>
                <igg:TemplateDataField Key="sys_change_status">
                    <Header Text="Status" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# Eval("sys_change_status") %>' CommandArgument='<%# Eval("sys_change_status_id") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_change_suspend">
                    <Header Text="Behaviour" />
                    <ItemTemplate><%# GetStatusName(Eval("sys_change_suspend")) %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate>
                        <asp:ImageButton ID="btnDelPre" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" OnClientClick='<%# "return delPre(\"" + Eval("sys_change_status_id") + "\");" %>' />
                    </ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true">
            <ContentPane>
                <Template>
                    <p>Status <asp:TextBox ID="textStatus" runat="server" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="textStatus" ErrorMessage="*" EnableClientScript="false" /></p>
                    <p>Behaviour <igl:WebDropDown ID="ddOnStatus" runat="server" /></p>
                    <p>Colour <asp:TextBox ID="textFieldColor" runat="server" /> <tk:RadColorPicker ID="cpField" runat="server" /></p>
                    <p><asp:Label ID="lbMSG" runat="server" ForeColor="Red" /></p>
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                    <asp:ImageButton ID="btnClose" runat="server" ImageUrl="Application_Images/24x24/cancel_icon_24ds.png" AlternateText="Close" ToolTip="Close" OnClientClick="return closeDialog('dialogInfo');" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true">
            <ContentPane>
                <Template>
                    <p><asp:Label ID="lbDelMSG" runat="server" /> <asp:HyperLink ID="hlChgDef" runat="server" Visible="false" /></p>
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Yes" ToolTip="Yes" OnClick="btnDel_Click" />
                    <asp:ImageButton ID="btnDelClose" runat="server" ImageUrl="Application_Images/24x24/cancel_icon_24ds.png" AlternateText="No" ToolTip="No" OnClientClick="return closeDialog('dialogDelConfirm');" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane>
                <Template>
                    <asp:TextBox ID="textStatusIDH" runat="server" />
                    <asp:TextBox ID="textOP" runat="server" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
