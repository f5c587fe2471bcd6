<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlImportADEUserVWLog" %>
<%@ Register Assembly="Infragistics.Web.UI" Namespace="Infragistics.Web.UI.GridControls" TagPrefix="x0" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <x0:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="FileName">
            <Columns>
                <x0:TemplateDataField Key="FileName"><Header Text="Log File" /><ItemTemplate><asp:HyperLink ID="hlFile" runat="server" Text='<%# DataBinder.Eval(Container, "DataItem.FileName") %>' NavigateUrl='<%# "Data/Export/" + DataBinder.Eval(Container, "DataItem.FileName") %>' /></ItemTemplate></x0:TemplateDataField>
                <x0:BoundDataField Key="CreationTime" DataFieldName="CreationTime"><Header Text="Created" /></x0:BoundDataField>
                <x0:TemplateDataField Key="Delete"><ItemTemplate><asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.FileName") %>' /></ItemTemplate></x0:TemplateDataField>
            </Columns>
        </x0:WebDataGrid>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
