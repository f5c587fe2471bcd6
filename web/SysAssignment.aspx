<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysAssignment" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        Default Group for Email Auto Assign <iglist:WebDropDown ID="ddDefGroupEmailAutoAssign" runat="server"></iglist:WebDropDown><br />
        Auto Assign/Suggest <%=Application["apprequestterm"]%> <iglist:WebDropDown ID="ddAutoSuggAssgn" runat="server"></iglist:WebDropDown><br />
        <asp:Label ID="lbAutoAssgnEUserReq" runat="server" />
        <iglist:WebDropDown ID="ddAutoAssgnEUserReq" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbConsSug2Site" runat="server" />
        <iglist:WebDropDown ID="ddConsSug2Site" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbConsSug2Skill" runat="server" />
        <iglist:WebDropDown ID="ddConsSug2Skill" runat="server"></iglist:WebDropDown>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
