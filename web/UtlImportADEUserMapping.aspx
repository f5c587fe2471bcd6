<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlImportADEUserMapping" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <a href="javascript:void(0)" onclick="document.getElementById('<%=textOP.ClientID%>').value='Add';document.getElementById('<%=textNameH.ClientID%>').value='';document.getElementById('<%=dialogInfo.ClientID%>').style.display='';">Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:TemplateDataField Key="Field">
                    <Header Text="End User Field" />
                    <ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" CommandArgument='<%# Eval("sys_euser_attribute") %>' Text='<%# Eval("sys_euser_attribute") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="sys_ad_attribute" DataFieldName="sys_ad_attribute"><Header Text="Active Directory Attribute" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="javascript:void(0)" onclick="document.getElementById('<%= textNameH.ClientID %>').value='<%# Eval("sys_euser_attribute") %>';document.getElementById('<%= dialogDelConfirm.ClientID %>').style.display='';">Delete</a></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template>
        <p><asp:Label ID="lbEUserField" runat="server" />: <iglist:WebDropDown ID="ddFieldName" runat="server"></iglist:WebDropDown>
        Active Directory Attribute: <asp:TextBox ID="textADAtt" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
        <asp:Label ID="lbMSG" runat="server" /></p>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textNameH" runat="server" />
            <asp:TextBox ID="textOP" runat="server" />
        </div>
    </form>
</body>
</html>
