<%@ Page Language="C#" AutoEventWireup="true" Inherits="UGAnalCpySetting" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igg:WebDataGrid ID="dgUser" runat="server" AutoGenerateColumns="false"><Columns><igg:BoundDataField DataFieldName="sys_username" Key="sys_username"><Header Text="User Name" /></igg:BoundDataField><igg:BoundDataField DataFieldName="sys_forename" Key="sys_forename"><Header Text="Name" /></igg:BoundDataField></Columns></igg:WebDataGrid>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
