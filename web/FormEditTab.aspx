<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormEditTab" %>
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
        <div style="display:none">
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textSrchFormH" runat="server" />
        </div>
        Caption <asp:TextBox ID="textCaption" runat="server" /><br />
        Left <asp:TextBox ID="textLeft" runat="server" /><br />
        Top <asp:TextBox ID="textTop" runat="server" /><br />
        Width <asp:TextBox ID="textWidth" runat="server" /><br />
        Height <asp:TextBox ID="textHeight" runat="server" /><br />
        Font <igl:WebDropDown ID="ddFont" runat="server" /><br />
        Font Size <igl:WebDropDown ID="ddFontSize" runat="server" /><br />
        Tab Index <asp:TextBox ID="textInd" runat="server" /><br />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/16x16/imgBack.png" AlternateText="Back" />
        <asp:ImageButton ID="imgDel" runat="server" ImageUrl="Application_Images/16x16/imgDel.png" AlternateText="Delete" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
