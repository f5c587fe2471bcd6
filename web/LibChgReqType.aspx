<%@ Page Language="C#" AutoEventWireup="true" Inherits="LibChgReqType" %>
<%@ Register TagPrefix="ig" Namespace="Infragistics.Web.UI.LayoutControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <script type="text/javascript" src="Scripts/SelectPopup.js"></script>
    <script type="text/javascript">
        // The analyst chosen for the type is kept in sys_userH, which the save reads.
        var arrCtrlID = ['sys_user'], arrClientID = ['textAssignedAnalyst'];
    </script>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="lbTTL" runat="server" />
        <asp:ImageButton ID="btnAddClient" runat="server" AlternateText="Add" OnClick="btnAddClient_Click" />
        <asp:ImageButton ID="imgExpand" runat="server" AlternateText="Expand" OnClick="ExpandTree" />
        <telerik:RadTreeView ID="treeChgReqTypes" runat="server" OnNodeDrop="treeChgReqTypes_NodeDrop" OnNodeClick="treeChgReqTypes_NodeClick" />
        Type Name <asp:TextBox ID="textTypeName" runat="server" /><br />
        Approval Status <igl:WebDropDown ID="listApprovalStatus" runat="server" /><br />
        Auto Assign <igl:WebDropDown ID="listAutoPop" runat="server" OnValueChanged="listAutoPop_ValueChanged" AutoPostBackFlags-ValueChanged="On" /><br />
        Assigned To <asp:TextBox ID="textAssignedAnalyst" runat="server" />
        <asp:ImageButton ID="imgSelUser" runat="server" AlternateText="Select analyst" OnClientClick="return selectuser('textAssignedAnalyst');" /><br />
        <asp:Label ID="lbSaveMsg" runat="server" />
        <asp:ImageButton ID="imgCancel" runat="server" AlternateText="Cancel" OnClick="imgCancel_Click" />
        <asp:ImageButton ID="imgCabGroup" runat="server" OnClick="imgCabGroup_Click" />
        <asp:ImageButton ID="imgTaskTemplate" runat="server" OnClick="imgTaskTemplate_Click" />
        <asp:ImageButton ID="imgSave" runat="server" AlternateText="Save" OnClick="imgSave_Click" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" OnClick="btnDel_Click" />
        <asp:Panel ID="pnContent" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template>
            <asp:Label ID="lbMsg" runat="server" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogDragDrop" runat="server"><ContentPane><Template>
            <asp:RadioButton ID="radioSub" runat="server" GroupName="dragop" Text="Move under" Checked="true" /><br />
            <asp:RadioButton ID="radioMerge" runat="server" GroupName="dragop" Text="Merge into" /><br />
            <asp:ImageButton ID="imgDragDrop" runat="server" AlternateText="Move" OnClick="imgDragDrop_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="sys_userH" runat="server" />
            <asp:TextBox ID="tbCurrentTypeIdH" runat="server" />
            <asp:TextBox ID="textDesNodeH" runat="server" />
            <asp:TextBox ID="textSrcNodeH" runat="server" />
        </div>
    </form>
</body>
</html>
