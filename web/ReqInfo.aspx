<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqInfo" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igtab" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogTemplate" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogEuserConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogComComfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogAttachInfo" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:Label ID="lbAttachMsg" runat="server" />
        <asp:FileUpload ID="fuMain" runat="server" />
        <asp:ImageButton ID="btnUpload" runat="server" AlternateText="btnUpload" OnClick="btnUpload_Click" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" OnClick="btnDel_Click" />
        <ig:WebDialogWindow ID="dialogTaskTemplate" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:Label ID="lbTaskTemplateMsg" runat="server" />
        <asp:HyperLink ID="hlNoTaskTemplate" runat="server" />
        <ig:WebDialogWindow ID="dialogEsc" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <igedit:WebDatePicker ID="dpEsc1" runat="server" />
        <igedit:WebDatePicker ID="dpEsc2" runat="server" />
        <igedit:WebDatePicker ID="dpEsc3" runat="server" />
        <igedit:WebDatePicker ID="dpExpire" runat="server" />
        <asp:ImageButton ID="imgLdDefEsc" runat="server" AlternateText="imgLdDefEsc" OnClick="imgLdDefEsc_Click" />
        <ig:WebDialogWindow ID="dialogPriorityChgExplanation" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:Label ID="lbPriorityExplanation" runat="server" />
        <asp:Label ID="lbExplanationMsg" runat="server" />
        <asp:TextBox ID="sys_eusernameH" runat="server" />
        <asp:TextBox ID="sys_siteidH" runat="server" />
        <asp:TextBox ID="sys_company_idH" runat="server" />
        <asp:TextBox ID="sys_requesttype_idH" runat="server" />
        <asp:TextBox ID="sys_solution_idH" runat="server" />
        <asp:TextBox ID="sys_assignedtoH" runat="server" />
        <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
        <asp:TextBox ID="sys_requestparent_idH" runat="server" />
        <asp:TextBox ID="sys_ownedbyH" runat="server" />
        <asp:TextBox ID="ele_tabsize" runat="server" />
        <asp:TextBox ID="textItemH" runat="server" />
        <asp:TextBox ID="textIdH" runat="server" />
        <asp:TextBox ID="textTabCIdH" runat="server" />
        <igtab:WebTab ID="tabLink" runat="server" Visible="false"></igtab:WebTab>
        <igds:DataView ID="dvDetail" runat="server"></igds:DataView>
        <asp:PlaceHolder ID="phDG" runat="server">
            <iggrid:WebDataGrid ID="dgTask" runat="server"></iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgAttach" runat="server"></iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgCallback" runat="server"></iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgCost" runat="server"></iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgHistory" runat="server"></iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgProblem" runat="server"></iggrid:WebDataGrid>
            <iggrid:WebDataGrid ID="dgChange" runat="server"></iggrid:WebDataGrid>
        </asp:PlaceHolder>
    </form>
</body>
</html>
