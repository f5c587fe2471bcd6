<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportLayoutIMG" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
            <asp:TextBox ID="textBrandH" runat="server" />
            <asp:TextBox ID="textGlobalH" runat="server" />
        </div>
        Image <asp:TextBox ID="textImgSrc" runat="server" /><br />
        Left <asp:TextBox ID="textLeft" runat="server" /><br />
        Top <asp:TextBox ID="textTop" runat="server" /><br />
        Width <asp:TextBox ID="textWidth" runat="server" /><br />
        Height <asp:TextBox ID="textHeight" runat="server" /><br />
        <asp:ImageButton ID="imgDel" runat="server" AlternateText="Delete" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgBack" runat="server" AlternateText="Back" />
        <asp:RadioButton ID="radioSDBack" runat="server" GroupName="layer" Text="Send to back" />
        <asp:RadioButton ID="radioMTLayer" runat="server" GroupName="layer" Text="Move to another layer" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
    </form>
</body>
</html>
