<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutIMG" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <asp:TextBox ID="textSrchFormH" runat="server" />
        <asp:TextBox ID="textFormH" runat="server" />
        <asp:TextBox ID="textReqClassH" runat="server" />
        <asp:TextBox ID="textEleH" runat="server" />
        <asp:TextBox ID="textQukInfoH" runat="server" />
        <asp:TextBox ID="textRessetH" runat="server" />
        <asp:TextBox ID="textBrandH" runat="server" />
        <asp:TextBox ID="textGlobalH" runat="server" />
        <asp:TextBox ID="textImgSrc" runat="server" />
        <asp:TextBox ID="textLeft" runat="server" />
        <asp:TextBox ID="textTop" runat="server" />
        <asp:TextBox ID="textWidth" runat="server" />
        <asp:TextBox ID="textHeight" runat="server" />
        <asp:ImageButton ID="imgDel" runat="server" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgBack" runat="server" />
        <asp:RadioButton ID="radioSDBack" runat="server" />
        <asp:RadioButton ID="radioMTLayer" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="imgSave" OnClick="imgSave_Click" />
    </form>
</body>
</html>
