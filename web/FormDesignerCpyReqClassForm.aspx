<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormDesignerCpyReqClassForm" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:Label ID="Label1" runat="server" Text="Copy From" />
        <igl:WebDropDown ID="ddReqClass" runat="server" OnValueChanged="ddReqClass_ValueChanged" AutoPostBackFlags-ValueChanged="On" />
        <igg:WebDataGrid ID="dgUser" runat="server" AutoGenerateColumns="false">
            <Columns><igg:BoundDataField Key="sys_requestclass_id" DataFieldName="sys_requestclass_id"><Header Text="Class" /></igg:BoundDataField></Columns>
        </igg:WebDataGrid>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
    </form>
</body>
</html>
