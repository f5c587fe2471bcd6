<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqChgClass" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <igl:WebDropDown ID="ddReqClass" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogReqStatus" runat="server"><ContentPane><Template></Template></ContentPane></ig:WebDialogWindow>
        <asp:Label ID="lbMsg" runat="server" />
        <asp:Label ID="lbOldReqPrompt" runat="server" />
        <asp:Label ID="lbReqClass" runat="server" />
        <asp:Label ID="lbReqId" runat="server" />
        <asp:Label ID="lbStatusReqMsg" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:RadioButton ID="radioClose" runat="server" GroupName="action" Text="Close old" />
        <asp:RadioButton ID="radioMove" runat="server" GroupName="action" Text="Move" Checked="true" />
        <asp:TextBox ID="textReqId" runat="server" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="imgCloseReq" runat="server" AlternateText="CloseReq" OnClick="imgCloseReq_Click" />
    </form>
</body>
</html>
