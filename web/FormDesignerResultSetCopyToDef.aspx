<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormDesignerResultSetCopyToDef" %>
<%@ Register TagPrefix="iglist" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbReq" runat="server" />
        <iglist:WebDropDown ID="ddReq" runat="server" DisplayMode="DropDownList"></iglist:WebDropDown><br />
        <asp:Label ID="lbTask" runat="server" />
        <iglist:WebDropDown ID="ddTask" runat="server" DisplayMode="DropDownList"></iglist:WebDropDown><br />
        <asp:Label ID="lbSurvey" runat="server" />
        <iglist:WebDropDown ID="ddSurvey" runat="server" DisplayMode="DropDownList"></iglist:WebDropDown><br />
        <asp:Label ID="lbSelEUser" runat="server" />
        <iglist:WebDropDown ID="ddSelEUser" runat="server" DisplayMode="DropDownList"></iglist:WebDropDown><br />
        <asp:Label ID="lbProblem" runat="server" />
        <iglist:WebDropDown ID="ddProblem" runat="server" DisplayMode="DropDownList"></iglist:WebDropDown><br />
        <asp:Label ID="lbChange" runat="server" />
        <iglist:WebDropDown ID="ddChange" runat="server" DisplayMode="DropDownList"></iglist:WebDropDown><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
