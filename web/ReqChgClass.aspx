<%@ Page Language="C#" AutoEventWireup="true" Inherits="Analyst_ReqChgClass" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" /><br />
        <asp:Label ID="lbReqId" runat="server" /> <asp:TextBox ID="textReqId" runat="server" /><br />
        <asp:Label ID="lbReqClass" runat="server" /> <igl:WebDropDown ID="ddReqClass" runat="server" /><br />
        <asp:Label ID="lbOldReqPrompt" runat="server" />
        <asp:RadioButton ID="radioClose" runat="server" GroupName="action" Text="Close old" />
        <asp:RadioButton ID="radioMove" runat="server" GroupName="action" Text="Move" Checked="true" /><br />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogReqStatus" runat="server"><ContentPane><Template>
            <asp:Label ID="lbStatusReqMsg" runat="server" />
            <asp:ImageButton ID="imgCloseReq" runat="server" AlternateText="Yes" OnClick="imgCloseReq_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
    </form>
</body>
</html>
