<%@ Page Language="C#" AutoEventWireup="true" Inherits="EChangeInfo" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript" src="Scripts/PageScript.js"></script>
<script type="text/javascript">
    // The save button is disabled once its postback has gone, so a second click cannot save twice.
    function disablebuttonaftersavee(btn) { setTimeout(function () { btn.disabled = true; }, 0); }
    // Buttons of a change the user may not edit only say so.
    function CheckAllowed(btn) { alert('You are not allowed to change this Change.'); }
</script>
</head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogApplyApproval" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbApprvMsg" runat="server" />
            <asp:ImageButton ID="btnApplyApprvl" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="btnApplyApprvl_Click" />
            <asp:ImageButton ID="btnCloseApplyApprvl" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="No" ToolTip="No" OnClick="btnCloseApplyApprvl_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogTaskTemplate" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbTaskTemplateMsg" runat="server" />
            <asp:ImageButton ID="btnApplyTaskTemplate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="btnApplyTaskTemplate_Click" />
            <asp:HyperLink ID="hlNoTaskTemplate" runat="server" Text="No" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
        <asp:TextBox ID="sys_change_requesttypeH" runat="server" />
        <asp:TextBox ID="sys_siteidH" runat="server" />
        <asp:TextBox ID="sys_requestedbyH" runat="server" />
        <asp:TextBox ID="sys_eusernameH" runat="server" />
        <asp:TextBox ID="sys_assignedtoH" runat="server" />
        <asp:TextBox ID="sys_assignedtocabgroupH" runat="server" />
        <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
        <asp:TextBox ID="textTabCIdH" runat="server" />
        </div>
    </form>
</body>
</html>
