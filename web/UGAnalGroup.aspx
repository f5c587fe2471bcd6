<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGAnalGroup" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.Web.UI.NavigationControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddPre" runat="server" AlternateText="Add" OnClientClick="document.getElementById('textOP').value='Add';document.getElementById('textNameH').value='';document.getElementById('dialogInfo').style.display='';return false;" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_analgroup"><Header Text="Group" /><ItemTemplate><asp:LinkButton ID="btnEditPre" runat="server" Text='<%# Eval("sys_analgroup") %>' CommandArgument='<%# Eval("sys_analgroup") %>' OnClick="btnEditPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="skills"><Header Text="Skills" /><ItemTemplate><asp:ImageButton ID="btnEditSkillsPre" runat="server" AlternateText="Skills" CommandArgument='<%# Eval("sys_analgroup") %>' OnClick="btnEditSkillsPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="analysts"><Header Text="Analysts" /><ItemTemplate><asp:ImageButton ID="btnEditAnalystPre" runat="server" AlternateText="Members" CommandArgument='<%# Eval("sys_analgroup") %>' OnClick="btnEditAnalystPre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="sites"><Header Text="Sites" /><ItemTemplate><asp:ImageButton ID="btnEditSitePre" runat="server" AlternateText="Sites" CommandArgument='<%# Eval("sys_analgroup") %>' OnClick="btnEditSitePre_Clicked" /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="settings"><Header Text="Settings" /><ItemTemplate><asp:ImageButton ID="btnEditSettingsPre" runat="server" AlternateText="Settings" CommandArgument='<%# Eval("sys_analgroup") %>' OnClick="btnEditSettingsPre_Clicked" OnClientClick='<%# "location.href=\"UGGrpSetting.aspx?type=group&sys_analgroup=" + HttpUtility.UrlEncode(Eval("sys_analgroup").ToString()) + "\";return false;" %>' /></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textNameH').value='<%# Eval("sys_analgroup") %>';document.getElementById('dialogDelConfirm').style.display='';void(0);">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" /><br />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template>
            <asp:Label ID="lbName" runat="server" /> <asp:TextBox ID="textName" runat="server" /><br />
            Escalation 1 Email <asp:TextBox ID="textEsc1" runat="server" /><br />
            Escalation 2 Email <asp:TextBox ID="textEsc2" runat="server" /><br />
            Escalation 3 Email <asp:TextBox ID="textEsc3" runat="server" /><br />
            Resolve Email <asp:TextBox ID="textRes" runat="server" /><br />
            <asp:Label ID="lbResNotfGrp" runat="server" /> <asp:TextBox ID="textReqOver" runat="server" /><br />
            <asp:Label ID="lbMailGrp" runat="server" /> <igl:WebDropDown ID="ddMailGrp" runat="server" /><br />
            <asp:Label ID="lbMailGrpEvry" runat="server" /> <igl:WebDropDown ID="ddMailGrpEvry" runat="server" /><br />
            <asp:Label ID="lbAAISite" runat="server" /> <asp:CheckBox ID="chkAAISite" runat="server" /><br />
            <asp:CheckBox ID="chkBlkEmail" runat="server" Text="Block Group Email" /><br />
            <asp:Label ID="lbMSG" runat="server" /><br />
            <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="Save" OnClick="btnUpdate_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRequestTypes" runat="server"><ContentPane><Template>
            <ignav:WebDataTree ID="treeRequestTypes" runat="server" CheckBoxMode="TriState" />
            <asp:ImageButton ID="btnUpdateReqTypes" runat="server" AlternateText="Save skills" OnClick="btnUpdateReqTypes_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelSite" runat="server"><ContentPane><Template>
        <igg:WebDataGrid ID="dgSiteList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_company_id"><Header Text="Company" /><ItemTemplate><%# UserDA.GetComNameFrmSiteId(Eval("sys_siteid")) %></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_siteid" DataFieldName="sys_siteid"><Header Text="Site" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <igg:WebDataGrid ID="dgSiteListWithoutCom" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField Key="sys_siteid" DataFieldName="sys_siteid"><Header Text="Site" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelUser" runat="server"><ContentPane><Template>
        <igg:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:BoundDataField Key="sys_username" DataFieldName="sys_username"><Header Text="User" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textNameH" runat="server" ClientIDMode="Static" style="display:none" />
        <asp:TextBox ID="textOP" runat="server" ClientIDMode="Static" style="display:none" />
    </form>
</body>
</html>
