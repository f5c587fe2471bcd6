<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UtlImportEUserMenu" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <igg:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="FileName"><Header Text="File" /><ItemTemplate><a href="UtlImportEUserMapping.aspx?filename=<%# Eval("FileNameLink") %>"><%# Eval("FileName") %></a></ItemTemplate></igg:TemplateDataField>
                <igg:TemplateDataField Key="del"><Header Text="" /><ItemTemplate><asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" CommandArgument='<%# Eval("FileName") %>' OnClick="btnDel_Click" /></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <p><asp:FileUpload ID="fuMain" runat="server" /> <asp:ImageButton ID="btnUpload" runat="server" AlternateText="Upload" OnClick="btnUpload_Click" /> <asp:Label ID="lbMSG" runat="server" /></p>
    </form>
</body>
</html>
