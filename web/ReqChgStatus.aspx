<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqChgStatus" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        Status <igl:WebDropDown ID="ddStatus" runat="server" Width="250px" />
        <asp:ImageButton ID="imgSaveStatus" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgSaveStatus_Click" />
        <asp:LinkButton ID="lbChgClsTime" runat="server" Text="Change Close Date" OnClick="lbChgClsTime_Click" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogReqStatus" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template>
                <asp:Label ID="lbStatusReqMsg" runat="server" />
                <asp:ImageButton ID="imgCloseReq" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="imgCloseReq_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogReqSuspension" runat="server" Modal="true" Width="400px" Height="200px">
            <ContentPane><Template>
                <asp:Label ID="lbSuspension" runat="server" /><br />
                <asp:Label ID="lbSusFrom" runat="server" Text="Suspend from" Visible="false" />
                <ige:WebDatePicker ID="dpFromDate" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" Visible="false" />
                <asp:ImageButton ID="imgChgStatus" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="imgChgStatus_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSurvey" runat="server" Modal="true" Width="400px" Height="160px">
            <ContentPane><Template>
                <asp:Label ID="lbSurveyMsg" runat="server" />
                <asp:ImageButton ID="imgSurvey" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Yes" ToolTip="Yes" OnClick="imgSurvey_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogChgClsDate" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Close Date" />
            <ContentPane><Template>
                Close Date <ige:WebDatePicker ID="dpCls" runat="server" EditModeFormat="yyyy-MM-dd HH:mm" />
                <asp:ImageButton ID="imgChgClsDate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="imgChgClsDate_Click" />
            </Template></ContentPane>
        </ig:WebDialogWindow>
    </form>
</body>
</html>
