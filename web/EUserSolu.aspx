<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserSolu" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadEditor ID="edtProblem" runat="server" />
        <telerik:RadEditor ID="edtSolution" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <iggrid:WebDataGrid ID="dgAttach" runat="server" />
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:PlaceHolder ID="phDG" runat="server" />
        Keyword <asp:TextBox ID="textKeyWord" runat="server" />
        <ignav:WebDataTree ID="tree" runat="server" OnNodeClick="tree_NodeClick" />
        <asp:ImageButton ID="imgSearch" runat="server" AlternateText="Search" ToolTip="Search" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSearch_Click" />
        <asp:ImageButton ID="imgAdd" runat="server" AlternateText="Add" ToolTip="Add" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgAdd_Click" />
        <asp:ImageButton ID="imgRestore" runat="server" AlternateText="Restore" ToolTip="Restore" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgRestore_Click" />
    </form>
</body>
</html>
