<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserSolu" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.LayoutControls" TagPrefix="x1" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.NavigationControls" TagPrefix="x6" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="x3" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript" src="Scripts/PageScript.js"></script>
    <script type="text/javascript">
        // The solution's Delete button opens the delete dialog; its button (imgDel) posts the delete.
        function ShowDelConfirm(btn) { document.getElementById('<%=dialogDelConfirm.ClientID%>').style.display = ''; }
    </script>
    <div id="StyleArea" runat="server"></div>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x1:WebDialogWindow ID="dialogDelConfirm" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbDelMsg" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" OnClick="imgDel_Click" AlternateText="Delete" /></Template></ContentPane></x1:WebDialogWindow>
        <x1:WebDialogWindow ID="dialogMsg" runat="server" WindowState="Hidden"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></x1:WebDialogWindow>
        <asp:Label ID="ele_tabsize" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <div style="display:none">
            <x3:RadEditor ID="edtProblem" runat="server" />
            <x3:RadEditor ID="edtSolution" runat="server" />
            <asp:TextBox ID="sys_requesttype_idH" runat="server" />
            <asp:TextBox ID="textTabCIdH" runat="server" />
            <asp:TextBox ID="txtArray" runat="server" />
        </div>
        Keyword <asp:TextBox ID="textKeyWord" runat="server" />
        <x6:WebDataTree ID="tree" runat="server" OnNodeClick="tree_NodeClick" />
        <asp:ImageButton ID="sys_button1" runat="server" OnClick="sys_button1_Click" AlternateText="Save" />
        <asp:ImageButton ID="sys_button2" runat="server" OnClick="sys_button2_Click" AlternateText="Cancel" />
        <asp:ImageButton ID="sys_button4" runat="server" OnClick="sys_button4_Click" AlternateText="Back" />
        <asp:ImageButton ID="imgSearch" runat="server" OnClick="imgSearch_Click" AlternateText="Search" />
        <asp:ImageButton ID="imgAdd" runat="server" OnClick="imgAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="imgRestore" runat="server" OnClick="imgRestore_Click" AlternateText="Restore" />
    </form>
</body>
</html>
