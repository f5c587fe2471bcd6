<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportExternalFlatFileVWLog" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="FileName">
                    <Columns>
                        <igg:TemplateDataField Key="FileName">
                            <Header Text="Log" />
                            <ItemTemplate><asp:HyperLink ID="hlLog" runat="server" Text='<%# Eval("FileName") %>' NavigateUrl='<%# "UtlGetExpFile.aspx?fn=" + HttpUtility.UrlEncode(Eval("FileName").ToString()) %>' /></ItemTemplate>
                        </igg:TemplateDataField>
                        <igg:TemplateDataField Key="CreationTime">
                            <Header Text="Created" />
                            <ItemTemplate><%# Eval("CreationTime") %></ItemTemplate>
                        </igg:TemplateDataField>
                        <igg:TemplateDataField Key="Delete">
                            <Header Text="Delete" />
                            <ItemTemplate><asp:ImageButton ID="btnDel" runat="server" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" CommandArgument='<%# Eval("FileName") %>' OnClick="btnDel_Click" /></ItemTemplate>
                        </igg:TemplateDataField>
                    </Columns>
                </igg:WebDataGrid>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
