<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Admin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title><%=Application["apptitle"]%></title>
</head>
<frameset rows="60,*" frameborder="0" border="0">
    <frame name="bannerFrm" src="Banner.aspx?brand=<%=HttpUtility.UrlEncode(LayUtil.GetQueryString(Request, "brand"))%>" scrolling="no" noresize="noresize" />
    <frame name="mainFrm" src="AdminMenu.aspx" />
</frameset>
</html>
