<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_FormEditUsrField" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title><%=Application["apptitle"]%></title>
    <script type="text/javascript">
    function ShowUsers() { document.getElementById('<%=dialogSelUser.ClientID%>').style.display = ''; return false; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" Text="Field Properties" /></h3>
        <table>
            <tr><td><asp:Label ID="Label1" runat="server" Text="Field" /> <asp:Label ID="lbFieldName" runat="server" />
                    <igl:WebDropDown ID="ddFieldName" runat="server" Width="250px" AutoPostBack="true" OnSelectionChanged="ddFieldName_SelectionChanged" /></td></tr>
            <tr><td><asp:Label ID="Label2" runat="server" Text="Caption" /> <asp:TextBox ID="textCaption" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label3" runat="server" Text="Left" /> <asp:TextBox ID="textLeft" runat="server" /><asp:Label ID="Label14" runat="server" Text="px" /></td></tr>
            <tr><td><asp:Label ID="Label4" runat="server" Text="Top" /> <asp:TextBox ID="textTop" runat="server" /><asp:Label ID="Label15" runat="server" Text="px" /></td></tr>
            <tr><td><asp:Label ID="Label5" runat="server" Text="Font" /> <igl:WebDropDown ID="ddFont" runat="server" Width="200px" /></td></tr>
            <tr><td><asp:Label ID="Label6" runat="server" Text="Font Size" /> <igl:WebDropDown ID="ddFontSize" runat="server" Width="100px" /></td></tr>
            <tr><td><asp:Label ID="Label7" runat="server" Text="Color" /> <asp:TextBox ID="textFieldColor" runat="server" /> <telerik:RadColorPicker ID="cpField" runat="server" /></td></tr>
            <tr><td><asp:RadioButton ID="radioPlain" runat="server" GroupName="texttype" Text="Plain text" AutoPostBack="true" OnCheckedChanged="radioPlain_CheckedChanged" /> <asp:Label ID="Label9" runat="server" Text="Width" /> <asp:TextBox ID="textPlainWidth" runat="server" /><asp:Label ID="Label16" runat="server" Text="px" />
                    <asp:Label ID="Label11" runat="server" Text="Height" /> <asp:TextBox ID="textPlainHeight" runat="server" /><asp:Label ID="Label18" runat="server" Text="lines" /></td></tr>
            <tr><td><asp:RadioButton ID="radioHtml" runat="server" GroupName="texttype" Text="HTML editor" AutoPostBack="true" OnCheckedChanged="radioHtml_CheckedChanged" /> <asp:Label ID="Label8" runat="server" Text="Width" /> <asp:TextBox ID="textHTMLWidth" runat="server" /><asp:Label ID="Label17" runat="server" Text="px" />
                    <asp:Label ID="Label10" runat="server" Text="Height" /> <asp:TextBox ID="textHTMLHeight" runat="server" /><asp:Label ID="Label19" runat="server" Text="px" /></td></tr>
            <tr><td><asp:Label ID="Label12" runat="server" Text="Tab Index" /> <asp:TextBox ID="textTabInd" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbAutoPopulate" runat="server" Text="Auto Populate" /> <asp:CheckBox ID="chkAutoPopulate" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label13" runat="server" Text="Required" /> <asp:CheckBox ID="chkRequired" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbRngSrch" runat="server" Text="Range Search" /> <igl:WebDropDown ID="ddRgnSrch" runat="server" Width="200px" /></td></tr>
            <tr><td><asp:Label ID="lbReqClose" runat="server" Text="Required to Close" /> <asp:CheckBox ID="chkReqClose" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbReadOnly" runat="server" Text="Read Only" /> <asp:CheckBox ID="chkReadOnly" runat="server" />
                    <asp:LinkButton ID="lbEditUser" runat="server" OnClientClick="return ShowUsers();" />
                    <asp:Label ID="lbUserMSG" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbIgnoreBRNew" runat="server" Text="Ignore Business Rules" /> <asp:CheckBox ID="chkIgnoreBRNew" runat="server" /> <asp:CheckBox ID="chkIgnoreBRUpd" runat="server" /></td></tr>
        </table>
        <asp:Label ID="lbMSG" runat="server" ForeColor="Red" /><br />
        <asp:ImageButton ID="imgBack" runat="server" ToolTip="Back" ImageUrl="Application_Images/24x24/back_icon_24px.png" AlternateText="Back" />
        <asp:ImageButton ID="imgDel" runat="server" ToolTip="Delete" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" OnClick="imgDel_Click" />
        <asp:ImageButton ID="imgSave" runat="server" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" OnClick="imgSave_Click" />
        <ig:WebDialogWindow ID="dialogSelUser" runat="server" Modal="true" Width="400px" Height="400px">
            <Header CaptionText="Read-only for" />
            <ContentPane><Template>
                <igg:WebDataGrid ID="dgUserList" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_username">
                    <Columns>
                        <igg:BoundDataField Key="User" DataFieldName="sys_username"><Header Text="User" /></igg:BoundDataField>
                    </Columns>
                </igg:WebDataGrid>
            </Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogInfo" runat="server" Modal="true" Width="400px" Height="160px">
            <Header CaptionText="Message" />
            <ContentPane><Template><asp:Label ID="lbInfo" runat="server" /></Template></ContentPane>
        </ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" WindowState="Hidden"></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textSrchFormH" runat="server" />
            <asp:TextBox ID="textFormH" runat="server" />
            <asp:TextBox ID="textReqClassH" runat="server" />
            <asp:TextBox ID="textEleH" runat="server" />
            <asp:TextBox ID="textFieldH" runat="server" />
            <asp:TextBox ID="textQukInfoH" runat="server" />
            <asp:TextBox ID="textRessetH" runat="server" />
        </div>
    </form>
</body>
</html>
