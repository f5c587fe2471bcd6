<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysProblem" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">var arrCtrlID = ['sys_loggedby', 'sys_assignedto'], arrClientID = ['textLoggedBySpf', 'textAssgnSpf'];</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        Default Logged By <iglist:WebDropDown ID="ddLoggedByDef" runat="server"></iglist:WebDropDown><br />
        Default Assigned To <iglist:WebDropDown ID="ddAssgnDef" runat="server"></iglist:WebDropDown><br />
        Default Status <iglist:WebDropDown ID="ddDefStatus" runat="server"></iglist:WebDropDown><br />
        <asp:Label ID="lbDefPriority" runat="server" />
        <iglist:WebDropDown ID="ddDefPriority" runat="server"></iglist:WebDropDown><br />
        Default Urgency <iglist:WebDropDown ID="ddDefUrgency" runat="server"></iglist:WebDropDown><br />
        Default Impact <iglist:WebDropDown ID="ddDefImpact" runat="server"></iglist:WebDropDown><br />
        Specified Logged By <asp:TextBox ID="textLoggedBySpf" runat="server" /> <a href="javascript:selectuser('textLoggedBySpf');">Select Logged By</a><br />
        Specified Assigned To <asp:TextBox ID="textAssgnSpf" runat="server" /> <a href="javascript:selectuser('textAssgnSpf');">Select <%=Application["appuserterm"]%></a><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
        <div style="display:none">
            <asp:TextBox ID="sys_loggedbyH" runat="server" />
            <asp:TextBox ID="sys_assignedtoH" runat="server" />
        </div>
    </form>
</body>
</html>
