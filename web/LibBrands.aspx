<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibBrands" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addItem() {
    document.getElementById('<%= textOP.ClientID %>').value = 'Add';
    document.getElementById('<%= textNameH.ClientID %>').value = '';
    document.getElementById('<%= textName.ClientID %>').value = '';
    document.getElementById('<%= textDesc.ClientID %>').value = '';
    document.getElementById('dialogInfo').style.display = '';
}
function delItem(id) {
    document.getElementById('<%= textNameH.ClientID %>').value = id;
    document.getElementById('dialogDelConfirm').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Brands</h3>
        <a href="javascript:addItem();"><img src="Application_Images/24x24/add_icon_24px.png" alt="Add" /> Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_brand_id">
            <Columns>
                <iggrid:TemplateDataField Key="Edit">
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# DataBinder.Eval(Container, "DataItem.sys_brand_id") %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_brand_id") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                    <Header Text="Brand" />
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="Desc" DataFieldName="sys_brand_desc">
                    <Header Text="Description" />
                </iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Del">
                    <ItemTemplate>
                        <a href="javascript:delItem('<%# HttpUtility.JavaScriptStringEncode(DataBinder.Eval(Container, "DataItem.sys_brand_id").ToString()) %>');">Delete</a>
                    </ItemTemplate>
                    <Header Text="" />
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="220px">
            <Header CaptionText="Edit Brand" />
            <ContentPane>
                <Template>
                    <p>Brand Name: <asp:TextBox ID="textName" runat="server" MaxLength="50" /></p>
                    <p>Description: <asp:TextBox ID="textDesc" runat="server" MaxLength="255" /></p>
                    <p><asp:Label ID="lbMSG" runat="server" ForeColor="Red" /></p>
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="300px" Height="140px">
            <Header CaptionText="Delete" />
            <ContentPane>
                <Template>
                    <p>Are you sure you want to delete this brand?</p>
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Delete_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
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
