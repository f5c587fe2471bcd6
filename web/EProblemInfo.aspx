<%@ Page Language="C#" AutoEventWireup="true" Inherits="EProblemInfo" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <style id="StyleArea" runat="server" type="text/css"></style>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:PlaceHolder ID="phDG" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_solution_idH" runat="server" />
            <asp:TextBox ID="sys_requesttype_idH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_loggedbyH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="textTabCIdH" runat="server" />
        </div>
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <div style="display:none">
            <asp:TextBox ID="textChgAllowed" runat="server" />
            <asp:TextBox ID="textItemH" runat="server" />
            <asp:TextBox ID="textIdH" runat="server" />
            <asp:TextBox ID="ele_tabsize" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogEsc" runat="server"><ContentPane><Template>
            Expire <ige:WebDatePicker ID="dpExpire" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            Escalation 1 <ige:WebDatePicker ID="dpEsc1" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            Escalation 2 <ige:WebDatePicker ID="dpEsc2" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            Escalation 3 <ige:WebDatePicker ID="dpEsc3" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" /><br />
            <asp:ImageButton ID="imgLdDefEsc" runat="server" AlternateText="Load Default" OnClick="imgLdDefEsc_Click" />
            <asp:ImageButton ID="imgSaveEsc" runat="server" AlternateText="Save" OnClick="imgSaveEsc_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogComComfirm" runat="server"><ContentPane><Template>Complete this task?
            <asp:ImageButton ID="btnCompltTask" runat="server" AlternateText="Complete" OnClick="btnCompltTask_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template>Delete this item?
            <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <igg:WebDataGrid ID="dgAttach" runat="server" />
        <igg:WebDataGrid ID="dgTask" runat="server" />
        <igg:WebDataGrid ID="dgCost" runat="server" />
        <igg:WebDataGrid ID="dgReq" runat="server" />
        <igg:WebDataGrid ID="dgChange" runat="server" />
        <igg:WebDataGrid ID="dgHistory" runat="server" />
        <igg:WebDataGrid ID="dgCallback" runat="server" />
    </form>
</body>
</html>
