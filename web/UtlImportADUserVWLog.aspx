<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlImportADUserVWLog" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <iggrid:TemplateDataField Key="FileName"><Header Text="Log File" /><ItemTemplate><asp:HyperLink ID="hlFile" runat="server" Text='<%# Eval("FileName") %>' NavigateUrl='<%# "UtlGetExpFile.aspx?fn=" + HttpUtility.UrlEncode(Eval("FileName").ToString()) %>' /></ItemTemplate></iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="CreationTime" DataFieldName="CreationTime"><Header Text="Created" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Delete">
                    <Header Text="" />
                    <ItemTemplate><asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" CommandArgument='<%# Eval("FileName") %>' OnClick="btnDel_Click" /></ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
    </form>
</body>
</html>
