<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditStat" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadColorPicker ID="cpField" runat="server" />
        <igl:WebDropDown ID="ddFont" runat="server" />
        <igl:WebDropDown ID="ddFontSize" runat="server" />
        <igl:WebDropDown ID="ddSite" runat="server" />
        <igl:WebDropDown ID="ddStatItem" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:ImageButton ID="imgBack" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" OnClick="imgDel_Click" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textFieldColor" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textTop" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
