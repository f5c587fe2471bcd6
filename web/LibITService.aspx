<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibITService" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>IT Services</h3>
        <a href="javascript:void(0)" onclick="document.getElementById('<%=textOP.ClientID%>').value='Add';document.getElementById('<%=textNameH.ClientID%>').value='';document.getElementById('<%= dialogInfo.ClientID %>').style.display='';">Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_itservice_id">
            <Columns>
                <iggrid:TemplateDataField Key="Edit">
                    <Header Text="IT Service" />
                    <ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_itservice") %>' Text='<%# Eval("sys_itservice") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="sys_itservice_description" DataFieldName="sys_itservice_description"><Header Text="Description" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_itservice") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
            <p>Name: <asp:TextBox ID="textName" runat="server" /> Description: <asp:TextBox ID="textDesc" runat="server" />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
            <asp:Label ID="lbMSG" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <p><asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" /> <asp:Label ID="lbDelMSG" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textNameH" runat="server" />
            <asp:TextBox ID="textOP" runat="server" />
        </div>
    </form>
</body>
</html>
