<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutChart" %>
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
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/16x16/imgBack.png" AlternateText="Back" />
        <div style="display:none">
            <asp:TextBox ID="textBrandH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textGlobalH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
        </div>
        <asp:Label ID="lbGrpByField" runat="server" /> <asp:TextBox ID="textGrpbyCaption" runat="server" />
        Total Caption <asp:TextBox ID="textTotalCaption" runat="server" />
        Width <asp:TextBox ID="textWidth" runat="server" />
        Height <asp:TextBox ID="textHeight" runat="server" />
        Top <asp:TextBox ID="textTop" runat="server" />
        Left <asp:TextBox ID="textLeft" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
