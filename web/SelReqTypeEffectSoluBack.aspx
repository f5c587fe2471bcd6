<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelReqTypeEffectSoluBack" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript">
            // The chosen solution (empty for Clear) goes back to the solution field of the page that
            // opened the selection, with its description.
            if (window.opener && !window.opener.closed) window.opener.effect_solution('<%= HttpUtility.JavaScriptStringEncode(strSolId) %>', '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["element"])) %>', '<%= HttpUtility.JavaScriptStringEncode(strSolDesc) %>');
            self.close();
        </script>
    </form>
</body>
</html>
