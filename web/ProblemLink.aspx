<%@ Page Language="C#" AutoEventWireup="true" Inherits="ProblemLink" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:HyperLink ID="hlBack" runat="server" Text="Back" />
        <p>
            Search: <igl:WebDropDown ID="ddReqfield" runat="server" OnSelectionChanged="Filter_ValueChanged" AutoPostBackFlags-SelectionChanged="On" />
            <igl:WebDropDown ID="ddChgfield" runat="server" Visible="false" OnSelectionChanged="Filter_ValueChanged1" AutoPostBackFlags-SelectionChanged="On" />
            Value <asp:TextBox ID="txtdatafield" runat="server" />
            <asp:HyperLink ID="hl" runat="server" Text="Select" Visible="false" />
            <asp:ImageButton ID="imgBtnSrch" runat="server" AlternateText="Search" OnClick="imgBtnSrch_Click" />
        </p>
        <ig:WebTab ID="WebTab1" runat="server" OnSelectedIndexChanged="igWebTab1_SelectedIndexChanged">
            <Tabs>
                <ig:ContentTabItem Text="Requests">
                    <Template>
                        <igg:WebDataGrid ID="dgReq" runat="server" AutoGenerateColumns="false">
                            <Columns>
                                <igg:TemplateDataField Key="sys_request_id"><Header Text="ID" /><ItemTemplate><a href="<%# GetReqUrl(Eval("sys_request_id")) %>"><%# Eval("sys_request_id") %></a></ItemTemplate></igg:TemplateDataField>
                                <igg:BoundDataField Key="sys_problemsummary" DataFieldName="sys_problemsummary"><Header Text="Summary" /></igg:BoundDataField>
                                <igg:BoundDataField Key="sys_requesttype_id" DataFieldName="sys_requesttype_id"><Header Text="Type" /></igg:BoundDataField>
                                <igg:BoundDataField Key="sys_requestpriority" DataFieldName="sys_requestpriority"><Header Text="Priority" /></igg:BoundDataField>
                            </Columns>
                        </igg:WebDataGrid>
                    </Template>
                </ig:ContentTabItem>
                <ig:ContentTabItem Text="Changes">
                    <Template>
                        <igg:WebDataGrid ID="dgChange" runat="server" AutoGenerateColumns="false">
                            <Columns>
                                <igg:TemplateDataField Key="sys_change_id"><Header Text="ID" /><ItemTemplate><a href="<%# GetChangeUrl(Eval("sys_change_id")) %>"><%# Eval("sys_change_id") %></a></ItemTemplate></igg:TemplateDataField>
                                <igg:BoundDataField Key="sys_change_summary" DataFieldName="sys_change_summary"><Header Text="Summary" /></igg:BoundDataField>
                            </Columns>
                        </igg:WebDataGrid>
                    </Template>
                </ig:ContentTabItem>
            </Tabs>
        </ig:WebTab>
    </form>
</body>
</html>
