<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportExternalFlatFileMapping" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addItem() {
    document.getElementById('<%= textOP.ClientID %>').value = 'Add';
    document.getElementById('<%= tbIdH.ClientID %>').value = '';
    document.getElementById('<%= tbOrder.ClientID %>').value = '';
    document.getElementById('<%= tbLSDField.ClientID %>').value = '';
    document.getElementById('dialogInfo').style.display = '';
}
function delItem(id) {
    document.getElementById('<%= tbIdH.ClientID %>').value = id;
    document.getElementById('dialogDelConfirm').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <a href="javascript:addItem();">Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_mapping_id">
            <Columns>
                <iggrid:TemplateDataField Key="Order">
                    <Header Text="Order" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# DataBinder.Eval(Container, "DataItem.sys_order") %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_mapping_id") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="Field" DataFieldName="sys_lsd_field"><Header Text="Field" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Del">
                    <Header Text="" />
                    <ItemTemplate>
                        <a href="javascript:delItem('<%# DataBinder.Eval(Container, "DataItem.sys_mapping_id") %>');">Delete</a>
                    </ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="220px">
            <Header CaptionText="Edit Field Mapping" />
            <ContentPane>
                <Template>
                    <p>Order: <asp:TextBox ID="tbOrder" runat="server" /></p>
                    <p>Field: <asp:TextBox ID="tbLSDField" runat="server" /></p>
                    <p><asp:Label ID="lbMSG" runat="server" ForeColor="Red" /></p>
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="300px" Height="140px">
            <Header CaptionText="Delete" />
            <ContentPane>
                <Template>
                    <p>Are you sure you want to delete this field mapping?</p>
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Delete_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane>
                <Template>
                    <div style="display:none">
                        <asp:TextBox ID="tbIdH" runat="server" />
                        <asp:TextBox ID="textOP" runat="server" />
                    </div>
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
