<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibReqTemplate" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript">
            function addPre() { document.getElementById('<%= dialogSelReqClass.ClientID %>').style.display = ''; return false; }
            function addGo() {
                var dd = document.getElementById('<%= ddReqClass.ClientID %>');
                window.location.href = 'LibReqTemplateInfo.aspx?reqclass=' + encodeURIComponent(dd.options[dd.selectedIndex].value);
                return false;
            }
            function delPre(id) {
                document.getElementById('<%= textNameH.ClientID %>').value = id;
                document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display = '';
                return false;
            }
            function closeDialog(id) { document.getElementById(id).style.display = 'none'; return false; }
        </script>
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:ImageButton ID="btnAddPre" runat="server" ImageUrl="Application_Images/16x16/add_icon_16px.png" AlternateText="Add" ToolTip="Add" OnClientClick="return addPre();" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_request_id">
            <Columns>
                <igg:TemplateDataField Key="sys_requesttemplate">
                    <Header Text="Template" />
                    <ItemTemplate><asp:HyperLink ID="hlTemplate" runat="server" Text='<%# Eval("sys_requesttemplate") %>' NavigateUrl='<%# GetUrl(Eval("sys_request_id"), Eval("sys_requestclass_id")) %>' /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_requestclass_id">
                    <Header Text="Class" />
                    <ItemTemplate><asp:Label ID="lbClass" runat="server" Text='<%# Eval("sys_requestclass_id") %>' /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Edit">
                    <Header Text="Rename" />
                    <ItemTemplate><asp:ImageButton ID="btnEdit" runat="server" ImageUrl="Application_Images/16x16/icons_edit_16px.png" AlternateText="Rename" ToolTip="Rename" CommandArgument='<%# Eval("sys_request_id") %>' OnClick="btnEdit_Click" /></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><asp:ImageButton ID="btnDelPre" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" OnClientClick='<%# "return delPre(\"" + Eval("sys_request_id") + "\");" %>' /></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogSelReqClass" runat="server" Modal="true">
            <ContentPane>
                <Template>
                    <p><asp:Label ID="lbReqClass" runat="server" /> <igl:WebDropDown ID="ddReqClass" runat="server" /></p>
                    <asp:ImageButton ID="btnSelReqClass" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="OK" ToolTip="OK" OnClientClick="return addGo();" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true">
            <ContentPane>
                <Template>
                    <p>Name <asp:TextBox ID="textName" runat="server" /></p>
                    <p><asp:Label ID="lbMSG" runat="server" ForeColor="Red" /></p>
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                    <asp:ImageButton ID="btnClose" runat="server" ImageUrl="Application_Images/24x24/cancel_icon_24ds.png" AlternateText="Close" ToolTip="Close" OnClientClick="return closeDialog('dialogInfo');" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true">
            <ContentPane>
                <Template>
                    <p>Do you wish to delete this template?</p>
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Yes" ToolTip="Yes" OnClick="btnDel_Click" />
                    <asp:ImageButton ID="btnDelClose" runat="server" ImageUrl="Application_Images/24x24/cancel_icon_24ds.png" AlternateText="No" ToolTip="No" OnClientClick="return closeDialog('dialogDelConfirm');" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane>
                <Template>
                    <asp:TextBox ID="textNameH" runat="server" />
                    <asp:TextBox ID="textOP" runat="server" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
