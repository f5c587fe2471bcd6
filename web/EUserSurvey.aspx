<%@ Page Language="C#" AutoEventWireup="true" Inherits="EUserSurvey" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <x0:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_survey_id">
            <Columns>
                <x0:TemplateDataField Key="sys_survey_id"><ItemTemplate><asp:HyperLink ID="hlSurvey" runat="server" NavigateUrl='<%# GetSurveyUrl(DataBinder.Eval(Container, "DataItem.sys_survey_id")) %>' Text='<%# DataBinder.Eval(Container, "DataItem.sys_survey_id") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="sys_request_id" DataFieldName="sys_request_id" />
                <x0:BoundDataField Key="sys_surveydate" DataFieldName="sys_surveydate"><Header Text="Date" /></x0:BoundDataField>
            </Columns>
        </x0:WebDataGrid>
        <asp:Label ID="lbTTL" runat="server" />
    </form>
</body>
</html>
