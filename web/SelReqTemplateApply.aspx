<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelReqTemplateApply" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript"><asp:Literal ID="txtArray" runat="server" /></script>
        <script type="text/javascript">
            // The template's values (by field name) go to the fields of the form that opened the
            // template selection.
            if (typeof arrCtrlID != 'undefined' && window.opener && !window.opener.closed) window.opener.effect_template(arrCtrlID, arrVal);
            self.close();
        </script>
    </form>
</body>
</html>
