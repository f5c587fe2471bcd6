<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormEditBtnInTab" %>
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
        <asp:CheckBox ID="chkOnTab" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/16x16/imgBack.png" AlternateText="imgBack" />
        <asp:Label ID="lbOnTab" runat="server" />
        <asp:RadioButton ID="radioHtml" runat="server" GroupName="fmt" Text="HTML" />
        <asp:RadioButton ID="radioPlain" runat="server" GroupName="fmt" Text="Plain" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" ImageUrl="Application_Images/16x16/imgDel.png" AlternateText="imgDel" OnClick="imgDel_Click" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:TextBox ID="textBrandH" runat="server" />
        <asp:TextBox ID="textCaption" runat="server" />
        <asp:TextBox ID="textImg" runat="server" />
        <asp:TextBox ID="textImgAlt" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
