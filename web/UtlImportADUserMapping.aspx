<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportADUserMapping" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:ImageButton ID="btnAddPre" runat="server" ImageUrl="Application_Images/16x16/add_icon_16px.png" AlternateText="Add" ToolTip="Add" OnClientClick="return addPre();" />
        <script type="text/javascript">
            function addPre() {
                document.getElementById('<%= textOP.ClientID %>').value = 'Add';
                document.getElementById('<%= textADAtt.ClientID %>').value = '';
                document.getElementById('<%= dialogInfo.ClientID %>').style.display = '';
                return false;
            }
            function delPre(id) {
                document.getElementById('<%= textNameH.ClientID %>').value = id;
                document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display = '';
                return false;
            }
            function closeDialog(id) { document.getElementById(id).style.display = 'none'; return false; }
        </script>
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_euser_attribute">
            <Columns>
                <igg:TemplateDataField Key="sys_euser_attribute">
                    <Header Text="Field" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# Eval("sys_euser_attribute") %>' CommandArgument='<%# Eval("sys_euser_attribute") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="sys_ad_attribute">
                    <Header Text="Active Directory Attribute" />
                    <ItemTemplate><%# Eval("sys_ad_attribute") %></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate>
                        <asp:ImageButton ID="btnDelPre" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" OnClientClick='<%# "return delPre(\"" + Eval("sys_euser_attribute") + "\");" %>' />
                    </ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true">
            <ContentPane>
                <Template>
                    <p><asp:Label ID="lbUserField" runat="server" /> <igl:WebDropDown ID="ddFieldName" runat="server" /></p>
                    <p>Active Directory Attribute <asp:TextBox ID="textADAtt" runat="server" /></p>
                    <p><asp:Label ID="lbMSG" runat="server" ForeColor="Red" /></p>
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                    <asp:ImageButton ID="btnClose" runat="server" ImageUrl="Application_Images/24x24/cancel_icon_24ds.png" AlternateText="Close" ToolTip="Close" OnClientClick="return closeDialog('dialogInfo');" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true">
            <ContentPane>
                <Template>
                    <p>Do you wish to delete this mapping?</p>
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Yes" ToolTip="Yes" OnClick="btnDel_Click" />
                    <asp:ImageButton ID="btnDelClose" runat="server" ImageUrl="Application_Images/24x24/cancel_icon_24ds.png" AlternateText="No" ToolTip="No" OnClientClick="return closeDialog('dialogDelConfirm');" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane>
                <Template>
                    <div style="display:none">
                        <asp:TextBox ID="textNameH" runat="server" />
                        <asp:TextBox ID="textOP" runat="server" />
                    </div>
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
