<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserSolutnAttach" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dgAttach" runat="server" AutoGenerateColumns="false">
            <Columns>
                <igg:TemplateDataField Key="Delete"><Header Text="" /><ItemTemplate><a href="javascript:document.getElementById('textNameH').value='<%# Eval("FileName") %>';document.getElementById('btnDel').click();">Delete</a></ItemTemplate></igg:TemplateDataField>
            </Columns>
        </igg:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <asp:FileUpload ID="fuMain" runat="server" /> <asp:ImageButton ID="btnUpload" runat="server" AlternateText="Upload" OnClick="btnUpload_Click" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:TextBox ID="textNameH" runat="server" ClientIDMode="Static" style="display:none" />
        <asp:ImageButton ID="btnDel" runat="server" ClientIDMode="Static" AlternateText="Delete" OnClick="btnDel_Click" style="display:none;" />
    </form>
</body>
</html>
