<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysReq" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_ownedby', 'sys_assignedto'], arrClientID = ['textOwnBySpf', 'textAssgnSpf'];</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        Default Owned By <iglist:WebDropDown ID="ddOwnByDef" runat="server"></iglist:WebDropDown>
        Default Assigned To <iglist:WebDropDown ID="ddAssgnDef" runat="server"></iglist:WebDropDown>
        Default Status <iglist:WebDropDown ID="ddDefStatus" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbDefPriority" runat="server" />
        <iglist:WebDropDown ID="ddDefPriority" runat="server"></iglist:WebDropDown>
        Default Urgency <iglist:WebDropDown ID="ddDefUrgency" runat="server"></iglist:WebDropDown>
        Default Impact <iglist:WebDropDown ID="ddDefImpact" runat="server"></iglist:WebDropDown>
        Default IT Service <iglist:WebDropDown ID="ddDefITServices" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbDefReqClass" runat="server" />
        <iglist:WebDropDown ID="ddDefReqClass" runat="server"></iglist:WebDropDown>
        Allow Spawning <iglist:WebDropDown ID="ddAllowSpawning" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbEUserAutoRefresh" runat="server" />
        <iglist:WebDropDown ID="ddAutoRefresh" runat="server"></iglist:WebDropDown>
        Statistics Duration Display <iglist:WebDropDown ID="ddStatDurDisp" runat="server"></iglist:WebDropDown>
        Popup Solutions When Selected <iglist:WebDropDown ID="ddPopupSlt" runat="server"></iglist:WebDropDown>
        Closing a Request with Spawned Requests <iglist:WebDropDown ID="ddSpawnClosure" runat="server"></iglist:WebDropDown>
        Show Copy Request Button <iglist:WebDropDown ID="ddShowCPReqBtn" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbReqRespns" runat="server" />
        <iglist:WebDropDown ID="ddReqRespns" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbEnableReqClassTb" runat="server" />
        <iglist:WebDropDown ID="ddEnableReqClassTb" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbPriorityPopup" runat="server" />
        <iglist:WebDropDown ID="ddPriorityPopup" runat="server"></iglist:WebDropDown>
        Color Whole Row <iglist:WebDropDown ID="ddColorRow" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbDispComSeperately" runat="server" />
        <iglist:WebDropDown ID="ddDispComSeperately" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lblClose" runat="server" />
        <iglist:WebDropDown ID="ddCloseReqStatus" runat="server"></iglist:WebDropDown>
        Specified Owned By <asp:TextBox ID="textOwnBySpf" runat="server" /> <a href="javascript:selectuser('textOwnBySpf');">Select <%=Application["appuserterm"]%></a>
        Specified Assigned To <asp:TextBox ID="textAssgnSpf" runat="server" /> <a href="javascript:selectuser('textAssgnSpf');">Select <%=Application["appuserterm"]%></a>
        <div style="display:none">
            <asp:TextBox ID="sys_ownedbyH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
        </div>
        <asp:Label ID="lbResMissColor" runat="server" /> <asp:TextBox ID="textResMissColor" runat="server" />
        <telerik:RadColorPicker ID="cpResMiss" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="lbEsc1ReqColor" runat="server" /> <asp:TextBox ID="textEsc1ReqColor" runat="server" />
        <telerik:RadColorPicker ID="cpEsc1" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="lbEsc2ReqColor" runat="server" /> <asp:TextBox ID="textEsc2ReqColor" runat="server" />
        <telerik:RadColorPicker ID="cpEsc2" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="lbEsc3ReqColor" runat="server" /> <asp:TextBox ID="textEsc3ReqColor" runat="server" />
        <telerik:RadColorPicker ID="cpEsc3" runat="server"></telerik:RadColorPicker>
        <asp:Label ID="lbExpReqColor" runat="server" /> <asp:TextBox ID="textExpReqColor" runat="server" />
        <telerik:RadColorPicker ID="cpExp" runat="server"></telerik:RadColorPicker>
        Currency <asp:TextBox ID="textCurrency" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
