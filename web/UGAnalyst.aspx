<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UGAnalyst" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:HyperLink ID="hlAdd" runat="server" />
        <asp:Label ID="lbLicMsg" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_username">
            <Columns>
                <igg:TemplateDataField Key="sys_username">
                    <Header Text="Name" />
                    <ItemTemplate><a href="<%# GetUserUrl(Eval("sys_username")) %>"><%# HttpUtility.HtmlEncode(Eval("sys_username")) %></a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:BoundDataField Key="sys_forename" DataFieldName="sys_forename"><Header Text="Forename" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_requestclassrestrict" DataFieldName="sys_requestclassrestrict"><Header Text="Class" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_surname" DataFieldName="sys_surname"><Header Text="Surname" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_reqaccesssite" DataFieldName="sys_reqaccesssite"><Header Text="Site" /></igg:BoundDataField>
                <igg:BoundDataField Key="sys_usergroup" DataFieldName="sys_usergroup"><Header Text="Role" /></igg:BoundDataField>
                <igg:TemplateDataField Key="Tools">
                    <Header Text="" />
                    <ItemTemplate><asp:ImageButton ID="btnEditSkillsPre" runat="server" ImageUrl="Application_Images/16x16/btnEditSkillsPre.png" AlternateText="Skills" OnClick="btnEditSkillsPre_Clicked" CommandArgument='<%# Eval("sys_username") %>' /><asp:ImageButton ID="btnEditReqClassPre" runat="server" ImageUrl="Application_Images/16x16/btnEditReqClassPre.png" AlternateText="Classes" OnClick="btnEditReqClassPre_Clicked" CommandArgument='<%# Eval("sys_username") %>' /><asp:ImageButton ID="btnEditSitePre" runat="server" ImageUrl="Application_Images/16x16/btnEditSitePre.png" AlternateText="Sites" OnClick="btnEditSitePre_Clicked" CommandArgument='<%# Eval("sys_username") %>' /><asp:ImageButton ID="btnEditSettingsPre" runat="server" ImageUrl="Application_Images/16x16/btnEditSettingsPre.png" AlternateText="Settings" OnClick="btnEditSettingsPre_Clicked" CommandArgument='<%# Eval("sys_username") %>' OnClientClick='<%# "location.href=\"UGGrpSetting.aspx?type=user&sys_analgroup=" + HttpUtility.UrlEncode(Eval("sys_username").ToString()) + "\";return false;" %>' /><a href="#" onclick="document.getElementById('<%# textNameH.ClientID %>').value='<%# Eval("sys_username") %>';document.getElementById('<%# dialogSetPass.ClientID %>').style.display='';return false;">Password</a> <a href='<%# "UGAnalCpySetting.aspx?sys_username=" + HttpUtility.UrlEncode(Eval("sys_username").ToString()) %>'>Copy Settings</a></ItemTemplate>
                </igg:TemplateDataField>
                <igg:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><a href="#" onclick="document.getElementById('<%# textNameH.ClientID %>').value='<%# Eval("sys_username") %>';document.getElementById('<%# dialogDelConfirm.ClientID %>').style.display='';document.getElementById('<%# btnDel.ClientID %>').click();return false;">Delete</a></ItemTemplate>
                </igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" />
            <asp:Label ID="lbDelMSG1" runat="server" />
            <asp:Label ID="lblHedMsg" runat="server" />
            <asp:RadioButton ID="rbnAnalassign" runat="server" GroupName="del" AutoPostBack="true" OnCheckedChanged="checked_analystchange" />
            <igl:WebDropDown ID="ddAnalyst" runat="server" OnValueChanged="ddAnalyst_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
            <asp:RadioButton ID="rbnPruge" runat="server" GroupName="del" AutoPostBack="true" OnCheckedChanged="checked_pruge" />
            <asp:Label ID="lblMvmsg" runat="server" /><br />
            <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="Delete" OnClick="btnDel_Click" />
            <asp:ImageButton ID="btnRmvDel" runat="server" ImageUrl="Application_Images/16x16/btnRmvDel.png" AlternateText="Delete" OnClick="btnRmvDel_Click" />
            <asp:ImageButton ID="btnClose" runat="server" ImageUrl="Application_Images/16x16/btnClose.png" AlternateText="Close" OnClick="btnClose_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRequestTypes" runat="server" WindowState="Hidden"><ContentPane><Template>
            <ignav:WebDataTree ID="treeRequestTypes" runat="server" CheckBoxMode="TriState" />
            <asp:ImageButton ID="btnUpdateReqTypes" runat="server" ImageUrl="Application_Images/16x16/btnUpdateReqTypes.png" AlternateText="Save" OnClick="btnUpdateReqTypes_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelReqClass" runat="server" WindowState="Hidden"><ContentPane><Template>
        <igg:WebDataGrid ID="dgReqClass" runat="server" AutoGenerateColumns="false">
            <Columns><igg:BoundDataField Key="sys_requestclass_id" DataFieldName="sys_requestclass_id"><Header Text="Class" /></igg:BoundDataField></Columns>
        </igg:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSelSite" runat="server" WindowState="Hidden"><ContentPane><Template>
        <igg:WebDataGrid ID="dgSiteList" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="sys_company_id"><Header Text="Company" /><ItemTemplate><%# UserDA.GetComNameFrmSiteId(Eval("sys_siteid")) %></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="sys_siteid" DataFieldName="sys_siteid"><Header Text="Site" /></igg:BoundDataField>
            </Columns>
        </igg:WebDataGrid>
        <igg:WebDataGrid ID="dgSiteListWithoutCom" runat="server" AutoGenerateColumns="false">
            <Columns><igg:BoundDataField Key="sys_siteid" DataFieldName="sys_siteid"><Header Text="Site" /></igg:BoundDataField></Columns>
        </igg:WebDataGrid>
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSetPass" runat="server" WindowState="Hidden"><ContentPane><Template>
            New Password <asp:TextBox ID="textPass" runat="server" TextMode="Password" /><br />
            Confirm Password <asp:TextBox ID="textRePass" runat="server" TextMode="Password" /><br />
            <asp:Label ID="lbPassMsg" runat="server" /><br />
            <asp:ImageButton ID="btnSavePass" runat="server" ImageUrl="Application_Images/16x16/btnSavePass.png" AlternateText="Save" OnClick="btnSavePass_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textNameH" runat="server" />
        </div>
    </form>
</body>
</html>
