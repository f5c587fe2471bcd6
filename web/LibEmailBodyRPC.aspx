<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibEmailBodyRPC" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript">
    // The chosen field goes into the body where the cursor stands, as {{field}}, the form the mail code replaces with the field's value.
    function insertField(dd) {
        var body = document.getElementById('<%= htmlBody.ClientID %>');
        var field = '{{' + dd.value + '}}';
        body.value = body.value.substring(0, body.selectionStart) + field + body.value.substring(body.selectionEnd);
    }
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebTab ID="wtMain" runat="server">
            <Tabs>
                <ig:ContentTabItem Text="Request"><Template><igg:WebDataGrid ID="dgReq" runat="server" AutoGenerateColumns="false" /></Template></ig:ContentTabItem>
                <ig:ContentTabItem Text="Problem"><Template><igg:WebDataGrid ID="dgProblem" runat="server" AutoGenerateColumns="false" /></Template></ig:ContentTabItem>
                <ig:ContentTabItem Text="Change"><Template><igg:WebDataGrid ID="dgChange" runat="server" AutoGenerateColumns="false" /></Template></ig:ContentTabItem>
                <ig:ContentTabItem Text="Misc"><Template><igg:WebDataGrid ID="dgMisc" runat="server" AutoGenerateColumns="false" /></Template></ig:ContentTabItem>
            </Tabs>
        </ig:WebTab>
        <ig:WebDialogWindow ID="dialogMailBody" runat="server"><ContentPane><Template>
            <asp:Label ID="Label1" runat="server" Text="Subject" /> <asp:TextBox ID="textSubject" runat="server" /><br />
            <asp:Panel ID="pnlField" runat="server">
                <asp:Label ID="Label3" runat="server" Text="Table" /> <igl:WebDropDown ID="ddTables" runat="server" OnValueChanged="ddTables_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
                <asp:Label ID="Label4" runat="server" Text="Field" /> <igl:WebDropDown ID="ddFields" runat="server" onchange="insertField(this);" />
            </asp:Panel>
            <asp:Label ID="Label2" runat="server" Text="Body" /> <tk:RadEditor ID="htmlBody" runat="server" />
            <asp:ImageButton ID="btnSaveBody" runat="server" OnClick="btnSaveBody_Click" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEmailH" runat="server" />
            <asp:TextBox ID="textRPCH" runat="server" />
        </div>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden" />
    </form>
</body>
</html>
