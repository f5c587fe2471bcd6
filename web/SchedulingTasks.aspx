<%@ Page Language="C#" AutoEventWireup="true" Inherits="SchedulingTasks" %>
<%@ Register TagPrefix="igedit" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="iggrid" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
function addSchedule() {
    document.getElementById('textOPH').value = 'Add';
    document.getElementById('textName').value = '';
    document.getElementById('dialogScheduleName').style.display = '';
}
function delSchedule(id) {
    document.getElementById('textIDH').value = id;
    document.getElementById('dialogDelConfirm').style.display = '';
}
</script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:CheckBox ID="chkFri" runat="server" />
        <asp:CheckBox ID="chkMon" runat="server" />
        <asp:CheckBox ID="chkSat" runat="server" />
        <asp:CheckBox ID="chkSun" runat="server" />
        <asp:CheckBox ID="chkThu" runat="server" />
        <asp:CheckBox ID="chkTue" runat="server" />
        <asp:CheckBox ID="chkWed" runat="server" />
        <igedit:WebDatePicker ID="dateFrom" runat="server" />
        <h3><asp:Label ID="lbTTL" runat="server" /></h3>
        <a href="javascript:addSchedule();">Add</a>
        <iggrid:WebDataGrid ID="dg" runat="server" AutoGenerateColumns="false" DataKeyFields="sys_schedule_id">
            <Columns>
                <iggrid:TemplateDataField Key="Name">
                    <Header Text="Name" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnEditPre" runat="server" Text='<%# DataBinder.Eval(Container, "DataItem.sys_schedule_name") %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_schedule_id") %>' OnClick="btnEditPre_Click" />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Schedule">
                    <Header Text="Schedule" />
                    <ItemTemplate>
                        <asp:LinkButton ID="btnScheduling" runat="server" Text='<%# ((SchedulingTasks)Page).GetSchedule(DataBinder.Eval(Container, "DataItem.sys_schedule_desc")) %>' CommandArgument='<%# DataBinder.Eval(Container, "DataItem.sys_schedule_id") %>' OnClick="btnSchedulingClick" />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:BoundDataField Key="From" DataFieldName="sys_schedule_from"><Header Text="From" /></iggrid:BoundDataField>
                <iggrid:BoundDataField Key="Next" DataFieldName="sys_nextruntime"><Header Text="Next Run" /></iggrid:BoundDataField>
                <iggrid:TemplateDataField Key="Del">
                    <Header Text="" />
                    <ItemTemplate>
                        <a href="javascript:delSchedule('<%# DataBinder.Eval(Container, "DataItem.sys_schedule_id") %>');">Delete</a>
                    </ItemTemplate>
                </iggrid:TemplateDataField>
                <iggrid:TemplateDataField Key="Tasks">
                    <Header Text="Tasks" />
                    <ItemTemplate>
                        <asp:HyperLink ID="hlTasks" runat="server" NavigateUrl='<%# ((SchedulingTasks)Page).GetURL(DataBinder.Eval(Container, "DataItem.sys_schedule_id")) %>' Text="Tasks" />
                    </ItemTemplate>
                </iggrid:TemplateDataField>
            </Columns>
        </iggrid:WebDataGrid>
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server" />
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server" />
        <ig:WebDialogWindow ID="dialogSchedule" runat="server" />
        <ig:WebDialogWindow ID="dialogScheduleName" runat="server" />
        <asp:Label ID="lbDelMSG" runat="server" />
        <asp:Label ID="lbMsg" runat="server" />
        <igedit:WebNumericEditor ID="nDaily" runat="server" />
        <igedit:WebNumericEditor ID="nMonthly" runat="server" />
        <igedit:WebNumericEditor ID="nWeekly" runat="server" />
        <asp:RadioButton ID="radioDaily" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioMonthly" runat="server" GroupName="grp" />
        <asp:RadioButton ID="radioWeekly" runat="server" GroupName="grp" />
        <asp:TextBox ID="textIDH" runat="server" />
        <asp:TextBox ID="textName" runat="server" />
        <asp:TextBox ID="textOPH" runat="server" />
        <igedit:WebDateTimeEditor ID="timeDaily" runat="server" EditModeFormat="HH:mm" />
        <igedit:WebDateTimeEditor ID="timeMonthly" runat="server" EditModeFormat="HH:mm" />
        <igedit:WebDateTimeEditor ID="timeWeekly" runat="server" EditModeFormat="HH:mm" />
        <asp:ImageButton ID="btnDel" runat="server" AlternateText="btnDel" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnDel_Click" />
        <asp:ImageButton ID="btnUpdName" runat="server" AlternateText="btnUpdName" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnUpdName_Click" />
        <asp:ImageButton ID="imgSaveSchedule" runat="server" AlternateText="imgSaveSchedule" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSaveSchedule_Click" />
    </form>
</body>
</html>
