<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelReqTypeEffectSolu" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <igds:WebHierarchicalDataSource ID="hds" runat="server">
            <DataViews>
                <igds:DataView ID="dvMain" />
                <igds:DataView ID="dvDetail" />
            </DataViews>
            <DataRelations>
                <igds:DataRelation ParentDataViewID="dvMain" ChildDataViewID="dvDetail" ParentColumns="sys_solution_id" ChildColumns="sys_solution_id" />
            </DataRelations>
        </igds:WebHierarchicalDataSource>
        <igg:WebHierarchicalDataGrid ID="hdgData" runat="server" AutoGenerateColumns="false" AutoGenerateBands="false" DataKeyFields="sys_solution_id">
            <Columns>
                <igg:TemplateDataField Key="Solution"><Header Text="Solution" />
                    <ItemTemplate><a href='<%# GetURL(Eval("sys_solution_id")) %>'><%# Eval("sys_problemsummary") %></a></ItemTemplate></igg:TemplateDataField>
                <igg:BoundDataField Key="RequestType" DataFieldName="sys_requesttype_id"><Header Text="Request Type" /></igg:BoundDataField>
            </Columns>
            <Bands>
                <igg:Band Key="Detail" DataMember="dvDetail" AutoGenerateColumns="false" DataKeyFields="sys_solution_id">
                    <Columns>
                        <igg:TemplateDataField Key="Description"><Header Text="Solution" />
                            <ItemTemplate><%# Eval("sys_solutiondesc") %></ItemTemplate></igg:TemplateDataField>
                    </Columns>
                </igg:Band>
            </Bands>
        </igg:WebHierarchicalDataGrid>
        <asp:HyperLink ID="hlClose" runat="server" NavigateUrl="javascript:self.close();" />
    </form>
</body>
</html>
