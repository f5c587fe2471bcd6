<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutPage" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Page Properties</h3>
        <table>
            <tr><td>Page Color</td><td><asp:TextBox ID="textPageColor" runat="server" /> <telerik:RadColorPicker ID="cpPage" runat="server" /></td></tr>
            <tr><td>Background Image</td><td><asp:TextBox ID="textBkGnd" runat="server" /></td></tr>
        </table>
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" ToolTip="Back" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template></Template></ContentPane>
        </ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textBrandH" runat="server" />
        </div>
    </form>
</body>
</html>
