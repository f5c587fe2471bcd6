<%@ Page Language="C#" AutoEventWireup="true" Inherits="LoginEUserTrans" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
        var url = "<%=bTrialExpired ? "TrialExpired.aspx" : "EUser.aspx?form=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(LayUtil.GetQueryString(Request, "form"))) + "&brand=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(LayUtil.GetQueryString(Request, "brand")))%>";
        if (<%=bKeepInframe ? "true" : "false"%>) window.location.href = url; else top.location.href = url;
    </script>
</head>
<body>
</body>
</html>
