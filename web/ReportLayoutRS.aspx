<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutRS" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Left" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:Label ID="Label13" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="Top" />
        <asp:TextBox ID="textTop" runat="server" />
        <asp:Label ID="Label9" runat="server" /><br />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:Label ID="lbInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textGlobalH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFieldH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textBrandH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
