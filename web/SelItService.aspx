<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelItService" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <tk:RadListBox ID="RadListBoxDestination" runat="server" />
        <tk:RadListBox ID="RadListBoxSource" runat="server" TransferToID="RadListBoxDestination" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" OnClientClick="return handback();" />
    </form>
    <script type="text/javascript">
        // Hands the chosen items (the right-hand list) back to the field of the page that opened this
        // window, as '|'-joined texts and values.
        function handback() {
            var l = document.getElementById('<%= RadListBoxDestination.ClientID %>'), t = [], v = [];
            for (var i = 0; i < l.options.length; i++) { t.push(l.options[i].text); v.push(l.options[i].value); }
            if (window.opener && !window.opener.closed) window.opener.effect_itservice(t.join('|'), v.join('|'), '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["element"])) %>');
            self.close();
            return false;
        }
    </script>
</body>
</html>
