<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditStat" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textSrchFormH" runat="server" />
        </div>
        Statistic <igl:WebDropDown ID="ddStatItem" runat="server" /><br />
        Site <igl:WebDropDown ID="ddSite" runat="server" /><br />
        Left <asp:TextBox ID="textLeft" runat="server" /><br />
        Top <asp:TextBox ID="textTop" runat="server" /><br />
        Font <igl:WebDropDown ID="ddFont" runat="server" /><br />
        Font Size <igl:WebDropDown ID="ddFontSize" runat="server" /><br />
        Color <asp:TextBox ID="textFieldColor" runat="server" />
        <telerik:RadColorPicker ID="cpField" runat="server" /><br />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
