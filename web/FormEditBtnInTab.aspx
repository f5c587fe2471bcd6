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
        <asp:Label ID="lbTTL" runat="server" /><br />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textBrandH" runat="server" />
        </div>
        Caption <asp:TextBox ID="textCaption" runat="server" /><br />
        Image <asp:TextBox ID="textImg" runat="server" /><br />
        Tool Tip <asp:TextBox ID="textImgAlt" runat="server" /><br />
        <asp:Label ID="lbOnTab" runat="server" Text="On Tab" />
        <asp:CheckBox ID="chkOnTab" runat="server" /><br />
        <asp:RadioButton ID="radioHtml" runat="server" GroupName="fmt" Text="HTML" />
        <asp:RadioButton ID="radioPlain" runat="server" GroupName="fmt" Text="Plain" /><br />
        <asp:ImageButton ID="imgBack" runat="server" ImageUrl="Application_Images/16x16/imgBack.png" AlternateText="Back" />
        <asp:ImageButton ID="imgDel" runat="server" ImageUrl="Application_Images/16x16/imgDel.png" AlternateText="Delete" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgSave" runat="server" ImageUrl="Application_Images/16x16/imgSave.png" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
