<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlExportReqDBInfo" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <p>Server: <asp:TextBox ID="textDBConn" runat="server" /> Database: <asp:TextBox ID="textDBName" runat="server" />
        User: <asp:TextBox ID="textDBUser" runat="server" /> Password: <asp:TextBox ID="textDBPass" runat="server" TextMode="Password" />
        Table: <asp:TextBox ID="tbTable" runat="server" />
        <asp:ImageButton ID="btnSave" runat="server" AlternateText="Save" OnClick="btnSave_Click" />
        <asp:Label ID="lbConnectionMsg" runat="server" /></p>
        <p><asp:Label ID="lbInstruction" runat="server" /> <asp:Label ID="lbInstruction2" runat="server" /></p>
        <a href="javascript:void(0)" onclick="document.getElementById('<%=textOP.ClientID%>').value='Add';document.getElementById('<%=tbIdH.ClientID%>').value='';document.getElementById('<%=dialogInfo.ClientID%>').style.display='';">Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_mapping_id">
            <Columns>
                <iggrid:BoundDataField Key="sys_lsd_field" DataFieldName="sys_lsd_field"><Header Text="Table Field" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="External">
                    <Header Text="External Field" />
                    <ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_mapping_id") %>' Text='<%# Eval("sys_external_field") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= tbIdH.ClientID %>').value='<%# Eval("sys_mapping_id") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
        <p><asp:Label ID="lbLSDField" runat="server" />: <asp:TextBox ID="tbLSDField" runat="server" /> External Field: <asp:TextBox ID="tbExternalField" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save Mapping" OnClick="btnUpdate_Click" />
        <asp:Label ID="lbMSG" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="tbIdH" runat="server" />
            <asp:TextBox ID="textOP" runat="server" />
        </div>
    </form>
</body>
</html>
