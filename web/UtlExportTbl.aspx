<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlExportTbl" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" Text="Export Tables" /></h3>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="name">
                    <Columns>
                        <igg:TemplateDataField Key="name">
                            <Header Text="Table" />
                            <ItemTemplate><asp:HyperLink ID="hlTbl" runat="server" Text='<%# Eval("name") %>' NavigateUrl='<%# "UtlGetExpFile.aspx?tbl=" + HttpUtility.UrlEncode(Eval("name").ToString()) %>' /></ItemTemplate>
                        </igg:TemplateDataField>
                    </Columns>
                </igg:WebDataGrid>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
