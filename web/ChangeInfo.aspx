<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeInfo" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
    // The save button is disabled once its postback has gone, so a second click cannot save twice.
    function disablebuttonaftersavee(btn) { setTimeout(function () { btn.disabled = true; }, 0); }
    // Buttons of a change the analyst may not edit only say so.
    function CheckAllowed(btn) { alert('You are not allowed to change this Change.'); }
</script>
</head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:Literal ID="txtArray" runat="server" />
        <asp:HiddenField ID="hdnSomeField" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/btnDel.png" AlternateText="btnDel" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbApprvMsg" runat="server" />
        <asp:ImageButton ID="btnCloseApplyApprvl" runat="server" ImageUrl="Application_Images/16x16/btnCloseApplyApprvl.png" AlternateText="btnCloseApplyApprvl" />
        <asp:ImageButton ID="btnApplyApprvl" runat="server" ImageUrl="Application_Images/16x16/btnApplyApprvl.png" AlternateText="btnApplyApprvl" />
        <ig:WebDialogWindow ID="dialogApplyApproval" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:TextBox ID="textChgAllowed" runat="server" />
        <asp:TextBox ID="sys_asset_idH" runat="server" />
        <asp:TextBox ID="sys_asset_locationH" runat="server" />
        <asp:TextBox ID="sys_change_requesttypeH" runat="server" />
        <asp:TextBox ID="sys_siteidH" runat="server" />
        <asp:TextBox ID="sys_requestedbyH" runat="server" />
        <asp:TextBox ID="sys_eusernameH" runat="server" />
        <asp:TextBox ID="sys_assignedtoH" runat="server" />
        <asp:TextBox ID="sys_assignedtocabgroupH" runat="server" />
        <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
        <asp:TextBox ID="ele_tabsize" runat="server" />
        <asp:TextBox ID="textItemH" runat="server" />
        <asp:TextBox ID="textIdH" runat="server" />
        <asp:TextBox ID="textTabCIdH" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="true" />
        <igg:WebDataGrid ID="dgCallback" runat="server" AutoGenerateColumns="true" />
        <igg:WebDataGrid ID="dgCost" runat="server" AutoGenerateColumns="true" />
        <igg:WebDataGrid ID="dgHistory" runat="server" AutoGenerateColumns="true" />
        <ig:WebTab ID="tabLink" runat="server" />
        <igg:WebDataGrid ID="dgReq" runat="server" AutoGenerateColumns="true" />
        <igg:WebDataGrid ID="dgProblem" runat="server" AutoGenerateColumns="true" />
        <igg:WebHierarchicalDataGrid ID="hdgCommntData" runat="server" />
        <igds:DataView ID="dvMain" runat="server" />
        <igds:DataView ID="dvDetail" runat="server" />
        <igds:WebHierarchicalDataSource ID="hdsCommnt" runat="server" />
        <igg:WebDataGrid ID="dgTask" runat="server" AutoGenerateColumns="true" />
        <asp:PlaceHolder ID="phDG" runat="server" />
        <asp:Label ID="lbComplt" runat="server" />
        <asp:ImageButton ID="btnCompltTask" runat="server" ImageUrl="Application_Images/16x16/btnCompltTask.png" AlternateText="btnCompltTask" />
        <ig:WebDialogWindow ID="dialogComComfirm" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbTaskTemplateMsg" runat="server" />
        <asp:HyperLink ID="hlNoTaskTemplate" runat="server" />
        <asp:ImageButton ID="btnApplyTaskTemplate" runat="server" ImageUrl="Application_Images/16x16/btnApplyTaskTemplate.png" AlternateText="btnApplyTaskTemplate" />
        <ig:WebDialogWindow ID="dialogTaskTemplate" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
        <asp:Label ID="lbCost" runat="server" />
    </form>
</body>
</html>
