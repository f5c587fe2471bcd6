<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_SysGlobalCP" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <input type="button" id="btnAdd" value="Add" onclick="document.getElementById('<%=textOP.ClientID%>').value='Add';document.getElementById('<%=dialogCPInfo.ClientID%>').style.display='';" />
        <igg:WebDataGrid ID="dgCPList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField DataFieldName="sys_suspend_begin" Key="sys_suspend_begin"><Header Text="Begin" /></igg:BoundDataField>
                <igg:BoundDataField DataFieldName="sys_suspend_end" Key="sys_suspend_end"><Header Text="End" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Edit">
                    <Header Text="" />
                    <ItemTemplate>
                        <asp:ImageButton ID="btnEditCPListPre" runat="server" AlternateText="Edit" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnEditCPListPre_Clicked" />
                        <asp:ImageButton ID="btnSusDel" runat="server" AlternateText="Delete" CommandArgument='<%# Eval("sys_suspend_id") %>' OnClick="btnSusDel_Click" />
                    </ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogCPInfo" runat="server"><ContentPane><Template>
            Begin <ige:WebDatePicker ID="dateStart" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            End <ige:WebDatePicker ID="dateEnd" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            <asp:Label ID="lbCPMSG" runat="server" />
            <asp:ImageButton ID="btnCPSave" runat="server" AlternateText="Save" OnClick="btnCPSave_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textOP" runat="server" style="display:none" />
        <div style="display:none">
            <asp:TextBox ID="textCPSusIdH" runat="server" />
        </div>
            </form>
</body>
</html>
