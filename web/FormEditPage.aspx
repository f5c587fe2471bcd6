<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditPage" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textBrandH" runat="server" />
        <asp:TextBox ID="textPageColor" runat="server" />
        <tk:RadColorPicker ID="cpPage" runat="server" />
        <asp:Label ID="lbColorTitle" runat="server" />
        <asp:TextBox ID="textTitleColor" runat="server" />
        <tk:RadColorPicker ID="cpTitle" runat="server" />
        <asp:Label ID="lbColorTicker" runat="server" />
        <asp:TextBox ID="textTickerColor" runat="server" />
        <tk:RadColorPicker ID="cpTicker" runat="server" />
        <asp:Label ID="lbPBnd" runat="server" Text="Background Image" />
        <asp:TextBox ID="textBkGnd" runat="server" />
        <asp:ImageButton ID="imgBkGnd" runat="server" AlternateText="imgBkGnd" />
        <asp:Label ID="lbTab" runat="server" Text="Tab" />
        <asp:CheckBox ID="chkTab" runat="server" />
        <asp:Label ID="lbInLine" runat="server" Text="Comments In Line" />
        <asp:CheckBox ID="chkComm" runat="server" />
        <asp:Label ID="lbLeftMargin" runat="server" />
        <asp:TextBox ID="tbLeftMargin" runat="server" />
        <asp:Label ID="lbLeftMarginPx" runat="server" />
        <asp:Label ID="lbScrollDelay" runat="server" />
        <asp:TextBox ID="tbScrollDelay" runat="server" />
        <asp:Label ID="lbScrollDelayMS" runat="server" />
        <asp:Label ID="lbScrollStep" runat="server" />
        <asp:TextBox ID="tbScrollStep" runat="server" />
        <asp:Label ID="lbScrollStepPx" runat="server" />
        <asp:Label ID="lbRefreshPrompt" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" OnClick="imgDel_Click" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="imgDel" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="imgBack" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
