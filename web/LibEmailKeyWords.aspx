<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibEmailKeyWords" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:CheckBox ID="chkCaseSensitive" runat="server" />
        <igl:WebDropDown ID="ddReqClass" runat="server" />
        <igl:WebDropDown ID="ddReqStatus" runat="server" />
        <igg:WebDataGrid ID="dg" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRequestTypes" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbMSG" runat="server" />
        <asp:Label ID="lbName" runat="server" />
        <asp:Label ID="lbReqClass" runat="server" />
        <asp:Label ID="lbReqStatus" runat="server" />
        <asp:Label ID="lbReqType" runat="server" />
        <asp:Label ID="lbReqType2" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:TextBox ID="textNameH" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:TextBox ID="textReqType" runat="server" />
        <ignav:WebDataTree ID="treeRequestTypes" runat="server" />
    </form>
</body>
</html>
