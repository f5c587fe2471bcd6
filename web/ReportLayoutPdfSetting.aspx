<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutPdfSetting" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Page Format" />
        <asp:DropDownList ID="ddlPDFPageFormat" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" Text="Compression Level" />
        <asp:DropDownList ID="ddlCompressionLevel" runat="server" /><br />
        <asp:Label ID="Label3" runat="server" Text="Page Orientation" />
        <asp:DropDownList ID="ddlPageOrientation" runat="server" /><br />
        <asp:Label ID="Label4" runat="server" Text="PDF Standard" />
        <asp:DropDownList ID="ddlPdfSubset" runat="server" /><br />
        <asp:Label ID="Label6" runat="server" />
        <asp:Label ID="Label7" runat="server" Text="Left Margin" />
        <asp:TextBox ID="textBoxLeftMargin" runat="server" />
        <asp:CustomValidator ID="cvLeftMargin" runat="server" OnServerValidate="cvLeftMargin_ServerValidate" /><br />
        <asp:Label ID="Label8" runat="server" Text="Right Margin" />
        <asp:TextBox ID="textBoxRightMargin" runat="server" />
        <asp:CustomValidator ID="cvRightMargin" runat="server" OnServerValidate="cvRightMargin_ServerValidate" /><br />
        <asp:Label ID="Label9" runat="server" Text="Top Margin" />
        <asp:TextBox ID="textBoxTopMargin" runat="server" />
        <asp:CustomValidator ID="cvTopMargin" runat="server" OnServerValidate="cvTopMargin_ServerValidate" /><br />
        <asp:Label ID="Label10" runat="server" Text="Bottom Margin" />
        <asp:TextBox ID="textBoxBottomMargin" runat="server" />
        <asp:CustomValidator ID="cvBottomMargin" runat="server" OnServerValidate="cvBottomMargin_ServerValidate" /><br />
        <asp:Label ID="Label5" runat="server" Text="Show Header" />
        <asp:CheckBox ID="cbShowHeader" runat="server" /><br />
        <asp:CheckBox ID="cbShowFooter" runat="server" Text="Show Footer" OnCheckedChanged="cbShowFooter_CheckedChanged" /><br />
        <asp:Label ID="Label11" runat="server" />
        <asp:Label ID="Label12" runat="server" Text="Header Text" />
        <asp:TextBox ID="textBoxHeaderText" runat="server" /><br />
        <asp:Label ID="Label21" runat="server" Text="Title Font" />
        <asp:DropDownList ID="ddlHeaderFont" runat="server" /><br />
        <asp:Label ID="Label22" runat="server" Text="Title Font Size" />
        <asp:DropDownList ID="ddlHeaderFontSize" runat="server" /><br />
        <asp:Label ID="Label13" runat="server" Text="Title Color" />
        <telerik:RadColorPicker ID="cpHeaderColor" runat="server"></telerik:RadColorPicker><br />
        <asp:Label ID="Label24" runat="server" Text="Title Align" />
        <asp:DropDownList ID="ddlTitleAlign" runat="server" /><br />
        <asp:Label ID="Label23" runat="server" Text="Title Y Location" />
        <asp:TextBox ID="tbTitleYLoc" runat="server" />
        <asp:CustomValidator ID="cvTitleYLoc" runat="server" OnServerValidate="cvTitleYLoc_ServerValidate" /><br />
        <asp:Label ID="Label25" runat="server" Text="Header Image" />
        <asp:TextBox ID="tbHeaderImg" runat="server" /><br />
        <asp:Label ID="Label26" runat="server" Text="Header Image X" />
        <asp:TextBox ID="tbHeaderImgX" runat="server" />
        <asp:CustomValidator ID="cvHeaderImgX" runat="server" OnServerValidate="cvHeaderImgX_ServerValidate" /><br />
        <asp:Label ID="Label27" runat="server" Text="Header Image Y" />
        <asp:TextBox ID="tbHeaderImgY" runat="server" />
        <asp:CustomValidator ID="cvHeaderImgY" runat="server" OnServerValidate="cvHeaderImgY_ServerValidate" /><br />
        <asp:Label ID="Label14" runat="server" Text="Subtitle" />
        <asp:TextBox ID="textBoxHeaderSubtitle" runat="server" /><br />
        <asp:Label ID="Label28" runat="server" Text="Subtitle Font" />
        <asp:DropDownList ID="ddlHeaderSubFont" runat="server" /><br />
        <asp:Label ID="Label29" runat="server" Text="Subtitle Font Size" />
        <asp:DropDownList ID="ddlHeaderSubFontSize" runat="server" /><br />
        <asp:Label ID="Label30" runat="server" Text="Subtitle Color" />
        <telerik:RadColorPicker ID="cpSubtitleColor" runat="server"></telerik:RadColorPicker><br />
        <asp:Label ID="Label31" runat="server" Text="Title Subtitle Y Spacing" />
        <asp:TextBox ID="tbTitleSubYSpacing" runat="server" />
        <asp:CustomValidator ID="cvTitleSubYSpacing" runat="server" OnServerValidate="cvTitleSubYSpacing_ServerValidate" /><br />
        <asp:Label ID="Label32" runat="server" Text="Header on First Page" />
        <asp:CheckBox ID="chkHeaderFirstPage" runat="server" /><br />
        <asp:CheckBox ID="chkHeaderOddPages" runat="server" Text="Header on Odd Pages" /><br />
        <asp:CheckBox ID="chkHeaderEvenPages" runat="server" Text="Header on Even Pages" /><br />
        <asp:Label ID="Label19" runat="server" Text="Header Height" />
        <asp:TextBox ID="tbHeaderHeight" runat="server" />
        <asp:CustomValidator ID="cvHeaderHeight" runat="server" OnServerValidate="cvHeaderHeight_ServerValidate" /><br />
        <asp:Label ID="Label20" runat="server" Text="Header Back Color" />
        <telerik:RadColorPicker ID="cpHeaderBackColor" runat="server"></telerik:RadColorPicker><br />
        <asp:CheckBox ID="cbDrawHeaderLine" runat="server" Text="Draw Header Line" /><br />
        <asp:Panel ID="pnlPDFHeaderOptions" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:Label ID="Label16" runat="server" Text="Footer Text" />
        <asp:TextBox ID="textBoxFooterText" runat="server" /><br />
        <asp:Label ID="Label33" runat="server" Text="Footer Font" />
        <asp:DropDownList ID="ddlFooterFont" runat="server" /><br />
        <asp:Label ID="Label34" runat="server" Text="Footer Font Size" />
        <asp:DropDownList ID="ddlFooterFontSize" runat="server" /><br />
        <asp:Label ID="Label17" runat="server" Text="Footer Text Color" />
        <telerik:RadColorPicker ID="cpFooterTextColor" runat="server"></telerik:RadColorPicker><br />
        <asp:Label ID="Label35" runat="server" Text="Footer Text Y Location" />
        <asp:TextBox ID="tbFooterTextYLoc" runat="server" />
        <asp:CustomValidator ID="cvFooterTextYLoc" runat="server" OnServerValidate="cvFooterTextYLoc_ServerValidate" /><br />
        <asp:Label ID="Label36" runat="server" Text="Footer Image" />
        <asp:TextBox ID="tbFooterImg" runat="server" /><br />
        <asp:Label ID="Label37" runat="server" Text="Footer Image X" />
        <asp:TextBox ID="tbFooterImgLocX" runat="server" />
        <asp:CustomValidator ID="cvFooterImgLocX" runat="server" OnServerValidate="cvFooterImgLocX_ServerValidate" /><br />
        <asp:Label ID="Label38" runat="server" Text="Footer Image Y" />
        <asp:TextBox ID="tbFooterImgLocY" runat="server" />
        <asp:CustomValidator ID="cvFooterImgLocY" runat="server" OnServerValidate="cvFooterImgLocY_ServerValidate" /><br />
        <asp:CheckBox ID="cbShowPageNumber" runat="server" Text="Show Page Number" /><br />
        <asp:Label ID="Label18" runat="server" Text="Page Number Text" />
        <asp:TextBox ID="textBoxPageNmberText" runat="server" /><br />
        <asp:Label ID="Label42" runat="server" Text="Page Number Font" />
        <asp:DropDownList ID="ddlPageNoFont" runat="server" /><br />
        <asp:Label ID="Label43" runat="server" Text="Page Number Font Size" />
        <asp:DropDownList ID="ddlPageNoFontSize" runat="server" /><br />
        <asp:Label ID="Label44" runat="server" Text="Page Number Color" />
        <telerik:RadColorPicker ID="cpPageNumberColor" runat="server"></telerik:RadColorPicker><br />
        <asp:Label ID="Label45" runat="server" Text="Page Number Y Location" />
        <asp:TextBox ID="tbPageNumberYLoc" runat="server" />
        <asp:CustomValidator ID="cvPageNumberYLoc" runat="server" OnServerValidate="cvPageNumberYLoc_ServerValidate" /><br />
        <asp:Label ID="Label39" runat="server" Text="Footer on First Page" />
        <asp:CheckBox ID="chkFooterFirstPage" runat="server" /><br />
        <asp:CheckBox ID="chkFooterOddPages" runat="server" Text="Footer on Odd Pages" /><br />
        <asp:CheckBox ID="chkFooterEvenPages" runat="server" Text="Footer on Even Pages" /><br />
        <asp:Label ID="Label40" runat="server" Text="Footer Height" />
        <asp:TextBox ID="tbFooterHeight" runat="server" />
        <asp:CustomValidator ID="cvFooterHeight" runat="server" OnServerValidate="cvFooterHeight_ServerValidate" /><br />
        <asp:Label ID="Label41" runat="server" Text="Footer Back Color" />
        <telerik:RadColorPicker ID="cpFooterBackColor" runat="server"></telerik:RadColorPicker><br />
        <asp:CheckBox ID="cbDrawFooterLine" runat="server" Text="Draw Footer Line" /><br />
        <asp:Panel ID="pnlPDFFooterOptions" runat="server" />
        <asp:CheckBox ID="chkEnableSecurity" runat="server" Text="Enable Security" /><br />
        <asp:Label ID="Label46" runat="server" />
        <asp:Label ID="Label47" runat="server" Text="Allow Copy" />
        <asp:CheckBox ID="chkAllowCopy" runat="server" /><br />
        <asp:Label ID="Label48" runat="server" Text="Allow Print" />
        <asp:CheckBox ID="chkAllowPrint" runat="server" /><br />
        <asp:Label ID="Label49" runat="server" Text="Allow Edit Content" />
        <asp:CheckBox ID="chkAllowEditContent" runat="server" /><br />
        <asp:Label ID="Label50" runat="server" Text="Allow Edit Annotation" />
        <asp:CheckBox ID="chkAllowEditAnnotation" runat="server" /><br />
        <asp:Label ID="Label51" runat="server" Text="Owner Password" />
        <asp:TextBox ID="tbPDFOwnerPass" runat="server" /><br />
        <asp:Label ID="Label52" runat="server" Text="User Password" />
        <asp:TextBox ID="tbPDFUserPass" runat="server" /><br />
        <asp:Panel ID="pnlPDFSecurityOptions" runat="server" />
        <asp:Panel ID="pnlPDFRenderOptions" runat="server" />
        <asp:Panel ID="pnlRenderMoreOptions" runat="server" />
        <asp:Label ID="lblConvertMessage" runat="server" />
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <telerik:RadWindow ID="ExplorerWindow" runat="server"></telerik:RadWindow>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
