<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_SysGlobalWH" %>
<%@ Register Assembly="Infragistics.WebUI.WebDataInput" Namespace="Infragistics.WebUI.WebDataInput" TagPrefix="x7" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label2" runat="server" Text="Monday" />
        <asp:Label ID="Label3" runat="server" Text="Open" />
        <x7:WebDateTimeEdit ID="tMonOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
        <asp:Label ID="Label4" runat="server" Text="Close" />
        <x7:WebDateTimeEdit ID="tMonClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
        <asp:Label ID="Label5" runat="server" Text="Tuesday" />
        <asp:Label ID="Label6" runat="server" Text="Open" />
        <x7:WebDateTimeEdit ID="tTueOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
        <asp:Label ID="Label7" runat="server" Text="Close" />
        <x7:WebDateTimeEdit ID="tTueClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
        <asp:Label ID="Label8" runat="server" Text="Wednesday" />
        <asp:Label ID="Label9" runat="server" Text="Open" />
        <x7:WebDateTimeEdit ID="tWenOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
        <asp:Label ID="Label10" runat="server" Text="Close" />
        <x7:WebDateTimeEdit ID="tWenClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
        <asp:Label ID="Label11" runat="server" Text="Thursday" />
        <asp:Label ID="Label12" runat="server" Text="Open" />
        <x7:WebDateTimeEdit ID="tThuOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
        <asp:Label ID="Label13" runat="server" Text="Close" />
        <x7:WebDateTimeEdit ID="tThuClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
        <asp:Label ID="Label14" runat="server" Text="Friday" />
        <asp:Label ID="Label15" runat="server" Text="Open" />
        <x7:WebDateTimeEdit ID="tFriOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
        <asp:Label ID="Label16" runat="server" Text="Close" />
        <x7:WebDateTimeEdit ID="tFriClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
        <asp:Label ID="Label17" runat="server" Text="Saturday" />
        <asp:Label ID="Label18" runat="server" Text="Open" />
        <x7:WebDateTimeEdit ID="tSatOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
        <asp:Label ID="Label19" runat="server" Text="Close" />
        <x7:WebDateTimeEdit ID="tSatClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
        <asp:Label ID="Label20" runat="server" Text="Sunday" />
        <asp:Label ID="Label21" runat="server" Text="Open" />
        <x7:WebDateTimeEdit ID="tSunOpen" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" />
        <asp:Label ID="Label22" runat="server" Text="Close" />
        <x7:WebDateTimeEdit ID="tSunClose" runat="server" EditModeFormat="HH:mm" DisplayModeFormat="HH:mm" /><br />
        <asp:Label ID="lbHoursMsg" runat="server" />
        <asp:ImageButton ID="ImageButton2" runat="server" AlternateText="Save" OnClick="btnHoursSave_Click" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
