<%@ Page Language="C#" AutoEventWireup="true" Inherits="EReqInfo" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <asp:HiddenField ID="hdnSomeField" runat="server" />
        <asp:HiddenField ID="hdexpandallcomments" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
            <asp:ImageButton ID="btnOk" runat="server" AlternateText="OK" OnClick="btnOk_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRqMsg" runat="server" WindowState="Hidden"><ContentPane><Template>
            <asp:Label ID="lblRqMsg" runat="server" />
            <asp:ImageButton ID="ImageButton1" runat="server" AlternateText="OK" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textChgAllowed" runat="server" />
            <asp:TextBox ID="sys_eusernameH" runat="server" />
            <asp:TextBox ID="sys_asset_idH" runat="server" />
            <asp:TextBox ID="sys_asset_locationH" runat="server" />
            <asp:TextBox ID="sys_siteidH" runat="server" />
            <asp:TextBox ID="sys_solution_idH" runat="server" />
            <asp:TextBox ID="sys_requesttype_idH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
            <asp:TextBox ID="sys_assignedtoanalgroupH" runat="server" />
            <asp:TextBox ID="sys_requestparent_idH" runat="server" />
            <asp:TextBox ID="sys_ownedbyH" runat="server" />
            <asp:TextBox ID="ele_tabsize" runat="server" />
            <asp:TextBox ID="textItemH" runat="server" />
            <asp:TextBox ID="textIdH" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <iggrid:WebDataGrid ID="dgAttach" runat="server"></iggrid:WebDataGrid>
        <iggrid:WebHierarchicalDataGrid ID="hdgCommntData" runat="server"></iggrid:WebHierarchicalDataGrid>
        <igds:DataView ID="dvMain" runat="server"></igds:DataView>
        <igds:DataView ID="dvDetail" runat="server"></igds:DataView>
        <igds:WebHierarchicalDataSource ID="hdsCommnt" runat="server"></igds:WebHierarchicalDataSource>
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phDG" runat="server" />
        <asp:ImageButton ID="sys_button2" runat="server" AlternateText="Cancel" OnClick="sys_button2_Click" />
    </form>
</body>
</html>
