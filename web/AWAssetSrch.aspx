<%@ Page Language="C#" AutoEventWireup="true" Inherits="AWAssetSrch" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ajax" Namespace="AjaxControlToolkit" Assembly="Web" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        From <ige:WebDatePicker ID="CalendarFrom" runat="server" />
        To <ige:WebDatePicker ID="CalendarTo" runat="server" />
        <div id="StyleArea" runat="server"></div>
        <asp:CheckBox ID="checkBoxAssetMake" runat="server" Text="Asset Make" />
        <asp:CheckBox ID="checkBoxAssetModel" runat="server" Text="Asset Model" />
        <asp:CheckBox ID="checkBoxAssetNames" runat="server" Text="Asset Name" />
        <asp:CheckBox ID="checkBoxAssetTag" runat="server" Text="Asset Tag" />
        <asp:CheckBox ID="checkBoxHardware" runat="server" Text="Hardware Items" />
        <asp:CheckBox ID="checkBoxIPAddress" runat="server" Text="IP Address" />
        <asp:CheckBox ID="checkBoxInstalledApplications" runat="server" Text="Installed Applications" />
        <asp:CheckBox ID="checkBoxInternet" runat="server" Text="Internet History / Cookies" />
        <asp:CheckBox ID="checkBoxMACAddress" runat="server" Text="MAC Address" />
        <asp:CheckBox ID="checkBoxScannedFiles" runat="server" Text="Scanned Files" />
        <asp:CheckBox ID="checkBoxSerialNumber" runat="server" Text="Serial Number" />
        <asp:CheckBox ID="checkBoxUserDefined" runat="server" Text="User Defined Field" OnCheckedChanged="checkBoxUserDefined_CheckedChanged" AutoPostBack="true" />
        Filter <igl:WebDropDown ID="ddFilter" runat="server" />
        <igg:WebDataGrid ID="dgResultData" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        User Defined Field <asp:DropDownList ID="drplstUserDefinedFields" runat="server" OnSelectedIndexChanged="drplstUserDefinedFields_SelectedIndexChanged" AutoPostBack="true" />
        <%-- The page moves extSize into the result tab; its own holder keeps the later controls at the places their view state is kept by. --%>
        <asp:PlaceHolder runat="server"><ajax:ResizableControlExtender ID="extSize" runat="server" /></asp:PlaceHolder>
        <asp:PlaceHolder ID="phCtrls" runat="server" />
        <asp:Panel ID="pnlDate" runat="server" />
        <asp:Panel ID="pnlUserDefinedFields" runat="server" />
        <div style="display:none">
            <asp:TextBox ID="textColNameH" runat="server" />
            <asp:TextBox ID="textColWidthH" runat="server" />
            <asp:TextBox ID="textHeightH" runat="server" />
            <asp:TextBox ID="textMoveColH" runat="server" />
            <asp:TextBox ID="textTargetIndexH" runat="server" />
            <asp:TextBox ID="textWidthH" runat="server" />
            <asp:Button ID="Button1" runat="server" Text="Button1" OnClick="Button1_Click" />
        </div>
        Text to search <asp:TextBox ID="textKey" runat="server" />
        <asp:ImageButton ID="imgSearch" runat="server" AlternateText="Search" OnClick="imgSearch_Click" />
    </form>
</body>
</html>
