<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelReqTypeEffect" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igl" Namespace="Infragistics.Web.UI.ListControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="ige" Namespace="Infragistics.Web.UI.EditorControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igchart" Namespace="Infragistics.WebUI.UltraWebChart" Assembly="Infragistics.WebUI.UltraWebChart" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <script type="text/javascript">
            // The chosen request type goes back to the field that opened the selection, with the
            // analyst (and group) it suggests.
            window.opener.effect_requesttype('<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["requesttype_id"])) %>', '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["priority_id"])) %>', '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(ViewState["element"])) %>', '<%= HttpUtility.JavaScriptStringEncode(strSuggestedUser) %>', '<%= HttpUtility.JavaScriptStringEncode(strSuggestedGrp) %>');
            self.close();
        </script>

    </form>
</body>
</html>
