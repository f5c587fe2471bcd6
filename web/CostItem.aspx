<%@ Page Language="C#" AutoEventWireup="true" Inherits="CostItem" %>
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
    document.getElementById('<%= textVal.ClientID %>').value = '';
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
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <a href="javascript:addItem();"><img src="Application_Images/24x24/add_icon_24px.png" alt="Add" /> Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_costitem">
            <Columns>
                <iggrid:TemplateDataField Key="Edit">
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# DataBinder.Eval(Container, "DataItem.sys_costitem") %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_costitem") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                    <Header Text="Cost Item" />
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="Desc" DataFieldName="sys_costitem_description">
                    <Header Text="Description" />
                </iggrid:BoundDataField>
                <iggrid:BoundDataField Key="Value" DataFieldName="sys_costitem_value">
                    <Header Text="Value" />
                </iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Del">
                    <ItemTemplate>
                        <a href="javascript:delItem('<%# HttpUtility.JavaScriptStringEncode(DataBinder.Eval(Container, "DataItem.sys_costitem").ToString()) %>');">Delete</a>
                    </ItemTemplate>
                    <Header Text="" />
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="220px">
            <Header CaptionText="Edit Cost Item" />
            <ContentPane>
                <Template>
                    <p>Cost Item: <asp:TextBox ID="textName" runat="server" MaxLength="50" /></p>
                    <p>Description: <asp:TextBox ID="textDesc" runat="server" MaxLength="255" /></p>
                    <p>Value: <asp:TextBox ID="textVal" runat="server" /></p>
                    <p><asp:Label ID="lbMSG" runat="server" ForeColor="Red" /></p>
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="300px" Height="140px">
            <Header CaptionText="Delete" />
            <ContentPane>
                <Template>
                    <p>Are you sure you want to delete this cost item?</p>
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
