<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormEditImageBrowser" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadFileExplorer ID="fileImg" runat="server"><Configuration ViewPaths="~/Application_Images/Custom" SearchPatterns="*.jpg,*.gif,*.png" /></telerik:RadFileExplorer>
    </form>
</body>
</html>
