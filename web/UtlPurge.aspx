<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlPurge" %>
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
        <asp:Label ID="lbActionBef" runat="server" />
        <ige:WebDatePicker ID="dateActionBef" runat="server" />
        Delete Closed Change before <ige:WebDatePicker ID="dateDelChgBef" runat="server" />
        Delete Closed Problem before <ige:WebDatePicker ID="dateDelProblemBef" runat="server" />
        <asp:Label ID="lbDelCloseReqBef" runat="server" />
        <ige:WebDatePicker ID="dateDelReqBef" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbWMsg" runat="server" /><br />
            <asp:ImageButton ID="imgPurgUnLink" runat="server" ImageUrl="Application_Images/16x16/imgPurgUnLink.png" AlternateText="Purge Unlinked" OnClick="imgPurgUnLink_Click" />
            <asp:ImageButton ID="imgPurgeAll" runat="server" ImageUrl="Application_Images/16x16/imgPurgeAll.png" AlternateText="Purge All" OnClick="imgPurgeAll_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:PlaceHolder ID="phProChg" runat="server" />
        <asp:RadioButton ID="radioAction" runat="server" GroupName="purge" />
        <asp:RadioButton ID="radioActionBef" runat="server" GroupName="actionopt" Text="Completed before" />
        <asp:RadioButton ID="radioChg" runat="server" GroupName="purge" Text="Purge Change" />
        <asp:RadioButton ID="radioChgAllClosed" runat="server" GroupName="chgopt" Text="All Closed" />
        <asp:RadioButton ID="radioChgBef" runat="server" GroupName="chgopt" Text="Closed before" />
        <asp:RadioButton ID="radioChgSpeific" runat="server" GroupName="chgopt" Text="Specific" />
        <asp:RadioButton ID="radioEUser" runat="server" GroupName="purge" />
        <asp:RadioButton ID="radioProblem" runat="server" GroupName="purge" Text="Purge Problem" />
        <asp:RadioButton ID="radioProblemAllClosed" runat="server" GroupName="problemopt" Text="All Closed" />
        <asp:RadioButton ID="radioProblemBef" runat="server" GroupName="problemopt" Text="Closed before" />
        <asp:RadioButton ID="radioProblemSpeific" runat="server" GroupName="problemopt" Text="Specific" />
        <asp:RadioButton ID="radioReq" runat="server" GroupName="purge" />
        <asp:RadioButton ID="radioReqAllClosed" runat="server" GroupName="reqopt" Text="All Closed" />
        <asp:RadioButton ID="radioReqBef" runat="server" GroupName="reqopt" Text="Closed before" />
        <asp:RadioButton ID="radioReqSpeific" runat="server" GroupName="reqopt" Text="Specific" />
        <asp:RadioButton ID="radioSolution" runat="server" GroupName="purge" />
        Purge Specific Change <asp:TextBox ID="textChgSpecific" runat="server" />
        Purge Specific Problem <asp:TextBox ID="textProblemSpecific" runat="server" />
        <asp:Label ID="lbReqSpecific" runat="server" />
        <asp:TextBox ID="textReqSpecific" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Purge" OnClick="imgSave_Click" />
    </form>
</body>
</html>
