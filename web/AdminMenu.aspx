<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_AdminMenu" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <style type="text/css">html, body, form { margin: 0; height: 100%; }</style>
    <script type="text/javascript">
        // The site map's entries open their page here; a section root (no page) stays on the site map.
        function Navto(key, url) { if (url != '') window.frames['innerContentFrm'].location.href = url; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ignav:WebDataMenu ID="WebDataMenu1" runat="server">
            <Items>
                <ignav:DataMenuItem Text="Analyst" NavigateUrl="Analyst.aspx" Target="_parent" />
                <ignav:DataMenuItem Text="Administration" NavigateUrl="SiteMapAdmin.aspx" Target="innerContentFrm" />
                <ignav:DataMenuItem Text="Log Off" NavigateUrl="Login.aspx" Target="_parent" />
            </Items>
        </ignav:WebDataMenu>
        <iframe name="innerContentFrm" src="SiteMapAdmin.aspx" style="width: 100%; height: 90%; border: 0;"></iframe>
    </form>
</body>
</html>
