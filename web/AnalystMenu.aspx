<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_AnalystMenu" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title><%=Application["apptitle"]%></title>
    <style type="text/css">html, body, form { margin: 0; height: 100%; }</style>
    <script type="text/javascript">
        function setClientTime() { document.getElementById('<%=HiddenFieldClientTime.ClientID%>').value = new Date().getTimezoneOffset(); }
        // Opens a page in the content frame; a section without a page (the site map's section roots) shows the
        // section's menu, as its toolbar button does.
        function Navto(key, url) {
            if (url != '') { window.frames['<%=Analyst_AnalystMenu.InnerFrm%>'].location.href = url; return; }
            var ids = {};
            <% for (int i = 0; i < UltraWebToolbar1.Items.Count; i++) {
                   Infragistics.WebUI.UltraWebToolbar.TBButtonGroup g = UltraWebToolbar1.Items[i] as Infragistics.WebUI.UltraWebToolbar.TBButtonGroup;
                   if (g != null) for (int j = 0; j < g.Buttons.Count; j++) Response.Write("ids['" + g.Buttons[j].Key + "'] = '" + i + "_" + j + "';\n");
               } %>
            if (ids[key]) __doPostBack('<%=UltraWebToolbar1.UniqueID%>', ids[key]);
        }
        // The Reporting menu: the report that the content frame shows (the reports page's report frame, or the
        // content frame itself) is exported as PDF, XLS or CSV, with the filter values its run was given
        // (filterSetting=), a statistics page shown there is posted back ('Javascript','PDF') for its PDF; a new
        // report opens the reports page on its properties.
        function shownreport() {
            var w = window.frames['<%=Analyst_AnalystMenu.InnerFrm%>'];
            var m = null;
            try { if (w.frames['ReportDetailFrm']) m = /[?&]sys_report_id=(\d+)(&filterSetting=\w+)?/i.exec(w.frames['ReportDetailFrm'].location.href); } catch (e) { }
            if (!m) m = /[?&]sys_report_id=(\d+)(&filterSetting=\w+)?/i.exec(w.location.href);
            return m ? m[1] + (m[2] || '') : null;
        }
        function shownstat() {
            var w = window.frames['<%=Analyst_AnalystMenu.InnerFrm%>'];
            try { if (w.frames['ReportDetailFrm']) w = w.frames['ReportDetailFrm']; } catch (e) { }
            return /stat[^\/]*\.aspx$/i.test(w.location.pathname) ? w : null;
        }
        function exportreport(type) {
            var id = shownreport();
            if (id == null && type == 'PDF' && shownstat()) { shownstat().__doPostBack('Javascript', 'PDF'); return; }
            if (id == null) { alert('Please open a report first.'); return; }
            if (type == 'PDF') window.open('ReportExpPdf.aspx?sys_report_id=' + id);
            else window.open('ReportRun.aspx?sys_report_id=' + id + '&export=' + type);
        }
        function GotoNewReport(item) {
            window.frames['<%=Analyst_AnalystMenu.InnerFrm%>'].location.href = 'Reporing.aspx?newreport=true';
        }
        // The Assets menu's Search Asset opens the asset search in the content frame.
        function navinternal(item) {
            window.frames['<%=Analyst_AnalystMenu.InnerFrm%>'].location.href = 'AWAssetSrch.aspx';
        }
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
                                    <igtbar:TBarButton Key="Solutions" Text="Solutions" TargetURL="UserSolu.aspx" TargetFrame="innerContentFrm" AutoPostBack="false" />
                                    <igtbar:TBarButton Key="AnalystSettings" Text="Settings" />
                                </Buttons>
                            </igtbar:TBButtonGroup>
                            <igtbar:TBButtonGroup Key="Admin">
                                <Buttons>
                                    <igtbar:TBarButton Key="FormDesign" Text="Form Design" />
                                    <igtbar:TBarButton Key="DataDesign" Text="Data Design" />
                                    <igtbar:TBarButton Key="GlobalListViews" Text="Global List Views" />
                                    <igtbar:TBarButton Key="Libraries" Text="Libraries" />
                                    <igtbar:TBarButton Key="CompanyStructure" Text="Company Structure" />
                                    <igtbar:TBarButton Key="Reports" Text="Reports" />
                                    <igtbar:TBarButton Key="GeneralSettings" Text="General Settings" />
                                    <igtbar:TBarButton Key="Utilities" Text="Utilities" />
                                    <igtbar:TBarButton Key="SystemSettings" Text="System Settings" />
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
                    <ignav:DataMenuItem ToolTip="Incoming Emails" NavigateUrl="javascript:Navto('Email','UserEmailPending.aspx');" />
                    <ignav:DataMenuItem ToolTip="Help" />
                    <ignav:DataMenuItem ToolTip="Log Off" />
                </Items>
            </ignav:WebDataMenu>
        </asp:Panel>
        <iframe name="<%=Analyst_AnalystMenu.InnerFrm%>" src="Analyst_Home.aspx" style="width: 100%; height: 85%; border: 0;"></iframe>
    </form>
</body>
</html>
