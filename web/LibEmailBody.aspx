<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LibEmailBody" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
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
        <iggrid:WebDataGrid ID="dgMisc" runat="server" />
        <iggrid:WebDataGrid ID="dgReq" runat="server" />
        <ig:WebDialogWindow ID="dialogMailBody" runat="server"><ContentPane><Template>
            Subject <asp:TextBox ID="textSubject" runat="server" /><br />
            <asp:Panel ID="pnlField" runat="server">
                Table <igl:WebDropDown ID="ddTables" runat="server" OnValueChanged="ddTables_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
                <asp:Label ID="label" runat="server" Text="Field" /> <igl:WebDropDown ID="ddFields" runat="server" onchange="insertField(this);" />
            </asp:Panel>
            Body <telerik:RadEditor ID="htmlBody" runat="server" />
            <asp:ImageButton ID="btnSaveBody" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnSaveBody_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <igl:WebDropDown ID="ddReqestChgMu" runat="server" />
            <igl:WebDropDown ID="ddReqestOwnerChgMu" runat="server" />
            <igl:WebDropDown ID="ddAnalysGRPt" runat="server" />
            <asp:TextBox ID="textEmailH" runat="server" />
            <asp:TextBox ID="textRPCH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
        </div>
    </form>
</body>
</html>
