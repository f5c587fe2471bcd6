<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelVerifyEUser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title>
<script type="text/javascript">
    // Hands the verified end user's details back to the fields of the form that opened this window
    // (the request form shows them in labels).
    function setField(id, value) {
        if (id == "" || !window.opener) return;
        var e = window.opener.document.getElementById(id);
        if (e && e.tagName == 'SPAN') e.textContent = value; else if (e) e.value = value;
    }
    function verify() {
        setField('<%=snctrId%>', '<%=HttpUtility.JavaScriptStringEncode(strsurname)%>');
        setField('<%=fnctrId%>', '<%=HttpUtility.JavaScriptStringEncode(strforename)%>');
        setField('<%=clctrId%>', '<%=HttpUtility.JavaScriptStringEncode(strclient)%>');
        setField('<%=phctrId%>', '<%=HttpUtility.JavaScriptStringEncode(strphone)%>');
        setField('<%=ectrId%>', '<%=HttpUtility.JavaScriptStringEncode(strEmail)%>');
        setField('<%=mctrlId%>', '<%=HttpUtility.JavaScriptStringEncode(strmobile)%>');
        setField('<%=s1ctrlId%>', '<%=HttpUtility.JavaScriptStringEncode(strstreet1)%>');
        setField('<%=s2ctrlId%>', '<%=HttpUtility.JavaScriptStringEncode(strstreet2)%>');
        setField('<%=suctrlId%>', '<%=HttpUtility.JavaScriptStringEncode(strsuburb)%>');
        setField('<%=stctrlId%>', '<%=HttpUtility.JavaScriptStringEncode(strstate)%>');
        setField('<%=pcctrlId%>', '<%=HttpUtility.JavaScriptStringEncode(strpostcode)%>');
        self.close();
    }
</script>
</head>
<body>
    <form id="form1" runat="server">
        <% if (bMatch) { %>
        <table>
            <tr><td>User</td><td id="eusername"><%=HttpUtility.HtmlEncode(strEUser)%></td></tr>
            <tr><td>Surname</td><td><%=HttpUtility.HtmlEncode(strsurname)%></td></tr>
            <tr><td>Forename</td><td><%=HttpUtility.HtmlEncode(strforename)%></td></tr>
            <tr><td>Client</td><td><%=HttpUtility.HtmlEncode(strclient)%></td></tr>
            <tr><td>Phone</td><td><%=HttpUtility.HtmlEncode(strphone)%></td></tr>
            <tr><td>Email</td><td><%=HttpUtility.HtmlEncode(strEmail)%></td></tr>
            <tr><td>Site</td><td><%=HttpUtility.HtmlEncode(strSiteId)%></td></tr>
            <tr><td>Last asset</td><td><%=HttpUtility.HtmlEncode(strAssetId)%> <%=HttpUtility.HtmlEncode(strAssetLoc)%></td></tr>
            <% if (strEres == "ExpDate") { %><tr><td colspan="2" id="expired">The contract of this end user has expired.</td></tr><% } %>
            <% if (linkImg != "") { %><tr><td colspan="2"><img src="<%=linkImg%>" alt="Attachments" /></td></tr><% } %>
        </table>
        <input type="button" value="Verify" onclick="verify()" />
        <% } else { %>
        <p id="nomatch">No end user matches.</p>
        <% } %>
    </form>
</body>
</html>
