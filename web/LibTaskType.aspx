<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibTaskType" %>
<%@ Register TagPrefix="tk" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <ig:WebDialogWindow ID="dialogInfo" runat="server" />
        <ig:WebDialogWindow ID="dialogDelete" runat="server" />
        <ig:WebDialogWindow ID="dialogDragDrop" runat="server"><ContentPane><Template>
            <asp:RadioButton ID="radioSub" runat="server" GroupName="dragop" /><br />
            <asp:RadioButton ID="radioMerge" runat="server" GroupName="dragop" /><br />
            <asp:ImageButton ID="imgDragDrop" runat="server" AlternateText="Move" OnClick="imgDragDrop_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg2" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogRootPrompt" runat="server" />
        <asp:Label ID="lbName" runat="server" />
        <asp:TextBox ID="textTypeName" runat="server" />
        <asp:Label ID="lbRootTypeMSG" runat="server" />
        <tk:RadTreeView ID="treeTaskTypes" runat="server" OnNodeDrop="treeTaskTypes_NodeDrop" />
        <div style="display:none">
            <asp:TextBox ID="textSrcNodeH" runat="server" />
            <asp:TextBox ID="textDesNodeH" runat="server" />
            <asp:TextBox ID="tbOpH" runat="server" />
            <asp:TextBox ID="tbCurrentTypeIdH" runat="server" />
        </div>
        <asp:Label ID="lbAddMsg" runat="server" />
        <asp:ImageButton ID="imgExpand" runat="server" AlternateText="Expand" OnClick="ExpandTree" />
        <asp:ImageButton ID="btnAddPre" runat="server" ImageUrl="Application_Images/16x16/add_icon_16px.png" AlternateText="Add" ToolTip="Add" OnClientClick="document.getElementById('tbOpH').value='Add';document.getElementById('textTypeName').value='';return false;" />
        <asp:ImageButton ID="btnEditPre" runat="server" ImageUrl="Application_Images/16x16/icons_edit_16px.png" AlternateText="Edit" ToolTip="Edit" OnClientClick="document.getElementById('tbOpH').value='Update';var n=document.querySelector('#treeTaskTypes .rtSelected');if(n)document.getElementById('textTypeName').value=n.innerText;return false;" />
        <asp:ImageButton ID="btnDelete" runat="server" OnClick="btnDelete_Click" ImageUrl="Application_Images/16x16/delete_icon_16px.png" AlternateText="Delete" ToolTip="Delete" />
        <asp:Label ID="lbPrompt" runat="server" />
        <asp:Label ID="lbMSG" runat="server" />
        <asp:ImageButton ID="btnUpdate" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Save" ToolTip="Save" OnClick="btnUpdate_Click" />
    </form>
</body>
</html>
