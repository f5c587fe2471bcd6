<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelSolu" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HyperLink ID="hlClear" runat="server" />
        <asp:HyperLink ID="hlSel" runat="server" />
        <asp:ImageButton ID="imgAdd" runat="server" />
        <asp:Label ID="lbSolDesc" runat="server" />
        <asp:PlaceHolder ID="phInfo" runat="server" />
        <telerik:RadEditor ID="radProblemDesc" runat="server" />
        <telerik:RadEditor ID="radSolDesc" runat="server" />
        Keyword <asp:TextBox ID="textKeyWord" runat="server" />
        <ignav:WebDataTree ID="tree" runat="server" OnNodeClick="tree_NodeClick" />
        <asp:ImageButton ID="imgSearch" runat="server" AlternateText="Search" OnClick="imgSearch_Click" />
        <asp:ImageButton ID="imgRestore" runat="server" AlternateText="Restore" OnClick="imgRestore_Click" />
    </form>
</body>
</html>
