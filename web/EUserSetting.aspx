<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserSetting" %>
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
        <igg:WebDataGrid ID="dgReqClass" runat="server" AutoGenerateColumns="false">
            <Columns><igg:BoundDataField Key="sys_requestclass_id" DataFieldName="sys_requestclass_id"><Header Text="Class" /></igg:BoundDataField></Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbPrompt" runat="server" />
        <asp:CheckBox ID="chkSiteReq" runat="server" />
        <asp:CheckBox ID="chkDeptReq" runat="server" />
        <asp:CheckBox ID="chkComReq" runat="server" />
        <asp:CheckBox ID="chkAllReq" runat="server" />
        <asp:CheckBox ID="chkrestrictAddChg" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Copy" />
        <asp:CheckBox ID="chkReqClass" runat="server" />
        <asp:CheckBox ID="chkReqAccess" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="To" />
        <igl:WebDropDown ID="ddCopyTo" runat="server" />
        <asp:ImageButton ID="btnCopyPre" runat="server" ImageUrl="Application_Images/16x16/btnCopyPre.png" AlternateText="Copy" />
        <ig:WebTab ID="wtSetting" runat="server"><Tabs><ig:ContentTabItem Text="Class"></ig:ContentTabItem></Tabs></ig:WebTab>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:Label ID="lbCopyMSG" runat="server" />
        <asp:ImageButton ID="btnCopy" runat="server" ImageUrl="Application_Images/16x16/btnCopy.png" AlternateText="Confirm copy" OnClick="btnCopy_Click" />
        <ig:WebDialogWindow ID="dialogCopyConfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
