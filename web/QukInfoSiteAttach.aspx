<%@ Page Language="C#" AutoEventWireup="true" Inherits="QukInfoSiteAttach" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <h3><asp:Label ID="lbTTL" runat="server" /></h3>
                <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template>
                <asp:Label ID="lbDelMSG" runat="server" Text="Delete this attachment?" />
                <asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Delete" ToolTip="Delete" OnClick="btnDel_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none"><asp:TextBox ID="textNameH" runat="server" /></div>
    </form>
</body>
</html>
