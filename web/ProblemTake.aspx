<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemTake" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="lbInfo" runat="server" /><br />
        <asp:Label ID="lbGrp" runat="server" /> <igl:WebDropDown ID="ddGrp" runat="server" /><br />
        <asp:ImageButton ID="imgTake" runat="server" AlternateText="Take" OnClick="imgTake_Click" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
