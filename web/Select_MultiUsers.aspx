<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelMultiUsers" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <telerik:RadListBox ID="RadListBoxDestination" runat="server"></telerik:RadListBox>
        <telerik:RadListBox ID="RadListBoxSource" runat="server" TransferToID="RadListBoxDestination"></telerik:RadListBox>
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" OnClientClick="return handback();" />
    </form>
    <script type="text/javascript">
        // Hands the chosen items (the right-hand list) back to the field of the page that opened this
        // window, as '|'-joined texts and values.
        function handback() {
            var l = document.getElementById('<%= RadListBoxDestination.ClientID %>'), t = [], v = [];
            for (var i = 0; i < l.options.length; i++) { t.push(l.options[i].text); v.push(l.options[i].value); }
            if (window.opener && !window.opener.closed) window.opener.effect_user(t.join('|'), v.join('|'), '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["element"])) %>');
            self.close();
            return false;
        }
    </script>
</body>
</html>
