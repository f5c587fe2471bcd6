<%@ Page Language="C#" AutoEventWireup="true" Inherits="EProblemCommtInfo" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <table>
            <tr><td><asp:Label ID="lbProblemId" runat="server" /></td>
                <td><asp:TextBox ID="textProblemId" runat="server" ReadOnly="true" />
                    <asp:ImageButton ID="imgSelProblemId" runat="server" ImageUrl="Application_Images/16x16/select_16px.png" AlternateText="Select problem" ToolTip="Select problem" OnClientClick="return false;" /></td></tr>
            <tr><td>Date</td><td><asp:TextBox ID="textDate" runat="server" ReadOnly="true" /></td></tr>
            <tr><td>Subject</td><td><asp:TextBox ID="textSubject" runat="server" Width="400px" /></td></tr>
            <tr><td><asp:Label ID="lbComment" runat="server" /></td>
                <td><asp:TextBox ID="textComments" runat="server" TextMode="MultiLine" Rows="6" Columns="60" />
                    <telerik:RadEditor ID="htmlComment" runat="server" Width="500px" Height="200px" /></td></tr>
            <tr><td><asp:Label ID="lbAuthor" runat="server" /></td><td><asp:TextBox ID="textAuthor" runat="server" ReadOnly="true" /></td></tr>
        </table>
        <asp:HyperLink ID="hlBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" Text="Back" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <div style="display:none">
            <asp:TextBox ID="sys_problem_idH" runat="server" />
            <asp:TextBox ID="sys_userH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogMsg" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
