<%@ Page Language="C#" AutoEventWireup="true" Inherits="SysSurvey" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbEnableEUserSurvey" runat="server" /> <igl:WebDropDown ID="ddEnableEUserSurvey" runat="server" /><br />
        Rate Increment <igl:WebDropDown ID="ddRateIncrement" runat="server" /><br />
        Rate Out Of <igl:WebDropDown ID="ddRateIncrementOutof" runat="server" /><br />
        <asp:Label ID="lbSampleIntvl" runat="server" /> <igl:WebDropDown ID="ddSampleIntvl" runat="server" /><br />
        <asp:Label ID="lbShowImComSurveyWH" runat="server" /> <igl:WebDropDown ID="ddShowImComSurveyWH" runat="server" /><br />
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/16x16/imgBack.png" AlternateText="Back" OnClick="imgBack_Click" />
    </form>
</body>
</html>
