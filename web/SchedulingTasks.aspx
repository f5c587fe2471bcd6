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
        <ig:WebDialogWindow ID="dialogDelConfirm" runat="server"><ContentPane><Template>
            <asp:Label ID="lbDelMSG" runat="server" />
            <asp:ImageButton ID="btnDel" runat="server" AlternateText="Delete" ToolTip="Delete" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnDel_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogHidden" runat="server" />
        <ig:WebDialogWindow ID="dialogMsg" runat="server"><ContentPane><Template><asp:Label ID="lbMsg" runat="server" /></Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogSchedule" runat="server"><ContentPane><Template>
            Starting <igedit:WebDatePicker ID="dateFrom" runat="server" /><br />
            <asp:RadioButton ID="radioDaily" runat="server" GroupName="grp" Text="Daily" />
            Every <igedit:WebNumericEditor ID="nDaily" runat="server" /> days
            at <igedit:WebDateTimeEditor ID="timeDaily" runat="server" EditModeFormat="HH:mm" /><br />
            <asp:RadioButton ID="radioWeekly" runat="server" GroupName="grp" Text="Weekly" />
            Every <igedit:WebNumericEditor ID="nWeekly" runat="server" /> weeks
            at <igedit:WebDateTimeEditor ID="timeWeekly" runat="server" EditModeFormat="HH:mm" /> on
            <asp:CheckBox ID="chkMon" runat="server" Text="Mon" />
            <asp:CheckBox ID="chkTue" runat="server" Text="Tue" />
            <asp:CheckBox ID="chkWed" runat="server" Text="Wed" />
            <asp:CheckBox ID="chkThu" runat="server" Text="Thu" />
            <asp:CheckBox ID="chkFri" runat="server" Text="Fri" />
            <asp:CheckBox ID="chkSat" runat="server" Text="Sat" />
            <asp:CheckBox ID="chkSun" runat="server" Text="Sun" /><br />
            <asp:RadioButton ID="radioMonthly" runat="server" GroupName="grp" Text="Monthly" />
            On day <igedit:WebNumericEditor ID="nMonthly" runat="server" /> of every month
            at <igedit:WebDateTimeEditor ID="timeMonthly" runat="server" EditModeFormat="HH:mm" /><br />
            <asp:ImageButton ID="imgSaveSchedule" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="imgSaveSchedule_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <ig:WebDialogWindow ID="dialogScheduleName" runat="server"><ContentPane><Template>
            Name <asp:TextBox ID="textName" runat="server" ClientIDMode="Static" />
            <asp:ImageButton ID="btnUpdName" runat="server" AlternateText="Save" ToolTip="Save" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" OnClick="btnUpdName_Click" />
        </Template></ContentPane></ig:WebDialogWindow>
        <div style="display:none">
            <asp:TextBox ID="textIDH" runat="server" />
            <asp:TextBox ID="textOPH" runat="server" />
        </div>
    </form>
</body>
</html>
