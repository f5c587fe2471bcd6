<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditPage" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textBrandH" runat="server" />
        </div>
        Page Color <asp:TextBox ID="textPageColor" runat="server" />
        <tk:RadColorPicker ID="cpPage" runat="server" /><br />
        <asp:Label ID="lbColorTitle" runat="server" Text="Title Color" />
        <asp:TextBox ID="textTitleColor" runat="server" />
        <tk:RadColorPicker ID="cpTitle" runat="server" /><br />
        <asp:Label ID="lbColorTicker" runat="server" Text="Ticker Color" />
        <asp:TextBox ID="textTickerColor" runat="server" />
        <tk:RadColorPicker ID="cpTicker" runat="server" /><br />
        <asp:Label ID="lbPBnd" runat="server" Text="Background Image" />
        <asp:TextBox ID="textBkGnd" runat="server" />
        <asp:ImageButton ID="imgBkGnd" runat="server" AlternateText="Select Image" /><br />
        <asp:Label ID="lbTab" runat="server" Text="Tab" />
        <asp:CheckBox ID="chkTab" runat="server" /><br />
        <asp:Label ID="lbInLine" runat="server" Text="Comments In Line" />
        <asp:CheckBox ID="chkComm" runat="server" /><br />
        <asp:Label ID="lbLeftMargin" runat="server" Visible="false" Text="Left Margin" />
        <asp:TextBox ID="tbLeftMargin" runat="server" Visible="false" />
        <asp:Label ID="lbLeftMarginPx" runat="server" Visible="false" Text="px" /><br />
        <asp:Label ID="lbScrollDelay" runat="server" Visible="false" Text="Scroll Delay" />
        <asp:TextBox ID="tbScrollDelay" runat="server" Visible="false" />
        <asp:Label ID="lbScrollDelayMS" runat="server" Visible="false" Text="ms" /><br />
        <asp:Label ID="lbScrollStep" runat="server" Visible="false" Text="Scroll Step" />
        <asp:TextBox ID="tbScrollStep" runat="server" Visible="false" />
        <asp:Label ID="lbScrollStepPx" runat="server" Visible="false" Text="px" /><br />
        <asp:Label ID="lbRefreshPrompt" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" ToolTip="Delete" OnClick="imgDel_Click" ImageUrl="Application_Images/16x16/delete_icon_16px.png" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" ToolTip="Back" ImageUrl="Application_Images/24x24/back_icon_24px.png" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSave_Click" />
    </form>
</body>
</html>
