<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormEditInline" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
        </div>
        Left <asp:TextBox ID="textLeft" runat="server" /><br />
        Top <asp:TextBox ID="textTop" runat="server" /><br />
        Font <igl:WebDropDown ID="ddFont" runat="server" /><br />
        Font Size <igl:WebDropDown ID="ddFontSize" runat="server" /><br />
        Tab Index <asp:TextBox ID="textInd" runat="server" /><br />
        Text Size <asp:TextBox ID="textSize" runat="server" /><br />
        Width <asp:TextBox ID="textWidth" runat="server" /><br />
        Height <asp:TextBox ID="textHeight" runat="server" /><br />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" ToolTip="Delete" ImageUrl="Application_Images/16x16/delete_icon_16px.png" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" ToolTip="Back" ImageUrl="Application_Images/24x24/back_icon_24px.png" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
    </form>
</body>
</html>
