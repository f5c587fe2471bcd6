<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormEditInline" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:TextBox ID="textTop" runat="server" />
        <igl:WebDropDown ID="ddFont" runat="server" />
        <igl:WebDropDown ID="ddFontSize" runat="server" />
        <asp:TextBox ID="textInd" runat="server" />
        <asp:TextBox ID="textSize" runat="server" />
        <asp:TextBox ID="textWidth" runat="server" />
        <asp:TextBox ID="textHeight" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="imgDel" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
