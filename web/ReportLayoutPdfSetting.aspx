<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutPdfSetting" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:DropDownList ID="ddlPDFPageFormat" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:DropDownList ID="ddlCompressionLevel" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:DropDownList ID="ddlPageOrientation" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <asp:DropDownList ID="ddlPdfSubset" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="textBoxLeftMargin" runat="server" />
        <asp:CustomValidator ID="cvLeftMargin" runat="server" OnServerValidate="cvLeftMargin_ServerValidate" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="textBoxRightMargin" runat="server" />
        <asp:CustomValidator ID="cvRightMargin" runat="server" OnServerValidate="cvRightMargin_ServerValidate" />
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="textBoxTopMargin" runat="server" />
        <asp:CustomValidator ID="cvTopMargin" runat="server" OnServerValidate="cvTopMargin_ServerValidate" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="textBoxBottomMargin" runat="server" />
        <asp:CustomValidator ID="cvBottomMargin" runat="server" OnServerValidate="cvBottomMargin_ServerValidate" />
        <asp:Label ID="Label5" runat="server" />
        <asp:CheckBox ID="cbShowHeader" runat="server" />
        <asp:CheckBox ID="cbShowFooter" runat="server" OnCheckedChanged="cbShowFooter_CheckedChanged" />
        <asp:Label ID="Label11" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <asp:TextBox ID="textBoxHeaderText" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <asp:DropDownList ID="ddlHeaderFont" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <asp:DropDownList ID="ddlHeaderFontSize" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <telerik:RadColorPicker ID="cpHeaderColor" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="Label24" runat="server" />
        <asp:DropDownList ID="ddlTitleAlign" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <asp:TextBox ID="tbTitleYLoc" runat="server" />
        <asp:CustomValidator ID="cvTitleYLoc" runat="server" OnServerValidate="cvTitleYLoc_ServerValidate" />
        <asp:Label ID="Label25" runat="server" />
        <asp:TextBox ID="tbHeaderImg" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <asp:TextBox ID="tbHeaderImgX" runat="server" />
        <asp:CustomValidator ID="cvHeaderImgX" runat="server" OnServerValidate="cvHeaderImgX_ServerValidate" />
        <asp:Label ID="Label27" runat="server" />
        <asp:TextBox ID="tbHeaderImgY" runat="server" />
        <asp:CustomValidator ID="cvHeaderImgY" runat="server" OnServerValidate="cvHeaderImgY_ServerValidate" />
        <asp:Label ID="Label14" runat="server" />
        <asp:TextBox ID="textBoxHeaderSubtitle" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <asp:DropDownList ID="ddlHeaderSubFont" runat="server" />
        <asp:Label ID="Label29" runat="server" />
        <asp:DropDownList ID="ddlHeaderSubFontSize" runat="server" />
        <asp:Label ID="Label30" runat="server" />
        <telerik:RadColorPicker ID="cpSubtitleColor" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="Label31" runat="server" />
        <asp:TextBox ID="tbTitleSubYSpacing" runat="server" />
        <asp:CustomValidator ID="cvTitleSubYSpacing" runat="server" OnServerValidate="cvTitleSubYSpacing_ServerValidate" />
        <asp:Label ID="Label32" runat="server" />
        <asp:CheckBox ID="chkHeaderFirstPage" runat="server" />
        <asp:CheckBox ID="chkHeaderOddPages" runat="server" />
        <asp:CheckBox ID="chkHeaderEvenPages" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <asp:TextBox ID="tbHeaderHeight" runat="server" />
        <asp:CustomValidator ID="cvHeaderHeight" runat="server" OnServerValidate="cvHeaderHeight_ServerValidate" />
        <asp:Label ID="Label20" runat="server" />
        <telerik:RadColorPicker ID="cpHeaderBackColor" runat="server"></telerik:RadColorPicker>
        <asp:CheckBox ID="cbDrawHeaderLine" runat="server" />
        <asp:Panel ID="pnlPDFHeaderOptions" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <asp:TextBox ID="textBoxFooterText" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <asp:DropDownList ID="ddlFooterFont" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <asp:DropDownList ID="ddlFooterFontSize" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <telerik:RadColorPicker ID="cpFooterTextColor" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="Label35" runat="server" />
        <asp:TextBox ID="tbFooterTextYLoc" runat="server" />
        <asp:CustomValidator ID="cvFooterTextYLoc" runat="server" OnServerValidate="cvFooterTextYLoc_ServerValidate" />
        <asp:Label ID="Label36" runat="server" />
        <asp:TextBox ID="tbFooterImg" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <asp:TextBox ID="tbFooterImgLocX" runat="server" />
        <asp:CustomValidator ID="cvFooterImgLocX" runat="server" OnServerValidate="cvFooterImgLocX_ServerValidate" />
        <asp:Label ID="Label38" runat="server" />
        <asp:TextBox ID="tbFooterImgLocY" runat="server" />
        <asp:CustomValidator ID="cvFooterImgLocY" runat="server" OnServerValidate="cvFooterImgLocY_ServerValidate" />
        <asp:CheckBox ID="cbShowPageNumber" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:TextBox ID="textBoxPageNmberText" runat="server" />
        <asp:Label ID="Label42" runat="server" />
        <asp:DropDownList ID="ddlPageNoFont" runat="server" />
        <asp:Label ID="Label43" runat="server" />
        <asp:DropDownList ID="ddlPageNoFontSize" runat="server" />
        <asp:Label ID="Label44" runat="server" />
        <telerik:RadColorPicker ID="cpPageNumberColor" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="Label45" runat="server" />
        <asp:TextBox ID="tbPageNumberYLoc" runat="server" />
        <asp:CustomValidator ID="cvPageNumberYLoc" runat="server" OnServerValidate="cvPageNumberYLoc_ServerValidate" />
        <asp:Label ID="Label39" runat="server" />
        <asp:CheckBox ID="chkFooterFirstPage" runat="server" />
        <asp:CheckBox ID="chkFooterOddPages" runat="server" />
        <asp:CheckBox ID="chkFooterEvenPages" runat="server" />
        <asp:Label ID="Label40" runat="server" />
        <asp:TextBox ID="tbFooterHeight" runat="server" />
        <asp:CustomValidator ID="cvFooterHeight" runat="server" OnServerValidate="cvFooterHeight_ServerValidate" />
        <asp:Label ID="Label41" runat="server" />
        <telerik:RadColorPicker ID="cpFooterBackColor" runat="server"></telerik:RadColorPicker>
        <asp:CheckBox ID="cbDrawFooterLine" runat="server" />
        <asp:Panel ID="pnlPDFFooterOptions" runat="server" />
        <asp:CheckBox ID="chkEnableSecurity" runat="server" />
        <asp:Label ID="Label46" runat="server" />
        <asp:Label ID="Label47" runat="server" />
        <asp:CheckBox ID="chkAllowCopy" runat="server" />
        <asp:Label ID="Label48" runat="server" />
        <asp:CheckBox ID="chkAllowPrint" runat="server" />
        <asp:Label ID="Label49" runat="server" />
        <asp:CheckBox ID="chkAllowEditContent" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <asp:CheckBox ID="chkAllowEditAnnotation" runat="server" />
        <asp:Label ID="Label51" runat="server" />
        <asp:TextBox ID="tbPDFOwnerPass" runat="server" />
        <asp:Label ID="Label52" runat="server" />
        <asp:TextBox ID="tbPDFUserPass" runat="server" />
        <asp:Panel ID="pnlPDFSecurityOptions" runat="server" />
        <asp:Panel ID="pnlPDFRenderOptions" runat="server" />
        <asp:Panel ID="pnlRenderMoreOptions" runat="server" />
        <asp:Label ID="lblConvertMessage" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" OnClick="imgSave_Click" />
        <telerik:RadWindow ID="ExplorerWindow" runat="server"></telerik:RadWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
