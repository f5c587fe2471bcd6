<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title><%=Application["apptitle"]%></title>
</head>
<frameset rows="*" frameborder="0" border="0">
    <frame name="loginFrm" src="<%=HttpUtility.HtmlAttributeEncode(strUrl)%>" />
</frameset>
</html>
