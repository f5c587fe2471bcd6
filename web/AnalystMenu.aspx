<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_AnalystMenu" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title><%=Application["apptitle"]%></title>
    <style type="text/css">html, body, form { margin: 0; height: 100%; }</style>
    <script type="text/javascript">
        function setClientTime() { document.getElementById('<%=HiddenFieldClientTime.ClientID%>').value = new Date().getTimezoneOffset(); }
        function Navto(key, url) { window.frames['<%=Analyst_AnalystMenu.InnerFrm%>'].location.href = url; }
    </script>
</head>
<body onload="setClientTime()">
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:HiddenField ID="HiddenFieldClientTime" runat="server" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <igtbar:UltraWebToolbar ID="UltraWebToolbar1" runat="server" OnGroupButtonClicked="UltraWebToolbar1_GroupButtonClicked" OnButtonClicked="UltraWebToolbar1_ButtonClicked">
                        <Items>
                            <igtbar:TBButtonGroup Key="Main">
                                <Buttons>
                                    <igtbar:TBarButton Key="Dashboard" Text="Dashboard" />
                                    <igtbar:TBarButton Key="ListView" Text="List View" />
                                    <igtbar:TBarButton Key="Calendar" Text="Calendar" />
                                    <igtbar:TBarButton Key="Search" Text="Search" />
                                    <igtbar:TBarButton Key="Reporting" Text="Reporting" />
                                    <igtbar:TBarButton Key="Assets" Text="Assets" />
                                    <igtbar:TBarButton Key="Solutions" Text="Solutions" />
                                    <igtbar:TBarButton Key="AnalystSettings" Text="Settings" />
                                </Buttons>
                            </igtbar:TBButtonGroup>
                        </Items>
                    </igtbar:UltraWebToolbar>
                    <ignav:WebDataMenu ID="WebDataMenu2" runat="server" Visible="false" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <ignav:WebDataMenu ID="WebDataMenu3" runat="server">
                <Items>
                    <ignav:DataMenuItem Text="Quick Actions" />
                </Items>
            </ignav:WebDataMenu>
            <ignav:WebDataMenu ID="WebDataMenu1" runat="server">
                <Items>
                    <ignav:DataMenuItem ToolTip="Administration" NavigateUrl="Admin.aspx" Target="_parent" />
                    <ignav:DataMenuItem ToolTip="Settings" NavigateUrl="javascript:Navto('AnalystSettings','AnalHomeSetting.aspx');" />
                    <ignav:DataMenuItem ToolTip="Incoming Emails" />
                    <ignav:DataMenuItem ToolTip="Help" />
                    <ignav:DataMenuItem ToolTip="Log Off" />
                </Items>
            </ignav:WebDataMenu>
        </asp:Panel>
        <iframe name="<%=Analyst_AnalystMenu.InnerFrm%>" src="Analyst_Home.aspx" style="width: 100%; height: 85%; border: 0;"></iframe>
    </form>
</body>
</html>
