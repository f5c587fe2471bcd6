<%@ Control Language="C#" AutoEventWireup="true" Inherits="EReqHdgCommt" %>
<%@ Register TagPrefix="igds" Namespace="Infragistics.Web.UI.DataSourceControls" Assembly="Infragistics.Web.UI" %>
<%@ Register TagPrefix="igg" Namespace="Infragistics.Web.UI.GridControls" Assembly="Infragistics.Web.UI" %>
<igg:WebHierarchicalDataGrid ID="hdgCommntData" runat="server" />
<igds:WebHierarchicalDataSource ID="hdsCommnt" runat="server" />
