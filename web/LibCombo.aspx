<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibCombo" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
    function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
    function AddItem() {
        document.getElementById('<%=textOP.ClientID%>').value = 'Add';
        document.getElementById('<%=textName.ClientID%>').value = '';
        show('<%=dialogInfo.ClientID%>', true);
    }
    function DelItem(name) {
        document.getElementById('<%=textNameH.ClientID%>').value = name;
        show('<%=dialogDelConfirm.ClientID%>', true);
    }
    function AddSubItem() {
        document.getElementById('<%=textSubName.ClientID%>').value = '';
        show('<%=dialogSubInfo.ClientID%>', true);
    }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Combo Box Lists</h3>
        <a href="javascript:AddItem()">Add</a>
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="listitem">
            <Columns>
                <igg:TemplateDataField Key="Name">
                    <Header Text="List" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# Eval("listitem") %>' CommandArgument='<%# Eval("listitem") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><a href="javascript:DelItem('<%# HttpUtility.JavaScriptStringEncode(Eval("listitem").ToString()) %>')">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane>
                <Template>
                    Name <asp:TextBox ID="textName" runat="server" /><br />
                    <asp:Label ID="lbMSG" runat="server" ForeColor="Red" /><br />
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane>
                <Template>
                    Delete this list?
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSubItem" runat="server" Modal="true" Width="500px" Height="400px">
            <Header CaptionText="List Items" />
            <ContentPane>
                <Template>
                    <a href="javascript:AddSubItem()">Add Item</a>
                    <igg:WebDataGrid ID="dgSubItem" runat="server" AutoGenerateColumns="false" DataKeyFields="listitem_id">
                        <Columns>
                            <igg:BoundDataField Key="subName" DataFieldName="listitem"><Header Text="Item" /></igg:BoundDataField>
                            <igg:TemplateDataField Key="subDelete">
                                <Header Text="Delete" />
                                <ItemTemplate>
                                    <asp:ImageButton ID="btnDelSub" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" CommandArgument='<%# Eval("listitem_id") %>' OnClick="btnDelSub_Clicked" />
                                </ItemTemplate>
                            </igg:TemplateDataField>
                        </Columns>
                    </igg:WebDataGrid>
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSubInfo" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Add List Item" />
            <ContentPane>
                <Template>
                    Item <asp:TextBox ID="textSubName" runat="server" /><br />
                    <asp:Label ID="lbSubMSG" runat="server" ForeColor="Red" /><br />
                    <asp:ImageButton ID="btnAddSub" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnAddSub_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane>
                <Template>
                    <asp:TextBox ID="textOP" runat="server" />
                    <asp:TextBox ID="textNameH" runat="server" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
