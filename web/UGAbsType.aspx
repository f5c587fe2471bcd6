<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGAbsType" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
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
    function DelItem(id) {
        document.getElementById('<%=textNameH.ClientID%>').value = id;
        show('<%=dialogDelConfirm.ClientID%>', true);
    }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <a href="javascript:AddItem()">Add</a>
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_userunavailreason_id">
            <Columns>
                <igg:TemplateDataField Key="Name">
                    <Header Text="Absence Type" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# Eval("sys_userunavailreason_id") %>' CommandArgument='<%# Eval("sys_userunavailreason_id") %>' OnClick="btnEditPre_Clicked" />
                    </ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Color">
                    <Header Text="Color" />
                    <ItemTemplate><span style='background-color:<%# Eval("sys_userunavailreason_color") %>'><%# Eval("sys_userunavailreason_color") %></span></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="Delete" />
                    <ItemTemplate><a href="javascript:DelItem('<%# HttpUtility.JavaScriptStringEncode(Eval("sys_userunavailreason_id").ToString()) %>')">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="200px">
            <ContentPane>
                <Template>
                    Name <asp:TextBox ID="textName" runat="server" /><br />
                    Color <asp:TextBox ID="textFieldColor" runat="server" />
                    <telerik:RadColorPicker ID="cpField" runat="server" /><br />
                    <asp:Label ID="lbMSG" runat="server" ForeColor="Red" /><br />
                    <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane>
                <Template>
                    <asp:Label ID="lbDelMSG" runat="server" Text="Delete this absence type?" />
                    <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server">
            <ContentPane>
                <Template>
                    <div style="display:none">
                        <asp:TextBox ID="textOP" runat="server" />
                        <asp:TextBox ID="textNameH" runat="server" />
                    </div>
                </Template>
            </ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
