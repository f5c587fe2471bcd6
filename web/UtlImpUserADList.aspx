<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImpUserADList" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igl:WebDropDown ID="ddFilterUserEmpEmail" runat="server" />
        <igl:WebDropDown ID="ddLDAP" runat="server" />
        <igl:WebDropDown ID="ddLDAPUserImpIntvl" runat="server" />
        <iggrid:WebDataGrid ID="dg" runat="server" />
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogImpConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogRes" runat="server" />
        <asp:Label ID="lbDefPassImpEUser" runat="server" />
        <asp:Label ID="lbFilterUserEmpEmail" runat="server" />
        <asp:Label ID="lbFilterout" runat="server" />
        <asp:Label ID="lbInvalidPK" runat="server" />
        <asp:Label ID="lbLicense" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:Label ID="lbMsg2" runat="server" />
        <asp:Label ID="lbNullPK" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="lbTotal" runat="server" />
        <asp:Label ID="lbValid" runat="server" />
        <asp:TextBox ID="textDefPassImpEUser" runat="server" />
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:TextBox ID="textLDAPPass" runat="server" />
        <asp:TextBox ID="textLDAPServer" runat="server" />
        <asp:TextBox ID="textLDAPUser" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:TextBox ID="textNameBaseDN" runat="server" />
        <asp:TextBox ID="textOP" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" AlternateText="btnUpdate" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnUpdate_Click" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnDel_Click" />
        <asp:ImageButton ID="btnImp" runat="server" AlternateText="btnImp" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnImp_Click" />
    </form>
</body>
</html>
