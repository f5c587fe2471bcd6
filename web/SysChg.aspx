<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysChg" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_requestedby', 'sys_assignedto'], arrClientID = ['textRequestedBySpf', 'textAssgnSpf'];</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        Default Requested By <igl:WebDropDown ID="ddRequestedByDef" runat="server" /><br />
        Default Assigned To <igl:WebDropDown ID="ddAssgnDef" runat="server" /><br />
        Default Status <igl:WebDropDown ID="ddDefStatus" runat="server" /><br />
        Default Urgency <igl:WebDropDown ID="ddDefUrgency" runat="server" /><br />
        Default Impact <igl:WebDropDown ID="ddDefImpact" runat="server" /><br />
        Set Approved On Unanimous Recommendation <igl:WebDropDown ID="ddApprove" runat="server" /><br />
        Set Rejected On First Rejection <igl:WebDropDown ID="ddReject" runat="server" /><br />
        Stop Approval On First Rejection <igl:WebDropDown ID="ddStopWF" runat="server" /><br />
        Need Confirmation For Approval Template <igl:WebDropDown ID="ddConfirmApprovalTemp" runat="server" /><br />
        CAB Template Priority <igl:WebDropDown ID="ddCabTemplatePriority" runat="server" /><br />
        Specified Requested By <asp:TextBox ID="textRequestedBySpf" runat="server" /> <a href="javascript:selectrequestedby('textRequestedBySpf');">Select Requested By</a><br />
        Specified Assigned To <asp:TextBox ID="textAssgnSpf" runat="server" /> <a href="javascript:selectuser('textAssgnSpf');">Select <%=Application["appuserterm"]%></a><br />
        <div style="display:none">
            <asp:TextBox ID="sys_requestedbyH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
        </div>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" ToolTip="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
